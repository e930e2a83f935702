/*
 * Boots the app from a Unity component: Awake caches the persistent data path, turns off
 * multi-touch, registers itself with ScriptManager and picks the video-play message handler for
 * the platform. It then clears the asset cache when the app version changes, attaches manager
 * components to its own GameObject and starts TV API setup. That GameObject survives scene loads,
 * so the managers it hosts last the whole session. Startup durations in milliseconds go to the
 * statistic service.
 */
using System;
using UnityEngine;
using ValleTra.GlobalData;
using ValleTra.UI.Manager;
using ValleTra.TwoD;
using ValleTra;
using LitJson;

namespace ValleTra {
public class Entry : MonoBehaviour {
    private string mCachePath = string.Empty;

    public string CachePath {
        get { return mCachePath; }
    }

    private ResourceManager mResMagr = null;

    public Entry() {}

    void Awake () {
        // Taken before Init runs, so this is when Awake began after app start, not how long Init
        // took.
        float time = Time.realtimeSinceStartup * 1000f;

        Init();
        VRServiceManager.GetSystemInfoService().OnApplicationStart ();

        //记录EntryAwake耗时(ms)和TvapiCreate耗时(ms)
        VRServiceManager.GetStatisticService ().RecordTechParams("Tech_Duration", CommonStatisticKeys.StatisticEntryAwake, ((int)time).ToString (), string.Empty, string.Empty);
        // On the Cardboard plugin path InitTVApi returns before setting mTVApiCreateTime, so this
        // reports its default 0.
        VRServiceManager.GetStatisticService ().RecordTechParams("Tech_Duration", CommonStatisticKeys.StatisitcTvapiCreated, mTVApiCreateTime.ToString(), string.Empty, string.Empty);
    }

	void Start () {    
        Screen.sleepTimeout = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // keep screen on
	}

    void Init()
    {
        mCachePath = Application.persistentDataPath;

        Input.multiTouchEnabled = false;
        ScriptManager.GetInstance().EntryController = this;

        if (PlatformManager.CheckIfCardboardAndroidPlugin())
        {
            ScriptManager.GetInstance().PluginVideoPlayMsgHandler.Init();
        }
        else
        {
            TwoDVideoPlayMessageHandler.GetInstance().Init();
        }

        CleanCache ();
        DebugInfo();

        DontDestroyOnLoad(gameObject);
        // MovieHallMgr is assigned inside AddManagers, so the MovieHallMgr.Init call below must
        // come after this line.
        AddManagers();
        VRServiceManager.GlobalInitialize(gameObject);
        ScriptManager.GetInstance().MovieHallMgr.Init();
        InitTVApi();
     }

    //每次切换Application.version时清空缓存数据
    void CleanCache()
    {
        // Full Cardboard builds skip the version check and never clear the cache here.
        if (PlatformManager.CheckIfFullCardboardCategory())
        {
            return;
        }

        string lastVersion = PlayerPrefs.GetString("pref_last_version");
        string currentVersion = VRServiceManager.GetSystemInfoService().AppVersionNameWithoutPrefixSuffix;
        if (lastVersion != currentVersion)
        {
            //清空缓存图片数据，改为以当前版本区分
            bool reuslt = Caching.CleanCache();
            // The version is saved only after a successful clean, so a failed clean is tried again
            // on the next launch.
            if (reuslt)
            {
                PlayerPrefs.SetString("pref_last_version", currentVersion);
            }
        }
    }

    public struct EntryInfoStruct
    {
        public int VrPage;
        public string UserId;
        public int ChnId;

        public int AlbumQpId;
        public int TvQpId;
        public int Order;
        public int IsLive;
        public int Is3D;
        public int Type3D;
        public int VideoType;
        public int RenderType;
        public int RateId;
        public int VideoPlayTime;
        public int PlayType;
        public string FilePath;
        public string Title;
        public int LiveMode;
        public string LiveBeginTime;

        public UiAlbumAbstract AlbumAbstractInfo;
        public qv_album_info AlbumInfo;
        public qv_episode_info EpisodeInfo;

    }

    public enum EntryType 
    {
        MainPage = 0,
        VideoPlay = 1,
    };
    
    /// <summary>
    /// Both durations are in milliseconds.
    /// </summary>
    private int mTVApiCreateTime;
    private int mTVApiInitTime;
    static System.Action dgn;
    void InitTVApi()
    {
        // The plugin path initializes at once on the calling thread and fetches dynamic config
        // straight after, with no timing recorded.
        if (PlatformManager.CheckIfCardboardAndroidPlugin())
        {
            var pluginTVApiServices = VRServiceManager.GetTVApiService();
            pluginTVApiServices.Initialize(1);
            //cardboard初始化顺序不一样没有任何数据，所以要等到初始化后才能请求动态配置
            pluginTVApiServices.GetDynamicConfig();
            return;
        }

        //打印时间用于分析
        float startTime = Time.realtimeSinceStartup ;
        TVApiService tvApiServices = VRServiceManager.GetTVApiService ();
        // This times only getting the service object; startTime is then reset so the init duration
        // below leaves it out.
        mTVApiCreateTime = (int)((Time.realtimeSinceStartup - startTime) * 1000f);
        startTime = Time.realtimeSinceStartup;

        // The first lambda runs on the TV API pool; the second is its completion callback, so
        // dynamic config is requested only after Initialize, InitChannel and InitVerticleResInfo
        // have all returned.
        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, (param) =>
            {
                tvApiServices.Initialize(1);

                tvApiServices.InitChannel();

                tvApiServices.InitVerticleResInfo();
                return 0;
            }
            ,(handel,status,obj) =>
                {
                    tvApiServices.GetDynamicConfig();

                    // Spans queueing plus the three worker init calls, up to the callback.
                    mTVApiInitTime = (int)((Time.realtimeSinceStartup - startTime) * 1000f);
                    VRServiceManager.GetStatisticService().RecordTechParams("Tech_Duration", CommonStatisticKeys.StatisitcTvapiInitialized, mTVApiInitTime.ToString(), string.Empty, string.Empty);

                    CurrentTimeProvider.@get().CheckSystemTime();
                }
            , "Entry::Init");
    }

    void DebugInfo()
    {
        if (Debug.isDebugBuild)
        {
            // Only debug builds get the StatsDisplay overlay.
            gameObject.AddComponent<StatsDisplay>();
        }
    }

    void AddManagers()
    {
        DordatorLog.Initialize(this);

        ScriptManager manager = ScriptManager.GetInstance();
        manager.ResMgr = gameObject.AddComponent<ResourceManager>();
        // The empty callback means nothing waits for common resources to finish loading.
        manager.ResMgr.LoadCommonResources(() => {});

        manager.UiModelMgr = gameObject.AddComponent<UIModelManager>();
        manager.UiPageMgr = gameObject.AddComponent<UIPageManager>();
        manager.SceneMgr = gameObject.AddComponent<SceneManager>();
        manager.NativeMessageMgr = gameObject.AddComponent<NativeMessageManager>();
        manager.MovieHallMgr = new MovieHallManager();
    }

    private string getJsonValue(JsonData json, string key)
    {
        // A missing key or a value whose text is empty both give "0"; for {"a":""} and key "a" the
        // result is "0".
        string value = "0";
        if (json.Keys.Contains(key) && json[key].ToString() != string.Empty)
        {
            value = json[key].ToString();
        }
        return value;
    }

    void Update () { }

}

}
