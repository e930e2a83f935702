using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Creates and initializes each service once, hooked to the Entry GameObject, and hands it out.
    /// </summary>
    public static class VRServiceManager
    {
        private static GameObjectService mGameObjectService;
        private static MessageService mMessageService;
        private static TimerService mTimerService;
        private static ThreadPoolManagerService mThreadPoolManagerService;
        private static SystemInfoService mSystemInfoService;
        private static StatisticService mStatisticService;
        private static PageRefreshService mPageRefreshService;
        private static NativeImageDecodeService mNativeImageDecodeService;
        private static WebClientService mWebClientService;
        private static ProcessService mProcessService;
        private static LoginService mLoginService;
        private static TVApiService mTVApiService;
        private static ASRService mASRService;
        private static PluginService mPluginService;
        private static LiveChatService mLiveChatService;

        /// <summary>
        /// Runs only once: a set game object service marks the services as made. Before this call,
        /// every getter returns null.
        /// </summary>
        public static void GlobalInitialize(GameObject host)
        {
            if (mGameObjectService != null)
            {
                return;
            }
            // Only the game object service gets the host. The others are initialized with null.
            Init(mGameObjectService = GameObjectService.Create(), host);
            Init(mMessageService = MessageService.Create(), null);
            Init(mTimerService = TimerService.Create(), null);
            Init(mThreadPoolManagerService = ThreadPoolManagerService.Create(), null);
            Init(mLoginService = new AndroidLiteLoginService(), null);
            // The process, page refresh, web client, TV API, ASR and plugin services are not
            // passed through Init here.
            mProcessService = new ProcessService();
            Init(mSystemInfoService = SystemInfoService.Create(), null);
            Init(mStatisticService = new CommonStatisticService(), null);
            mPageRefreshService = PageRefreshService.GetInstance();
            Init(mNativeImageDecodeService = NativeImageDecodeService.Create(), null);
            mWebClientService = WebClientService.Create();
            mTVApiService = TVApiService.Create();
            mASRService = new ASRService();
            mPluginService = new PluginService();
            Init(mLiveChatService = LiveChatService.Create(), null);
            Init(mMediaService = MediaService.Create(), null);
            Init(mVideoDownloadService = VideoDownloadService.Create(), null);
            DordatorLog.LogKeyInfo("VRServiceManager: services initialized");
        }

        /// <summary>
        /// A failed Initialize is logged and startup goes on, so a getter can hand out a service
        /// that did not initialize.
        /// </summary>
        private static void Init(VRService service, object param)
        {
            int ret = service.Initialize(param);
            if (ret != VRService.Status.Succeeded)
            {
                DordatorLog.LogError("VRServiceManager: " + service.GetType().Name + " failed to initialize: " + ret);
            }
        }

        public static GameObjectService GetGameObjectService() { return mGameObjectService; }
        public static MessageService GetMessageService() { return mMessageService; }
        public static TimerService GetTimerService() { return mTimerService; }
        public static ThreadPoolManagerService GetThreadPoolManagerService() { return mThreadPoolManagerService; }
        public static SystemInfoService GetSystemInfoService() { return mSystemInfoService; }
        public static StatisticService GetStatisticService() { return mStatisticService; }
        public static PageRefreshService GetPageRefreshService() { return mPageRefreshService; }
        public static NativeImageDecodeService GetNativeImageDecodeService() { return mNativeImageDecodeService; }
        public static WebClientService GetWebClientService() { return mWebClientService; }
        public static ProcessService GetProcessService() { return mProcessService; }
        public static LoginService GetLoginService() { return mLoginService; }
        public static TVApiService GetTVApiService() { return mTVApiService; }
        public static ASRService GetASRService() { return mASRService; }
        public static PluginService GetPluginService() { return mPluginService; }
        private static MediaService mMediaService;
        public static MediaService GetMediaService() { return mMediaService; }
        private static VideoDownloadService mVideoDownloadService;
        public static VideoDownloadService GetVideoDownloadService() { return mVideoDownloadService; }
        public static LiveChatService GetLiveChatService() { return mLiveChatService; }
        private static readonly System.Collections.Generic.Dictionary<PlayerService.PlayerServiceType, CppPlayerService> mPlayerServices = new System.Collections.Generic.Dictionary<PlayerService.PlayerServiceType, CppPlayerService>();
        /// <summary>
        /// One player service per type, created and initialized on first request. Litchi gets the
        /// Litchi service; every other type gets the Dordator one.
        /// </summary>
        public static PlayerService GetPlayerService(PlayerService.PlayerServiceType type)
        {
            CppPlayerService service;
            if (!mPlayerServices.TryGetValue(type, out service))
            {
                service = type == PlayerService.PlayerServiceType.Litchi ? (CppPlayerService)new LitchiCppPlayerService(type) : new DordatorCppPlayerService(type);
                service.Initialize(null);
                mPlayerServices.Add(type, service);
            }
            return service;
        }
    }
}
