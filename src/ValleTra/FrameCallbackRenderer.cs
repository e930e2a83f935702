/*
 * Turns natively decoded video frames into a Unity texture, in one of two modes picked from the
 * native dynamic config. CPU mode hands native one RGBA32 texture to fill; GPU mode hands it
 * separate Y and chroma textures and converts them to RGBA with a shader on each update. Native
 * messages drive the flow: a frame-changed message carries comma-separated sizes and a
 * colour-matrix type, and its handler allocates textures and passes their native pointers back. A
 * frame-rendered message then promotes the prepared texture and matrix type to the current ones.
 * Initialize must run first so those messages are received, and CheckUpdate makes native render
 * and runs the GPU conversion.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices; // DLLImport

namespace ValleTra
{
    /// <summary>
    /// 给播放器程序使用的 Renderer，底层通过 FrameCallback 回调的方式接受视频数据。
    /// </summary>
    class FrameCallbackRenderer : VideoRenderer
    {

        /// <summary>
        /// Resources paths of the shaders that convert I420 (three planes) and NV12 (Y plane plus
        /// interleaved chroma) to RGBA in GPU mode.
        /// </summary>
        private const string ShaderGPUI420 = "Shader/I420";
        private const string ShaderGPUNV12 = "Shader/nv12";
        /// <summary>
        /// Colour-matrix types as they arrive in the third field of the frame-changed message;
        /// GetRenderColorMat compares against these exact strings.
        /// </summary>
        private const string ColorMatTypeYUV601 = "601";
        private const string ColorMatTypeYUV709 = "709";

        #region Utilities

        /// <summary>
        /// 新贴图加载完成后，通知native播放器
        /// </summary>
        [DllImport("qiyiplayer", EntryPoint = "PlayerNotifyTextureReady")]
        static extern void PlayerNotifyTextureReady(int playerServiceId, int playerId, System.IntPtr texId);


        /// <summary>
        /// GPU-mode counterpart of PlayerNotifyTextureReady that passes the native pointers of
        /// three plane textures; for NV12 the chroma texture goes in the U slot and the V slot gets
        /// IntPtr.Zero.
        /// </summary>
        [DllImport("qiyiplayer", EntryPoint = "PlayerNotifyYUVTextureReady")]
        static extern void PlayerNotifyYUVTextureReady(int playerServiceId, int playerId, System.IntPtr texYId, System.IntPtr texUId, System.IntPtr texVId);

        /// <summary>
        /// 播放器渲染桥接
        /// 通知播放器渲染新贴图
        /// </summary>
        [DllImport("qiyiplayer", EntryPoint = "PlayerRender")]
        static extern void PlayerRender(int playerServiceId, int playerId);

        #endregion


        #region Members

        //当前播放器服务 id
        protected PlayerService.PlayerServiceType mPlayerServiceType;

        //当前播放器 id
        protected int mPlayerId = -1;


        // Member Prefix
        protected string mMessageKeyPrefix = string.Empty;
        /// <summary>
        /// Matrix type used for the current frame, and the one parsed from the latest frame-changed
        /// message; OnFrameRendered copies the prepared value over the current one.
        /// </summary>
        private string mColorMatType = string.Empty;
        private string mColorMatTypePrepared = string.Empty;

        /// <summary>
        /// Suffixes that getMessageKey joins to mMessageKeyPrefix to form the keys registered in
        /// Initialize and removed in Uninitialize.
        /// </summary>
        private string NativeMessageKeyOnFrameChanged = "MessageKeyOnFrameChanged";
        private string NativeMessageKeyOnFrameRendered = "MessageKeyOnFrameRendered";

        /// <summary>
        /// CPU-mode textures: mTexture is what GetRenderTexture returns, mTexturePrepared is the
        /// one most recently handed to native, and both start as the shared black texture.
        /// </summary>
        private Texture2D mDefaultTexture;
        private Texture2D mTexture;
        private Texture2D mTexturePrepared;
        /// <summary>
        /// Matrices set as _YUVMat on the conversion material, picked by GetRenderColorMat; their
        /// rows are filled in the constructor.
        /// </summary>
        private Matrix4x4 mYuvMat601;
        private Matrix4x4 mYuvMat709;
        // GPU Mode
        private Texture2D[] mYUVTexture = new Texture2D[3];
        /// <summary>
        /// Fraction of each texture row that holds picture data, [0] for Y and [1] for chroma,
        /// passed to the shader as available_scale_y and available_scale_uv.
        /// </summary>
        private float[] mAvailableScale = new float[2];
        private Shader mShaderI420;
        private Shader mShaderNV12;
        private System.Action mOnTextureUpdated;
        /// <summary>
        /// Video width and height from the last six-field message; mRBGATexture is created at this
        /// size.
        /// </summary>
        private int[] mVideoSize = new int[2];
        /// <summary>
        /// GPU-mode output: the RGBA target that CheckUpdate blits into and GetRenderTexture
        /// returns.
        /// </summary>
        private RenderTexture mRBGATexture;
        private Material mColorSpaceConvMat;
        /// <summary>
        /// Plane layout reported by native; I420 selects separate U and V textures, and any other
        /// value is handled as NV12.
        /// </summary>
        FrameFormat mFrameFormat;

        #endregion




        #region Constructor

        /// <summary>
        /// Stores the ids and update callback and builds the message-key prefix; GPU defaults are
        /// set only if the dynamic config selects GPU at construction time.
        /// </summary>
        public FrameCallbackRenderer(PlayerService.PlayerServiceType playerServiceType, int playerId, Action onTextureUpdated)
        {
            mPlayerServiceType = playerServiceType;
            mPlayerId = playerId;
            mOnTextureUpdated = onTextureUpdated;

            mMessageKeyPrefix = CppVideoPlayer.CreateMessageKeyPrefix(playerServiceType, playerId);


            // StandardMode
            mYuvMat601 = new Matrix4x4();
            mYuvMat601.SetRow(0, new Vector4(1.164f, 1.164f, 1.164f, 0f));
            mYuvMat601.SetRow(1, new Vector4(0f, -0.392f, 2.017f, 0f));
            mYuvMat601.SetRow(2, new Vector4(1.596f, -0.813f, 0f, 0f));
            mYuvMat601.SetRow(3, new Vector4(0f, 0f, 0f, 1f));

            mYuvMat709 = new Matrix4x4();
            mYuvMat709.SetRow(0, new Vector4(1.164f, 1.164f, 1.164f, 0f));
            mYuvMat709.SetRow(1, new Vector4(0f, -0.213f, 2.112f, 0f));
            mYuvMat709.SetRow(2, new Vector4(1.793f, -0.533f, 0f, 0f));
            mYuvMat709.SetRow(3, new Vector4(0f, 0f, 0f, 1f));

            // Current and prepared textures start as black, so CPU mode renders black until the
            // first frame-rendered message.
            mDefaultTexture = Texture2D.blackTexture;
            mTexture = mDefaultTexture;
            mTexturePrepared = mDefaultTexture;

            // GPU Mode
            if (GetRenderType() == RenderType.FrameCallback_GPU)
            {
                // Black placeholders and scales of 1 keep the material inputs defined until the
                // first frame-changed message; mFrameFormat stays invalid until then.
                mYUVTexture[0] = Texture2D.blackTexture;
                mYUVTexture[1] = Texture2D.blackTexture;
                mYUVTexture[2] = Texture2D.blackTexture;
                mAvailableScale[0] = 1f;
                mAvailableScale[1] = 1f;
                mVideoSize[0] = 0;
                mVideoSize[1] = 0;
                mRBGATexture = null;
                mFrameFormat = FrameFormat.FrameFormat_Invalid;
                mRBGATexture = null;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// load Shader
        /// </summary>
        /// <returns></returns>
        public static Shader LoadShader()
        {
            // The as cast yields null when the resource is missing or is not a Shader.
            return Resources.Load("Shader/panorama") as Shader;
        }

        #endregion

        #region VideoRenderer 接口实现


        /// <summary>
        /// 初始化接口
        /// </summary>
        /// <param name="onInitializeCallback"></param>
        /// <returns></returns>
        public override bool Initialize(Action<bool> onInitializeCallback)
        {
            //注册 Message
            VRServiceManager.GetMessageService().RegisterMessageReceiver(getMessageKey(NativeMessageKeyOnFrameChanged), OnFrameChanged);
            // Both receivers use prefixed keys; Uninitialize removes the same pair with the same
            // keys, so mMessageKeyPrefix must not change in between.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(getMessageKey(NativeMessageKeyOnFrameRendered), OnFrameRendered);

            if (onInitializeCallback != null)
            {
                // Nothing here can fail, so the callback always gets true.
                onInitializeCallback(true);
            }

            return true;
        }

        public override void Uninitialize()
        {
            //注销 Message
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(getMessageKey(NativeMessageKeyOnFrameChanged), OnFrameChanged);
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(getMessageKey(NativeMessageKeyOnFrameRendered), OnFrameRendered);
        }

        public override RenderType GetRenderType()
        {
            qv_dynamic_config dynamic_config;
            // The dynamic config is read from native on every call, and the result decides which
            // fields CheckUpdate, Reset and GetRenderTexture use.
            DordatorVideo.qvGetDynamicConfig(out dynamic_config);

            return (dynamic_config.yuv_gpu_conversion == true) ? RenderType.FrameCallback_GPU : RenderType.FrameCallback_CPU;
        }


        public override void Reset()
        {
            // Back to black and an empty matrix type, so GetRenderColorMat returns identity until
            // a new frame-rendered message arrives.
            mTexture = mDefaultTexture;
            mColorMatType = string.Empty;

            mTexturePrepared = mDefaultTexture;
            mColorMatTypePrepared = string.Empty;

            // GPU Mode
            if (GetRenderType() == RenderType.FrameCallback_GPU)
            {
                mYUVTexture[0] = Texture2D.blackTexture;
                mYUVTexture[1] = Texture2D.blackTexture;
                mYUVTexture[2] = Texture2D.blackTexture;
                mAvailableScale[0] = 1f;
                mAvailableScale[1] = 1f;
                mVideoSize[0] = 0;
                mVideoSize[1] = 0;
                mFrameFormat = FrameFormat.FrameFormat_Invalid;
                // The target's GPU resource is released only if it was created; dropping the
                // reference makes CheckUpdate skip conversion until the next frame-changed message
                // recreates it.
                if (mRBGATexture != null)
                {
                    if (mRBGATexture.IsCreated())
                        mRBGATexture.Release();
                    mRBGATexture = null;
                }
            }
        }

        public override void Start()
        {
        }

        /// <summary>
        /// 停止时回收内存
        /// </summary>
        public override void Stop()
        {
            // Unloading is handed to the game-object service with 0 as first argument;
            // Resources.UnloadUnusedAssets frees textures that are no longer referenced.
            VRServiceManager.GetGameObjectService().RegisterEventAction(0, (param) =>
            {
                //清理贴图
                Resources.UnloadUnusedAssets();
            });
        }

        /// <summary>
        /// c++ 侧渲染下一帧
        /// </summary>
        public override void CheckUpdate()
        {
            // Native rendering is requested on every update in both modes, before the GPU
            // conversion below.
            PlayerRender((int)mPlayerServiceType, mPlayerId);

            // YUV to RGBA
            if (GetRenderType() == RenderType.FrameCallback_GPU && mColorSpaceConvMat != null && mRBGATexture != null)
            {
                // Conversion runs only once a frame-changed message has built the material and
                // target; the matrix follows the type promoted by the latest frame-rendered
                // message.
                mColorSpaceConvMat.SetMatrix("_YUVMat", GetRenderColorMat());
                // GL.Clear acts on the active target, so it is switched to the output and the
                // previous target is restored afterwards.
                RenderTexture tmpRenderTarget = RenderTexture.active;
                RenderTexture.active = mRBGATexture;
                GL.Clear(true, true, Color.black);
                // Only the Y texture is the blit source; the chroma planes reach the shader
                // through the _UTex, _VTex or _UVTex material textures.
                Graphics.Blit(mYUVTexture[0], mRBGATexture, mColorSpaceConvMat);
                RenderTexture.active = tmpRenderTarget;
            }
        }

        #region VideoRenderer Implement

        /// <summary>
        /// 返回 FrameCallback 贴图
        /// </summary>
        /// <returns></returns>
        public override Texture GetRenderTexture()
        {
            // GPU mode returns the converted RGBA target, which is null before the first
            // frame-changed message and after Reset.
            if (GetRenderType() == RenderType.FrameCallback_GPU)
                return mRBGATexture;
            else
                return mTexture;
        }

        public override Matrix4x4 GetRenderColorMat()
        {
            // Plain string match: anything other than "601" or "709", including the empty value
            // set by Reset, gives the identity matrix.
            if (mColorMatType == ColorMatTypeYUV601)
            {
                return mYuvMat601;
            }
            else if (mColorMatType == ColorMatTypeYUV709)
            {
                return mYuvMat709;
            }
            else
            {
                return Matrix4x4.identity;
            }
        }

        public override System.IntPtr GetSurface()
        {
            // This renderer exposes no native surface, so callers get IntPtr.Zero.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Texture sizes come only from frame-changed messages, so render size requests are
        /// ignored.
        /// </summary>
        public override void UpdateRenderSize(int width, int height)
        {
            //do nothing
        }

        public override void SetSkipFrameCount(int skipFrameCount)
        {
            //do nothing
        }

        #endregion


        #endregion


        #region Protected


        /// <summary>
        /// VideoRenderer 获取当前对象 Tag
        /// </summary>
        /// <returns></returns>
        protected override string LogTag()
        {
            return "FrameCallbackRenderer";
        }


        #endregion

        #region Event Handler, Callback, Update

        /// <summary>
        /// native帧创建回调
        /// </summary>
        /// <param name="msg">以逗号分隔的贴图宽高等参数</param>
        private void OnFrameChanged(object msg)
        {
            Log("OnFrameChanged");

            // Parsing and texture creation are handed to an action registered with the game-object
            // service, with msg passed through as the action's parameter.
            VRServiceManager.GetGameObjectService().RegisterEventAction(0, (m) =>
            {
                OnFrameChangedAction(m);
            }, msg);

        }

        /// <summary>
        /// 开辟 Texture Buffer，通知播放器
        /// </summary>
        private void OnFrameChangedAction(object msg)
        {
            Log("OnFrameChangedAction");

            // The cast expects a string payload; a null message throws at Split.
            string width_height_colorMatType = (string)msg;
            string[] wh_colorMatType = width_height_colorMatType.Split(',');

            if (GetRenderType() == RenderType.FrameCallback_GPU)
            {
                // GPU payload is width,height,matrixType,format,textureWidth,textureUVWidth; any
                // other field count skips allocation, and a non-numeric field throws from
                // int.Parse.
                if (wh_colorMatType != null && wh_colorMatType.Length == 6)
                {
                    int width = int.Parse(wh_colorMatType[0]);
                    int height = int.Parse(wh_colorMatType[1]);
                    mVideoSize[0] = width;
                    mVideoSize[1] = height;
                    mColorMatTypePrepared = wh_colorMatType[2];
                    mFrameFormat = (FrameFormat)int.Parse(wh_colorMatType[3]);
                    int textureWidth = int.Parse(wh_colorMatType[4]);
                    int textureUVWidth = int.Parse(wh_colorMatType[5]);

                    // Only width of the textureWidth columns hold picture: width 1920 in a
                    // 2048-wide Y texture gives 0.9375.
                    mAvailableScale[0] = width / (float)textureWidth;
                    mYUVTexture[0] = new Texture2D(textureWidth, height, TextureFormat.Alpha8, false);
                    mYUVTexture[0].name = "FrameCallbackRenderer.YUVTexture[0]";
                    if (mFrameFormat == FrameFormat.FrameFormat_I420)
                    {
                        // Each I420 chroma plane is compared against twice its texture width: 1920
                        // / (1024 * 2) = 0.9375.
                        mAvailableScale[1] = width / (textureUVWidth * 2f);
                        mYUVTexture[1] = new Texture2D(textureUVWidth, height / 2, TextureFormat.Alpha8, false);
                        mYUVTexture[1].name = "FrameCallbackRenderer.YUVTexture[1]_I420";
                        mYUVTexture[2] = new Texture2D(textureUVWidth, height / 2, TextureFormat.Alpha8, false);
                        mYUVTexture[2].name = "FrameCallbackRenderer.YUVTexture[2]_I420";
                        PlayerNotifyYUVTextureReady((int)mPlayerServiceType, mPlayerId, mYUVTexture[0].GetNativeTexturePtr(), mYUVTexture[1].GetNativeTexturePtr(), mYUVTexture[2].GetNativeTexturePtr());
                    }
                    else
                    {
                        // The NV12 chroma texture is textureUVWidth/2 texels wide in RGBA4444, and
                        // its scale compares width with textureUVWidth directly: 1920 / 2048 =
                        // 0.9375.
                        mAvailableScale[1] = width / (float)textureUVWidth;
                        mYUVTexture[1] = new Texture2D(textureUVWidth / 2, height / 2, TextureFormat.RGBA4444, false);
                        mYUVTexture[1].name = "FrameCallbackRenderer.YUVTexture[1]_NV12";
                        // This layout has no third plane; IntPtr.Zero is passed in its place
                        // below.
                        mYUVTexture[2] = null;
                        PlayerNotifyYUVTextureReady((int)mPlayerServiceType, mPlayerId, mYUVTexture[0].GetNativeTexturePtr(), mYUVTexture[1].GetNativeTexturePtr(),IntPtr.Zero);
                    }

                    // The material is created once with the NV12 shader, and its shader is then
                    // switched to match each new frame format.
                    if (mColorSpaceConvMat == null)
                        mColorSpaceConvMat = new Material(getShaderNV12());

                    if (mFrameFormat == FrameFormat.FrameFormat_I420)
                    {
                        mColorSpaceConvMat.shader = getShaderI420();
                        mColorSpaceConvMat.SetTexture("_UTex", mYUVTexture[1]);
                        mColorSpaceConvMat.SetTexture("_VTex", mYUVTexture[2]);
                    }
                    else
                    {
                        mColorSpaceConvMat.shader = getShaderNV12();
                        mColorSpaceConvMat.SetTexture("_UVTex", mYUVTexture[1]);
                    }

                    mColorSpaceConvMat.SetFloat("available_scale_y", mAvailableScale[0]);
                    mColorSpaceConvMat.SetFloat("available_scale_uv", mAvailableScale[1]);
                }

                // Runs for every GPU-mode message, even one that failed the field check, and then
                // uses the last stored video size; the old target is released first.
                if (mRBGATexture != null)
                    mRBGATexture.Release();

                mRBGATexture = new RenderTexture(mVideoSize[0], mVideoSize[1], 0, RenderTextureFormat.ARGB32);
                mRBGATexture.Create();
                mRBGATexture.name = "FrameCallbackRenderer.RenderTexture";
            }
            else
            {
                // CPU payload is width,height,matrixType; the new RGBA32 texture stays in
                // mTexturePrepared until OnFrameRendered makes it current, so GetRenderTexture
                // keeps returning the old one until then.
                if (wh_colorMatType != null && wh_colorMatType.Length == 3)
                {
                    int width = int.Parse(wh_colorMatType[0]);
                    int height = int.Parse(wh_colorMatType[1]);
                    mColorMatTypePrepared = wh_colorMatType[2];
                    mTexturePrepared = new Texture2D(width, height, TextureFormat.RGBA32, false);
                    mTexturePrepared.name = "FrameCallbackRenderer.TexturePrepared";
                    PlayerNotifyTextureReady((int)mPlayerServiceType, mPlayerId, mTexturePrepared.GetNativeTexturePtr());
                }
            }
        }

        /// <summary>
        /// 有新视频帧到达
        /// </summary>
        /// <param name="msg"></param>
        private void OnFrameRendered(object msg)
        {
            Log("OnFrameRendered");

            // Matrix type and CPU texture switch together; in GPU mode only the matrix type
            // changes, since mTexturePrepared is never replaced there.
            mColorMatType = mColorMatTypePrepared;
            mTexture = mTexturePrepared;

            // The update callback runs after the swap, so it sees the new texture and matrix type.
            if (mOnTextureUpdated != null)
            {
                mOnTextureUpdated();
            }
        }

        #endregion

        #region protected Functions

        protected string getMessageKey(string messageKey)
        {
            // For a given prefix, the same suffix always yields the same key, which the paired
            // register and unregister calls depend on.
            return mMessageKeyPrefix + messageKey;
        }

        protected Shader getShaderI420()
        {
            // Loaded from Resources on first use and cached; a missing shader stays null and is
            // looked up again on the next call.
            if (mShaderI420 == null)
            {
                mShaderI420 = Resources.Load(ShaderGPUI420) as Shader;
            }
            return mShaderI420;
        }
        protected Shader getShaderNV12()
        {
            if (mShaderNV12 == null)
            {
                mShaderNV12 = Resources.Load(ShaderGPUNV12) as Shader;
            }
            return mShaderNV12;
        }
        #endregion
    }
}
