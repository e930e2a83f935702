/*
 * Holds the names, cache keys, message names, Lua function names, UI strings and switches that the
 * program reads through static members, grouped into one class per feature. Most groups pair an
 * asset bundle name with the asset or prefab to load from it. Fields declared static readonly-free
 * can be reassigned at runtime, while const fields are fixed when callers are compiled.
 * CurrentTimeProvider holds the only real logic: one lazily created instance asks a TV API service
 * for the server time on a thread-pool task, stores it with the app's running clock, and then
 * derives later server times by adding elapsed app seconds, retrying on network changes until a
 * query succeeds.
 */
using System;
using System.Text;
using UnityEngine;
using VRThreadPool;

namespace ValleTra
{
    /// <summary>
    /// Placement defaults for the 3D toast prefab: origin position, no rotation and unit scale, so
    /// the prefab keeps its authored size unless a caller overrides these.
    /// </summary>
    public class WorldPosTipsConfig
    {
        public static string PrefabName = "Toast3D";
        public static string AssetBundleName = "util";

        public static Vector3 DefaultPos = new Vector3(0, 0, 0.0f);
        public static Quaternion DefaultRot = Quaternion.identity;
        public static Vector3 DefaultScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Unlike WorldPosTipsConfig, there is no default scale here, so callers only get a position
    /// and rotation default for the dialog prefab.
    /// </summary>
    public class DialogBoxConfig
    {
        public static string PrefabName = "AlertDialog";
        public static string AssetBundleName = "util";

        public static Vector3 DefaultPos = new Vector3(0, 0, 0.0f);
        public static Quaternion DefaultRot = Quaternion.identity;
    }

    public class PosterCornerConfig
    {
        public static string PanoramaCornerName = "cornerPanorama360.png";
        public static string ThreeDCornerName = "corner3D.png";
        public static string PanoramaThreeDCornerName = "cornerPanorama3D.png";
    }

    public class TwoDHomePageConfig
    {
        public static string AssetBundleName = "twodhomepage";
        public static string PanelAssetName = "homepagevideopanel";
        public static string PreloadAssetName = "homepagerecommendchannel";
        public static string PreloadTwoDListAssetName = "2DViedoList";
        /// <summary>
        /// A plain static field, so other code can flip it at runtime; every read after that sees
        /// the new value.
        /// </summary>
        public static bool EnableNewHomePage = true;

        /// <summary>
        /// Being a struct, a SubscribeParam is copied whenever it is passed or assigned, so setting
        /// ret on a copy does not change the caller's instance.
        /// </summary>
        public struct SubscribeParam
        {
            public bool isByPush;
            public string phoneNum;
            public int moduleIndex;
            public UInt64 qpid;
            public bool ret;

        }

        /// <summary>
        /// The values from here down are used as lookup strings, so two features that share a
        /// string would collide; each one is kept distinct from the others.
        /// </summary>
        public static string CachedNumberKey = "cachednumberkey";
        public static string ShowAppointMentUIMessege = "ShowAppointMentUIMessege";
        public static string SubscribedMessege = "SubscribedMessege";
        public static string SubscribedByPushMessege = "SubscribedByPushMessege";
        public static string DoSubscribingMessege = "DoSubscribingMessege";
        public static string GenerateLocalDataMessege = "GenerateLocalDataMessege";
    }

    public class TwoDGameRecommendConfig
    {
        public static string AssetBundleName = "twogamerecommend";
    }

    public class TwoDGameDetailConfig
    {
        public static string AssetBundleName = "twogamedetail";
    }

    public class TwoDTopicDetailConfig
    {
        public static string AssetBundleName = "twotopicdetail";
        public static string StatisticsUiPageName = "vr_topicdetail_pg";
        public static string PanelAssetName = "TopicDetailPanel";
    }

    public class TwoDMyGameConfig
    {
        public static string AssetBundleName = "twoMyGame";
    }

    public class LocalVideoPageConfig
    {
        /// <summary>
        /// The bundle and prefab names are the same string, so both lookups use "localVideo".
        /// </summary>
        public static string mLocalVidePageAssetBundlebName = "localVideo";
        public static string mLocalVidePagePrefabName = "localVideo";
        public static string mLocalVidePageControlButtonName = "localVideoPageControl";
        public static string mPlayBtnName = "posterPlay.png";
        public static string mSelectBtnName = "checkboxSelect.png";
        public static string mDeleteBtnName = "checkboxUnselect.png";
    }

    public class UFOConfig
    {
        public static string mUFOAssetBundlebName = "UFO";
        public static string mUFOPrefabName = "UFOAssistant";
        public static string mAccountTextureName = "ufoAccount.png";

        public static string UFOConfirm = "确认";
        public static string UFOCancel = "取消";

        public static string UFOLogoutTitle = "是否退出登录";

        public static string UFOGuide = "需要我帮忙吗?戳下方选择~";
        public static string UFOGuideSearch = "搜索你感兴趣的\n视频";
        public static string UFOUserGuide = "点击进入新手使用引导";

        public static string UFOWelcomeBack = "欢迎回来~";

        public static string UFOLoginWelcome = "欢迎登船，点击可退出";
        public static string UFOLoginTips = "登录上船，带你飞";

        public static string UFOSubAccMsg = "当前设备还有未迁移的会员权益,登录其他账号后将无法使用";
        public static string UFOSubAccConfirm = "继续登陆";
        public static string UFOSubAccCancel = "迁移权益";

        public static string UFOInProgress = "搜索功能开发中…";

    }

    public class VoiceConfig
    {
        public static string AssetBundleName = "voice";
        public static string AssetName = "voice";
    }

    public class AlienRecommendConfig
    {
        public static string AlienAssetBundleName = "alienrecommend";

        public static string AlienAssetName = "entry";

        /// <summary>
        /// The entry script file plus the Class.Function names below form the call surface into the
        /// Lua controller; a renamed Lua function must be renamed here too or the lookup by string
        /// will fail.
        /// </summary>
        public static string AlienLuaEntry = "AlienRecommendCtrl.lua.bytes";

        public static string AlienLuaEntryFunc = "AlienRecommendCtrl.Start";

        public static string AlienLuaInitStatistics = "AlienRecommendCtrl.InitStatisticData";

        public static string AlienLuaGetVersion = "AlienRecommendCtrl.GetConfig";

        public static string AlienLuaUpdateFunc = "AlienRecommendCtrl.Update";

        public static string AlienLuaDestroyFunc = "AlienRecommendCtrl.OnDestroy";

        public static string AlienLuaLoadPrefab = "AlienRecommendCtrl.LoadPrefab";

        public static string AlienLuaOnHide = "AlienRecommendCtrl.OnHide";

        public static string AlienLuaOnShow = "AlienRecommendCtrl.OnShow";
    }

    public class GiftGivingConfig
    {
        public static string AssetBundleName = "giftgiving";
        public static string AssetName = "giftgivingasset";
    }

    /// <summary>
    /// Shares the "giftgiving" bundle with GiftGivingConfig and only differs in the asset loaded
    /// from it.
    /// </summary>
    public class ykGiftContinuousGivingConfig
    {
        public static string AssetBundleName = "giftgiving";
        public static string AssetName = "ykGiftGiveBar";
    }

    public class LiveEffectConfig
    {
        public static string LiveEffectBundleName = "liveeffect";
        public static string LiveEffectAssetName = "entry";
        public static string LiveEffectCheckRes = "LiveEffectCtrl.CheckLiveEffectRes";
    }

    public class FontConfig
    {
        public static string FontName = "LTHGBK";
    }

    public class ReticleConfig
    {
        public static Vector3 ScaleWhenEnter = new Vector3(1.7f, 1.7f, 1.7f);
    }

    public class TextLengthConfig
    {
        /// <summary>
        /// These are const, so their values are copied into each use site at compile time; changing
        /// one needs every referencing assembly rebuilt.
        /// </summary>
        public const bool UseScrollText = false;
        public const int LandscapeText = 12;
        public const int PortraitText = 5;
        public const int SquareText = 7;
        public const int LeftPosterText = 6;
        public const int SquareTextMain = 9;
        public const int LocalVideoTitle = 6;
    }

    public class Test
    {
        public static string TestCDNIP = "10.11.50.25";
    }

    /// <summary>
    /// Numeric thresholds a device is compared against; the per-field comments give their units.
    /// </summary>
    public class HaredWareSpecThreashold
    {
        public static bool GyoSupported = true;
        public static int CpuFrequency = 1495; //MHz
        public static int SysMemory = 890; //MB
        public static int GfxMemory = 256; //MB
        public static int APILevel = 19; //4.4.2 model:s7562
        public static int width = 720;
        public static int height = 1280;
    }

    public class PerfUtilConfig
    {
        public static bool EnableGpuFrequencyAdjustment = true;
    }

    public class ModelSwitch
    {
        public static bool DeviceAdapt = true;
        public static bool HardwareSelfCheck = true;
        public static bool Login = true;
        public static bool ResetViewEnabled = true;
        public static bool PosterTextureAtlas = true;
        public static bool DownloadNeeded = true;
        public static bool BuyVipOnIOS = true;
        public static bool VIPMigrateOnIOS = true;
        public static bool IsShowFaq = true;
        public static bool IsShowLivingBack = true;
        public static bool EnableUserGuide = true;
        public static bool EnableResHotPatch = true;
        public static bool EnableRecommendDataBatchQuery = true;
        public static bool EnableIAPQidianBuy = true;
        public static bool EnableDebugCrash = false;
        public static bool EnableIOSJojStick = false;
    }

    /// <summary>
    /// SwitchStatus is private and nothing in the class assigns it after initialization, so IsOpen
    /// returns true on every call.
    /// </summary>
    public class StatisticsSwitch
    {
        private static bool SwitchStatus = true;

        public static bool IsOpen()
        {
            return SwitchStatus;
        }
    }

    public class TwoDControllerConfig
    {
        public static string AssetBundleName = "twodcontrol";
        public static string PrefabName = "ControllerSettingPanel";
        public static string spriteOpenName = "settingControlOpen";
        public static string spriteCloseName = "settingcontrolClose";
    }

    /// <summary>
    /// Each sound has two names: the OBJ_ name of the embedded object holding the clip reference
    /// and the PATH_ name of the audio file, paired by suffix.
    /// </summary>
    public class SoundConfig
    {
        // embeded gameObject to store the ref of the audioClip
        public const string OBJ_WELCOME = "welcome"; //10144 
        public const string OBJ_ONOVER = "onOverSound"; //104 
        public const string OBJ_ONPOP = "onPopSound"; //105 
        public const string OBJ_ONSCROLL = "onScroll"; //106 
        public const string OBJ_VOICE_SEARCH = "onVoiceSearch";
        public const string OBJ_YKGIFT_GIVING = "ykGiftGiving";

        // path to wav/ogg file
        public const string PATH_WELCOME = "welcome";//10144 
        public const string PATH_ONOVER = "onOver";//104 
        public const string PATH_ONPOP = "Bottle_Pop";//105 
        public const string PATH_ONSCROLL = "onScroll";//106 
        public const string PATH_VOICE_SEARCH = "voicesearch";
        public const string PATH_YKGIFT_GIVING = "ykgiftgiving";

    }

    /// <summary>
    /// Values are cache keys that store which stream was chosen, kept apart for normal and panorama
    /// video.
    /// </summary>
    public class VideoStreamSelectedType
    {
        public const string NORMAL = "Normal_Video_Selected_Stream";
        public const string PANORAMA = "Panorama_Video_Selected_Stream";
    }

    public class AudioTrackConfig
    {
        public const string CacheKey_AudioTrackSelected = "CacheKey_AudioTrack_Selected";
    }

    //controller setting page
    public class ControllerSettingPageConfig
    {
        public const string strCloseErrorTips = "不可关闭，至少要保留一种操控方式";
        public const string strCloseSwitchTips = "请关闭电源开关";
        public const string strIOSSettingTips = "请前往【设置-蓝牙】连接手柄设备";
    }

    //bluetooth connect setting page
    public class BlueToothCtrlConfig
    {
        public const string strAssetBundleName = "twoBlueToothController";
        public const string strSettingProcessImg1 = "SettingControlProcessing1";
        public const string strSettingProcessImg2 = "SettingControlProcessing2";
        public const string strSettingProcessImg3 = "SettingControlProcessing3";
        public const string strSettingProcessImg4 = "SettingControlProcessing4";
        public const string strBlueToothConnectionLost = "loadingFailBluetooth";
        public const string strConnectionLostTips = "手柄连接已断开";
        public const string strConnectionNoResponse = "按下无响应？换个键试试...";
        public const string strConnectionTips = "手柄已连接";

        /// <summary>
        /// Kept as an int constant; callers must apply it in the unit their timer expects.
        /// </summary>
        public const int iTipsTimeInterval = 2500;
    }

    /// <summary>
    /// Cached images are named strPreFix + id + strExt inside strFolderName; at 512 x 512 in RGB24
    /// (3 bytes per pixel) each decoded texture takes 512 * 512 * 3 = 786,432 bytes.
    /// </summary>
    public class MovieHallConfig
    {
        public const string filename = "MovieHall.json";
        public const string strPreFix = "MovieHall_";
        public const string strFolderName = "MovieHall";
        public const string strExt = ".jpg";
        public const int iTexturesizeX = 512;
        public const int iTexturesizeY = 512;
        public const string homeboxName = "homeboxspheretex4096";

        /// <summary>
        /// Separate from the 512 cache size above; it is the smallest width or height this group
        /// allows for the texture.
        /// </summary>
        public const int iMinTextureWH = 1024;
        public const TextureFormat textureFormat = TextureFormat.RGB24;
    }

    public class StarPicConfig
    {
        public const string foldname = "StartPics";
        public const string filename = "StartPic.json";
    }

    public class SwitchConfig
    {
    }


    public class BackDoorConfig
    {
        /// <summary>
        /// Explicit int values make the modes ordered, 0 through 2, so a numeric comparison can
        /// tell whether more or fewer entries are enabled.
        /// </summary>
        public enum BackDoorConfigEnum : int
        {
            DisableAll = 0,
            EnablePart = 1,
            EnableAll = 2,
        }
        /// <summary>
        /// All three platform modes are currently the same EnablePart value; each is kept
        /// separately so one platform can change on its own.
        /// </summary>
        public const BackDoorConfigEnum BackDoorModeDefault = BackDoorConfigEnum.EnablePart;
        public const BackDoorConfigEnum BackDoorModeGoogleVR = BackDoorConfigEnum.EnablePart;
        public const BackDoorConfigEnum BackDoorModeGearVR = BackDoorConfigEnum.EnablePart;
    };

    public class ControllerName
    {
        public const string IQIYIVRController = "syleVo VR";
        public const string IQIYIVRControllerHomeIos = "esc";
        public const string IQIYIVRControllerMenuIos = "contextmenu";

    };

    public class LockTip
    {
        public const string Lock_tip = "lock_show";
    }

    public class ZoomConfig
    {
        public const string CacheKey_ZoomTip = "CacheKey_ZoomTip";
        public const string CacheKey_ZoomSize = "CacheKey_ZoomSize";
        /// <summary>
        /// Lanlario content also keeps its own zoom size key, separate from the normal one.
        /// </summary>
        public const string CacheKey_ZoomSize_Lanlario = "CacheKey_ZoomSize_Lanlario";

        /// <summary>
        /// Stored codes rather than percentages: 0 selects the full size and 1 the reduced size,
        /// and this value is what goes under CacheKey_ZoomSize.
        /// </summary>
        public const int ZoomSize100 = 0;
        public const int ZoomSize80 = 1;
    }

    public class BrightnessConfig
    {
        /// <summary>
        /// Lanlario content keeps its own brightness key and default, so the two settings never
        /// overwrite each other.
        /// </summary>
        public const string CacheKey_Brightness = "CacheKey_Brightness";
        public const string CacheKey_Brightness_Lanlario = "CacheKey_Brightness_Lanlario";

        /// <summary>
        /// Brightness defaults used when the matching cache key has no stored value; Lanlario
        /// content starts brighter at 80 against 55.
        /// </summary>
        public const int DefaultBrightness = 55;
        public const int DefaultBrightness_Lanlario = 80;
    }

    public class VideoConsoleConfig
    {
        public const string CacheKey_ConsoleBarrageGuide = "CacheKey_ConsoleBarrageGuide";
        public const string CacheKey_ConsoleVoiceBarrageGuide = "CacheKey_ConsoleVoiceBarrageGuide";
        public const string CacheKey_ConsoleEmojiBarrageGuide = "CacheKey_ConsoleEmojiBarrageGuide";
        public const string CacheKey_SettingBtnGuide = "CacheKey_SettingBtnGuide";
    }

    public class LanlarioAppConfig
    {
        /// <summary>
        /// The check and open values are the same package identifier, while the install value is a
        /// separate download address.
        /// </summary>
        public const string CacheKey_IsInstallLanlarioApp = "CacheKey_IsInstallLanlarioApp";
        public const string LanlarioAppCheckInstallUri = "com.sylevo.lanlario";
        public const string LanlarioAppInstallUri = "http://download.example/vr/vrdownload_lanlario.apk";
        public const string LanlarioAppOpenUri = "com.sylevo.lanlario";
    }

    public class UserGuideConfig
    {
        /// <summary>
        /// A guide counts as finished when its stored state equals StateOK (1); the three guide
        /// states start at 0, so each guide still shows until its state is written as 1.
        /// </summary>
        public const int StateOK = 1;
        public const int VideoPlayGuideState = 0;
        public const int CinemaDoorGuideState = 0;
        public const int PanoramaPlayGuideState = 0;

        public const string VideoPlayGuideKey = "VideoPlayGuide";
        public const string VideoPlayGuideAssetBundle = "userguide";
        public const string VideoPlayGuidePrefab = "VideoPlayGuide";
        public const string DoorOpenPrefab = "guideBack";
        public const string PanoramaGuideTexture = "guidePanoramicsphere";
        public const string PanoramaLightPrefab = "guidePanoramicControlLight";

        public const string ContinuePlayVideo = "恭喜您完成播放引导！返回继续观看视频？";
        public const string ContinueOK = "继续观看";
        public const string ContinueCancel = "不看了";
    }

    public class TargetFpsConfig
    {
        public const int TwoDTargetFps = 60;
        public const int ThreeDTargetFps = 60;
    }

    public class DetailPageConfig
    {
        public const string AssetBundlebName = "2.0_detail_page";
        public const string AssetName = "Details";
    }

    public class HealthTipConfig
    {
        public const string AssetBundlebName = "threehealthtip";
        public const string AssetName = "healthtip";
        public const string ButtonTextHeadTrack = "盯住这里确认并继续";
        public const string ButtonTextButton = "按下眼镜右上方按键确认并继续";
        public const string ButtonTextController = "按下遥控器确认键继续";
    }

    public class BarrageConfig
    {
        public const string AssetBundlebName = "2.0_barrage";
        public const string AssetName = "Barrage";
    }

    public class AlertDialog2dConfig
    {
        public const string AssetBundleName = "twodpartcommon";
        public const string AssetName = "AlertDialogPanel";
    }

    public class PlayRightLabelConfig
    {
        public const string AssetBundlebName = "2.0_detail_page";
        public const string AssetName = "playRightLabel";
    }

    public class DetailBlankPageConfig
    {
        public const string AssetBundlebName = "2.0_detail_page";
        public const string AssetName = "blank";
    }

    public class PrimaryHistoryConfig
    {
        public const string AssetBundleName = "2.0_primary_history";
        public const string AssetPrefabName = "history";
        /// <summary>
        /// Number of history entries the primary history panel holds, three.
        /// </summary>
        public const int HistorySize = 3;
    }


    public class PlayLikeListConfig
    {
        public const string AssetBundleName = "2.0_play_likelist";
        public const string AssetPrefabName = "playLeftPanel";
    }

    /// <summary>
    /// Paired OnOver and OnOut message names for each detail-page area, plus one that covers
    /// leaving all of them at once.
    /// </summary>
    public class DetailPageMessage
    {
        public const string MessageDetailPageOnOver = "MessageDetailPageOnOver";
        public const string MessageDetailPageOnOut = "MessageDetailPageOnOut";
        public const string MessageRightLabelOnOver = "MessageRightLabelOnOver";
        public const string MessageRightLabelOnOut = "MessageRightLabelOnOut";
        public const string MessageDownloadPanelOnOver = "MessageDownloadPanelOnOver";
        public const string MessageDownloadPanelOnOut = "MessageDownloadPanelOnOut";
        public const string MessageDetailBlankOnOver = "MessageDetailBlankOnOver";
        public const string MessageDetailBlankOnOut = "MessageDetailBlankOnOut";
        public const string MessageDetailAllOnOut = "MessageDetailAllOnOut";
    }

    /// <summary>
    /// Turns a one-time server timestamp into a running server clock by adding the app's own
    /// elapsed time, without calling the server again.
    /// </summary>
    public class CurrentTimeProvider
    {
        /// <summary>
        /// Created on first call to get() and then reused; there is no lock, so the first call
        /// should come from a single thread.
        /// </summary>
        private static CurrentTimeProvider mIns = null;

        /// <summary>
        /// Server timestamp recorded when the query succeeded, in the server's own units as
        /// returned by the TV API.
        /// </summary>
        private long mStartServerTime = 0;
        /// <summary>
        /// Value of Time.realtimeSinceStartup that lines up with mStartServerTime; GetCurrentTime
        /// subtracts it from the current app time.
        /// </summary>
        private float mStartAppTime = 0;
        /// <summary>
        /// Becomes true after the first successful query and is never reset in this class, so later
        /// calls stop retrying.
        /// </summary>
        private bool mStatus = false;

        public static CurrentTimeProvider get()
        {
            if (mIns == null)
            {
                mIns = new CurrentTimeProvider();
            }

            return mIns;
        }

        /// <summary>
        /// Snapshots the app clock and local wall clock first, then queues the server query; the
        /// snapshots let the result be corrected for the time the query took.
        /// </summary>
        public void CheckSystemTime(Action<int> OnNeedCheckServer = null)
        {
            float tempApp = Time.realtimeSinceStartup;
            // Local seconds are used only as a difference with a later reading, so the epoch and
            // time zone cancel out.
            long tempLocal = ConvertDateTimeToLong(DateTime.Now);

            // The query runs as a queued user task, so this method returns before mStatus or the
            // stored times change.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                (object param) =>
                {
                    qv_system_time result = new qv_system_time();
                    int ret = VRServiceManager.GetTVApiService().AsyncQueryGetSystemTime(ref result);
                    // Zero from the TV API means the query succeeded; any other result leaves the
                    // stored times as they were.
                    if (ret == 0)
                    {
                        mStatus = true;
                        long tempLocalEnd = ConvertDateTimeToLong(DateTime.Now);
                        // Moves the app snapshot forward by the wall seconds spent on the query.
                        // Example: tempApp 100.0, tempLocal 1000, tempLocalEnd 1003 gives
                        // mStartAppTime 103.0, the app time when the server answer arrived.
                        mStartAppTime = tempApp + (tempLocalEnd - tempLocal);
                        mStartServerTime = result.timestamp;
                        
                        StringBuilder stringBuilder = new StringBuilder("CurrentTimeProvider::CheckSystemTime ---- systemTime = ");
                        stringBuilder.Append(result.timestamp).Append(", now = ").Append(DateTime.Now.ToString());
                        DordatorLog.Log(stringBuilder.ToString());
                    }
                    // The callback runs from inside the queued task whether or not the query
                    // succeeded; on failure it gets whatever timestamp the new qv_system_time
                    // holds.
                    if (OnNeedCheckServer != null)
                    {
                        OnNeedCheckServer(result.timestamp);
                    }
                    return null;
                },
               null,
               "CurrentTimeProvider::CheckSystemTime",
               null
            );

            // Runs right after queueing, usually before the task has set mStatus, so the network
            // listener is normally registered; each call that sees mStatus false registers again.
            RegisterNetworkStatus();
        }

        private void RegisterNetworkStatus()
        {
            // Only needed until a server time is known; once mStatus is true nothing more is
            // registered.
            if (!mStatus)
            {
                VRServiceManager.GetMessageService().RegisterMessageReceiver(
                "SystemInfoService_MessageKeyNetwork",
                OnNetworkChanged
                );
            }
        }

        /// <summary>
        /// Triggered by the network status message; starts a new query only when no server time is
        /// known yet and some network is reachable.
        /// </summary>
        private void OnNetworkChanged(System.Object param)
        {
            if (!mStatus)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    CheckSystemTime();
                }
            }
        }

        /// <summary>
        /// Two modes: with a callback it starts a fresh query and returns -1, handing the time to
        /// the callback later; without one it returns the derived time, or -1 and a new query if no
        /// time is known yet.
        /// </summary>
        public long GetCurrentTime(Action<int> OnNeedCheckServer = null)
        {
            if (OnNeedCheckServer != null)
            {
                CheckSystemTime(OnNeedCheckServer);
                return -1;
            }
            else
            {
                if (mStatus)
                {
                    float tempApp = Time.realtimeSinceStartup;
                    // Adds whole elapsed app seconds to the server time. Continuing the example:
                    // server timestamp 5000, mStartAppTime 103.0, realtimeSinceStartup 110.4 gives
                    // 5000 + (long)7.4 = 5007.
                    long ret = mStartServerTime + (long)(tempApp - mStartAppTime);

                    return ret;
                }
                else
                {
                    // Starts a background query and falls through to return -1; the caller must
                    // ask again once the query has finished.
                    CheckSystemTime();
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns whole seconds from the Unix epoch, taken as local time, to the given time; the
        /// cast drops fractions, so differences are accurate to about a second.
        /// </summary>
        private long ConvertDateTimeToLong(DateTime time)
        {
            // ToLocalTime treats the epoch value, whose Kind is unspecified, as UTC and moves it
            // into the local zone, so subtracting it from DateTime.Now counts seconds since the
            // epoch.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long t = (long)(time - startTime).TotalSeconds;
            return t;
        }
    }
}
