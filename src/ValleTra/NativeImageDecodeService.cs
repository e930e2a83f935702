/*
 * Base class for the image decode services. It defines two DecodeImage overloads whose OnFinish
 * receives a result code, a texture and the caller's object. Initialize registers
 * OnApplicationQuit for the app-quit event. The constructor loads the reverse shader into a
 * material, which ReverseTexture uses to redraw a decoded Texture2D into a new texture and then
 * release the source. Create returns the Android implementation.
 */
using UnityEngine;
using System;
namespace ValleTra
{
    public abstract class NativeImageDecodeService : VRService
    {
        /// <summary>
        /// Result codes for OnFinish's first argument. The Android service reports 0 on success and
        /// 1 on every failure.
        /// </summary>
        public const int SUCCESS = 0;
        public const int ERROR_DECODE = 1;
        public const int ERROR_OPEN_GL = 2;

        /// <summary>
        /// Set to true, so ReverseTexture returns a new RenderTexture. The false branch instead
        /// reads the result back into a Texture2D.
        /// </summary>
        private static bool IsReturnRenderTexture = true;

        private Material mReverseMat;
        public abstract void DecodeImage(string imagePath, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1.0f, TextureFormat format = TextureFormat.RGBA32, bool mipmap = false, bool linear = false);
        public abstract void DecodeImage(byte[] imageByteArray, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1.0f, TextureFormat format = TextureFormat.RGBA32, bool mipmap = false, bool linear = false);

        protected NativeImageDecodeService()
        {
            Shader shader = Resources.Load("Shader/reverse") as Shader;
            mReverseMat = new Material(shader);
        }

        public static NativeImageDecodeService Create()
        {
            return new AndroidNativeImageDecodeService();
        }

        public override int Initialize(object param)
        {
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.VRAPP_QUIT, OnApplicationQuit, null, true);
            mIsInitialized = true;
            return 0;
        }

        public override int Uninitialize()
        {
            mIsInitialized = false;
            return 0;
        }

        public virtual void OnApplicationQuit(object param)
        {
        }
        
        protected Texture ReverseTexture(Texture2D srcTexture)
        {
            RenderTexture renderTexture = null;
            if (IsReturnRenderTexture)
            {
                renderTexture = new RenderTexture(srcTexture.width, srcTexture.height, 0, RenderTextureFormat.ARGB32);
                renderTexture.Create();
            }
            else
            {
                renderTexture = RenderTexture.GetTemporary(srcTexture.width, srcTexture.height, 0, RenderTextureFormat.ARGB32);
            }

            // The caller's active render target is saved and restored at the end, so GL.Clear and
            // ReadPixels act on renderTexture only.
            RenderTexture prevRenderTexture = RenderTexture.active;
            RenderTexture.active = renderTexture;
            GL.Clear(true, true, Color.black);
            Graphics.Blit(srcTexture, renderTexture, mReverseMat);
            // The source is released right after the blit, so callers must not use srcTexture
            // after this returns.
            VRServiceManager.GetGameObjectService().ReleaseTexture(srcTexture);
            srcTexture = null;

            Texture2D dstTexture2D = null;
            if (!IsReturnRenderTexture)
            {
                dstTexture2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
                dstTexture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
                dstTexture2D.Apply();
                dstTexture2D.name = "NativeImageDecodeService.dstTexture2D(ReverseTexture)";
                // In this branch the pixels are already copied into dstTexture2D, so the render
                // texture is released.
                VRServiceManager.GetGameObjectService().ReleaseTexture(renderTexture);
            }
            
            RenderTexture.active = prevRenderTexture;
            return IsReturnRenderTexture ? renderTexture : dstTexture2D;
        }
    }
}
