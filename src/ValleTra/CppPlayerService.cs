using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Player service over the native player library; each player it creates is a native player
    /// of this service type.
    /// </summary>
    public abstract class CppPlayerService : PlayerService
    {
        protected PlayerServiceType mPlayerServiceType;

        protected CppPlayerService(PlayerServiceType playerServiceType)
        {
            mPlayerServiceType = playerServiceType;
        }

        /// <summary>
        /// The service type number keeps the key apart per type: a type of value 3 listens on
        /// "3_MessageKeyOnSDKDownload".
        /// </summary>
        protected string SDKDownloadMessageKey { get { return (int)mPlayerServiceType + "_MessageKeyOnSDKDownload"; } }

        public override int Initialize(object param)
        {
            DordatorLog.Log("CppPlayerService.Initialize : " + mPlayerServiceType + ", " + GetInitParam());
            VRServiceManager.GetMessageService().RegisterMessageReceiver(SDKDownloadMessageKey, OnSDKDownload);
            // Initialization always reports success; native setup is left to the subclass.
            mIsInitialized = true;
            return Status.Succeeded;
        }

        public override int Uninitialize()
        {
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(SDKDownloadMessageKey, OnSDKDownload);
            mIsInitialized = false;
            return Status.Succeeded;
        }

        public abstract VideoPlayer CreatePlayer();

        public abstract Shader LoadShader();

        protected abstract string GetInitParam();

        protected abstract void OnSDKDownload(object msg);

        protected static int CreateVideoPlayer(int serviceType)
        {
            // Returns the native player id; a negative id means no player was created.
            return LitchiCppVideoPlayer.CreateVideoPlayer(serviceType);
        }
    }
}
