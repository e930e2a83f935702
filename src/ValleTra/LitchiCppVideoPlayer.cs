/*
 * Video player that prepares file paths through native calls and turns native info messages into
 * player events. It draws through a SurfaceTextureRenderer wired to the base class's
 * frame-available and texture-updated handlers. Initialize registers the info receiver before the
 * base setup, and Uninitialize removes it before the base teardown. Prepare, Reset and GetCodec
 * pass this player's service type and id to native, and GetCodec turns the returned string
 * pointers into managed strings.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;
using Wellalia;

namespace ValleTra
{
    class LitchiCppVideoPlayer : CppVideoPlayer, ILitchiPlayer
    {
        /// <summary>
        /// Filled by LitchPlayerGetCodec with two native string pointers, which GetCodec converts
        /// with StringUtil.
        /// </summary>
        private struct StCodec
        {
            public IntPtr videoCodec;
            public IntPtr audioCodec;
        }

        [DllImport("qiyiplayer", EntryPoint = "LitchPlayerPrepare")]
        private static extern int LitchPlayerPrepare(int playerServiceId, int playerId, string filePath, int enableHWDecode, long startPosition );

        [DllImport("qiyiplayer", EntryPoint = "LitchPlayerReset")]
        private static extern int LitchPlayerReset(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "LitchPlayerGetCodec")]
        private static extern int LitchPlayerGetCodec(int playerServiceId, int playerId, out StCodec codec);

        [DllImport("qiyiplayer", EntryPoint = "CreateVideoPlayer")]
        internal static extern int CreateVideoPlayer(int playerServiceId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerStart")]
        internal static extern int PlayerStart(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerPause")]
        internal static extern int PlayerPause(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerStop")]
        internal static extern int PlayerStop(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerSeekTo")]
        internal static extern int PlayerSeekTo(int playerServiceId, int playerId, long position);

        [DllImport("qiyiplayer", EntryPoint = "PlayerGetDuration")]
        internal static extern int PlayerGetDuration(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerGetCurrentPosition")]
        internal static extern long PlayerGetCurrentPosition(int playerServiceId, int playerId);

        [DllImport("qiyiplayer", EntryPoint = "PlayerSetMute")]
        internal static extern int PlayerSetMute(int playerServiceId, int playerId, int isMute);

        /// <summary>
        /// Binds the same native entry point as LitchPlayerPrepare, exposed internally under a
        /// different name.
        /// </summary>
        [DllImport("qiyiplayer", EntryPoint = "LitchPlayerPrepare")]
        internal static extern int PlayerPrepareFile(int playerServiceId, int playerId, string filePath, int enableHWDecode, long startPosition);

        [DllImport("qiyiplayer", EntryPoint = "PlayerPrepareVod")]
        internal static extern int PlayerPrepareVod(int playerServiceId, int playerId, ulong albumId, ulong tvId, int isVip, long startPosition);

        private string NativeMessageKeyOnInfo = "MessageKeyOnInfo";

        public LitchiCppVideoPlayer(PlayerService.PlayerServiceType playerServiceType, int playerId) : base(playerServiceType, playerId)
        {

            // Frames reach this player through a surface-texture renderer rather than
            // FrameCallbackRenderer; both handlers are inherited members.
            mVideoRenderer = new SurfaceTextureRenderer(OnFrameAvailable, OnTextureUpdated);
        }

        public override bool Initialize(Action<bool> onInitializeCallback)
        {
            VRServiceManager.GetMessageService().RegisterMessageReceiver(getMessageKey(NativeMessageKeyOnInfo), OnInfo);

            return base.Initialize(onInitializeCallback);
        }

        public override void Uninitialize()
        {
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(getMessageKey(NativeMessageKeyOnInfo), OnInfo);

            base.Uninitialize();
        }


        protected override string LogTag()
        {
            return "LitchiCppVideoPlayer";
        }

        public bool Prepare(string filePath, bool enableHWDecode, long startPosition)
        {
            Log("Prepare : " + filePath);

            // iOS photo-library paths are replaced by the library identifier before going to
            // native; other paths pass unchanged.
            if (MediaService.MediaFile.IsIOSPhotoLibraryMeidaPath(filePath))
            {
                filePath = MediaService.MediaFile.GetIOSPhotoLibraryIdentifiler(filePath);
            }
            int result = LitchPlayerPrepare((int)mPlayerServiceType, mPlayerId, filePath, enableHWDecode ? 1 : 0, startPosition);
            // Any nonzero native result counts as success.
            return result != 0 ? true : false;
        }

        public WellaliaTuple<string, string> GetCodec()
        {
            StCodec codec = new StCodec();
            LitchPlayerGetCodec((int)mPlayerServiceType, mPlayerId, out codec);

            string videoCodec = StringUtil.GetString(codec.videoCodec);
            string audioCodec = StringUtil.GetString(codec.audioCodec);

            return new WellaliaTuple<string, string>(videoCodec, audioCodec);
        }

        public override void Reset()
        {
            Log("Reset");
            // Base state is reset first, the renderer's skip count next, and the native reset
            // last.
            base.Reset();

            // Limitation: SkipFrame should be called before PlayerReset.
            mVideoRenderer.SetSkipFrameCount(15);
            

            LitchPlayerReset((int)mPlayerServiceType, mPlayerId);
        }

        private void OnInfo(object msg)
        {
            Log("OnInfo");

            string infoParam = (string)msg;
            String[] infoParams = infoParam.Split(',');
            // Payload must be exactly code,text: "3,ready" becomes (3, "ready"), while text
            // containing a comma splits into more fields and the message is dropped.
            if (infoParams != null && infoParams.Length == 2)
            {
                WellaliaTuple<int, string> tuple = null;
                // A non-numeric code makes int.Parse throw; the exception is swallowed, the tuple
                // stays null and no event is sent.
                try
                {
                    tuple = new WellaliaTuple<int, string>(int.Parse(infoParams[0]), infoParams[1]);
                }
                catch(Exception)
                {
                }
                if (tuple != null)
                {
                    OnPlayerEvent(LitchiPlayerDef.EventKeyOnInfo, tuple);
                }
            }
        }
    }
}
