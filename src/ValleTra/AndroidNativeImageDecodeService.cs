/*
 * Decodes images on Android through a Java service object. Each DecodeImage overload queues an IO
 * thread-pool task that asks the Java side to decode a path or a byte array and return a
 * "key,width,height" string. The completion callback passes that string to DecodeFinish.
 * DecodeFinish creates an empty Texture2D of that size, has the Java service fill it by native
 * texture id, flips it through ReverseTexture, and reports 0 with the texture or 1 with null to
 * the caller's OnFinish. The caller's obj travels in DecodeImageObject or DecodeDataObject across
 * the thread hop.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;

namespace ValleTra
{
    public class AndroidNativeImageDecodeService : NativeImageDecodeService
    {
        /// <summary>
        /// Java-side decode service, fetched once in the constructor and used by every call below.
        /// </summary>
        private AndroidJavaObject mNativeImageDecodeService;

        public AndroidNativeImageDecodeService()
        {
            DordatorLog.LogDebugInfo("@hh AndroidNativeImageDecodeService");
            AndroidJavaClass VRServiceManager = new AndroidJavaClass("com.dordator.vr.service.VRServiceManager");
            mNativeImageDecodeService = VRServiceManager.CallStatic<AndroidJavaObject>("getImageDecodeService");

            // The proxy wraps InternalCallback, so successful onBitmapByteArray reports from Java
            // reach it. OnApplicationQuit sets this back to null.
            mNativeImageDecodeService.Call("setCallback", new AndroidNativeImageDecodeServiceCallback(InternalCallback));
        }

        protected string DecodeImageNative(string imagePath, float size, TextureFormat format, bool mipmap, bool linear)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImageNative imagePath=" + imagePath);
            try
            {
                // This runs on a thread-pool thread, so the thread is attached to the JVM before
                // the JNI call and detached after it.
                AndroidJNI.AttachCurrentThread();
                // DecodeFinish expects this result as a comma-separated "key,width,height" string.
                // A null or empty result counts as failure.
                string result =  mNativeImageDecodeService.Call<string>("decodeImageByPath",imagePath);
                AndroidJNI.DetachCurrentThread();

                return result;
            }
            catch (Exception ex)
            {
                DordatorLog.LogError("@hh DecodeImageNative by path error:" + ex);
                return null;
            }
        }

        /// <summary>
        /// Same flow as the path overload, but the raw bytes go to the Java method
        /// decodeImageByArray.
        /// </summary>
        protected string DecodeImageNative(byte[] imageByteArray, float size, TextureFormat format, bool mipmap, bool linear)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImageNative imagePath=" + imageByteArray);
            try
            {
                AndroidJNI.AttachCurrentThread();
                string result =  mNativeImageDecodeService.Call<string>("decodeImageByArray",imageByteArray);
                AndroidJNI.DetachCurrentThread();

                return result;
            }
            catch (Exception ex)
            {
                DordatorLog.LogError("@hh DecodeImageNative by byte error:" + ex);
                return null;
            }
        }

        /// <summary>
        /// Asks the Java service to fill the texture with this native id from the decoded image
        /// stored under decodeKey. Callers treat any return other than 0 as failure.
        /// </summary>
        protected int UpdateTextureWithImage(string decodeKey, int textureId, float size, TextureFormat format, bool mipmap, bool linear)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService TextureSubImage");
            return mNativeImageDecodeService.Call<int>("updateTextureWithImage", decodeKey, textureId);
        }

        protected void NativeDecodeImage(string imagePath)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService NativeDecodeImage");
            mNativeImageDecodeService.Call("createTextureWithImagePath", imagePath);
        }

        public override void DecodeImage(string imagePath, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1.0f, TextureFormat format = TextureFormat.RGBA32, bool mipmap = false, bool linear = false)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage imagePath= " + imagePath);

            // A null or empty path returns at once, without calling OnFinish.
            if (string.IsNullOrEmpty(imagePath))
            {
                DordatorLog.LogError("@hh image path is null or empty");
                return;
            }

            DecodeImageObject decodeImageObject = new DecodeImageObject();
            decodeImageObject.decodeString = imagePath;
            decodeImageObject.textureObj = obj;

            // The work function's return value becomes taskret in the completion callback.
            // Returning null there leads DecodeFinish to report failure with a null obj.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.IO,
                (object param) =>
                {
                    DecodeImageObject decodeI = (DecodeImageObject)param;
                    DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage threadpool,imagePath=" + decodeI.decodeString);
                    string decodeStr = DecodeImageNative(decodeI.decodeString, 0, format, mipmap, linear);
                    if (string.IsNullOrEmpty(decodeStr))
                    {
                        DordatorLog.LogError("@hh decodeStr is null or empty");
                        return null;
                    }

                    // A fresh object carries the decoded string plus the caller's obj, the shape
                    // DecodeFinish casts taskret to.
                    DecodeImageObject resultObject = new DecodeImageObject();
                    resultObject.decodeString = decodeStr;
                    resultObject.textureObj = decodeI.textureObj;
                    return resultObject;
                },
                (clientid, status, taskret) =>
                {
                    DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage threadpool taskret=" + taskret);
                    DecodeFinish(taskret, OnFinish);
                },
                "AndroidNativeImageDecodeService::DecodeImage",
                decodeImageObject);
        }

        public override void DecodeImage(byte[] imageByteArray, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1.0f, TextureFormat format = TextureFormat.RGBA32, bool mipmap = false, bool linear = false)
        {
            DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage");
            // Only null is rejected here; an empty array still goes on to the Java decode.
            if (imageByteArray == null)
            {
                DordatorLog.LogError("@hh imageByteArray is null");
                return;
            }
            
            DecodeDataObject decodeDataObject = new DecodeDataObject();
            decodeDataObject.bytes = imageByteArray;
            decodeDataObject.textureObj = obj;

            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.IO,
                (object param) =>
                {
                    DecodeDataObject decodeI = (DecodeDataObject)param;
                    DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage threadpool,imagePath=" + decodeI.bytes);
                    string decodeStr = DecodeImageNative(decodeI.bytes, 0, format, mipmap, linear);//根据像素解析到Native
                    
                    if (string.IsNullOrEmpty(decodeStr))
                    {
                        DordatorLog.LogError("@hh decodeStr is null or empty");
                        return null;
                    }

                    // The result is a DecodeImageObject rather than a DecodeDataObject because
                    // DecodeFinish casts taskret to DecodeImageObject.
                    DecodeImageObject decodeImageObject = new DecodeImageObject();
                    decodeImageObject.decodeString = decodeStr;
                    decodeImageObject.textureObj = decodeI.textureObj;
                    return decodeImageObject;
                },
                (clientid, status, taskret) =>
                {
                    DordatorLog.LogDebugInfo("@hh NativeImageDecoderService DecodeImage threadpool taskret=" + taskret);
                    DecodeFinish(taskret, OnFinish);
                },
                "AndroidNativeImageDecodeService::DecodeImage",
                decodeDataObject);
        }

        /// <summary>
        /// The texture created here is not returned; it is released once the update returns, and
        /// on success nothing further is done with it.
        /// </summary>
        protected void InternalCallback(string decodeKey, int width, int height)
        {
            DordatorLog.LogDebugInfo("@hh InternalCallback decodeKey=" + decodeKey + ",width=" + width + ",height=" + height);
            Texture2D texture = new Texture2D(width, height);
            // The native texture pointer is narrowed to int and passed to Java as the texture id,
            // the same step DecodeFinish uses.
            int textureID = (int)texture.GetNativeTexturePtr();
            DordatorLog.LogDebugInfo("@hh InternalCallback textureId=" + textureID);
            int resultCode = UpdateTextureWithImage(decodeKey, textureID, 0, TextureFormat.ARGB32, false, false);
            UnityEngine.Object.Destroy(texture);
            if (resultCode != 0)
            {
                DordatorLog.LogDebugInfo("@hh InternalCallback resultCode != 0");
                return;
            }
        }

        /// <summary>
        /// Implements a Java callback interface. Java invokes onDecodeFinish and onBitmapByteArray
        /// by name, so their names and parameter types must match that interface.
        /// </summary>
        public class AndroidNativeImageDecodeServiceCallback : AndroidJavaProxy
        {
            private Action<string, int, int> mDecodeFinishCallback;

            public AndroidNativeImageDecodeServiceCallback(Action<string, int, int> onFinishCallback) : base("com.dordator.vr.service.decode.ImageDecodeServiceCallback")
            {
                mDecodeFinishCallback = onFinishCallback;
            }

            public void onDecodeFinish(int id)
            {
                DordatorLog.LogDebugInfo("@hh NativeImageDecodeService returncode=" + id);
            }

            public void onBitmapByteArray(string decodeKey, int width, int height, int resultCode)
            {
                DordatorLog.LogDebugInfo("@hh NativeImageDecodeService decodeKey=" + decodeKey + ",width=" + width + ",height=" + height + ",resultCode=" + resultCode);

                // Only resultCode 0 is forwarded to the stored callback; other codes are logged
                // and dropped.
                if (resultCode != 0) return;

                if (mDecodeFinishCallback != null)
                {
                    mDecodeFinishCallback(decodeKey, width, height);
                }
            }
        }

        /// <summary>
        /// Turns a task result into the caller's OnFinish call: 1 with a null texture on each
        /// failure path, or 0 with the flipped texture on success.
        /// </summary>
        public void DecodeFinish(object taskObj, Action<int, Texture, object> onFinish)
        {
            DordatorLog.LogDebugInfo("@hh DecodeFinish ");
            if (taskObj == null)
            {
                DordatorLog.LogError("@hh DecodeFinish decodeStr is null");
                // A null task result carries no DecodeImageObject, so the caller's obj cannot be
                // returned and null is passed instead.
                onFinish(1, null, null);
                return;
            }

            DecodeImageObject decodeImageObject = (DecodeImageObject) taskObj;
            string decodeStr = decodeImageObject.decodeString;
            object param = decodeImageObject.textureObj;

            DordatorLog.LogDebugInfo("@hh GetParam decodeStr=" + decodeStr);
            if (string.IsNullOrEmpty(decodeStr))
            {
                DordatorLog.LogError("@hh DecodeFinish decodeStr is null");
                onFinish(1, null, param);
                return;
            }
            
            // For "k1,512,256" this gives decodeKey "k1", width 512 and height 256.
            string[] token = decodeStr.Split(',');
            string decodeKey = token[0];
            int width = int.Parse(token[1]);
            int height = int.Parse(token[2]);
            DordatorLog.LogDebugInfo("@hh DecodeFinish decodeKey=" + decodeKey + ",width=" + width + ",height=" + height);

            // An empty texture of the decoded size is created so its native id can be handed to
            // the Java side to fill.
            Texture2D texture = new Texture2D(width, height);
            int textureID = (int) texture.GetNativeTexturePtr();
            DordatorLog.LogDebugInfo("@hh DecodeFinish textureId=" + textureID);
            int resultCode = UpdateTextureWithImage(decodeKey, textureID, 0, TextureFormat.ARGB32, false, false);
            if (resultCode != 0)
            {
                DordatorLog.LogDebugInfo("@hh DecodeFinish resultCode != 0");
                onFinish(1, null, param);
                return;
            }

            // ReverseTexture redraws the texture through the reverse material into a new texture
            // and releases this one, so only dstTexture reaches the caller.
            Texture dstTexture = ReverseTexture(texture);
            onFinish(0, dstTexture, param);
        }

        public override void OnApplicationQuit(object param)
        {
            base.OnApplicationQuit(param);
            // Clearing the Java callback stops further calls into the proxy once the app quits.
            mNativeImageDecodeService.Call("setCallback", null);
        }

        /// <summary>
        /// Carries a path or a decoded "key,width,height" string, together with the caller's obj,
        /// between the pool thread and DecodeFinish.
        /// </summary>
        public class DecodeImageObject
        {
            public string decodeString;
            public object textureObj;
        }

        /// <summary>
        /// Carries the raw image bytes and the caller's obj into the byte-array decode task.
        /// </summary>
        public class DecodeDataObject
        {
            public byte[] bytes;
            public object textureObj;
        }
    }
}
