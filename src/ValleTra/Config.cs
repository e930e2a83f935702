/*
 * Collects the app's shared constants and static settings: asset bundle, prefab and atlas names,
 * PlayerPrefs and message keys, and starting positions for scene objects. A few static fields,
 * such as VersionStr, DownABResRootPath and PluginConfig.PluginResPath, are built from
 * VRServiceManager services. The Config fields are computed when the class is initialized, and
 * PluginResPath when the PluginConfig instance is first created, so those services must be ready
 * by then. DownABResRootPath reads VersionStr, and this works because static field initializers
 * run in textual order. PluginConfig is a lazily created singleton, while the remaining classes
 * only hold values that other code reads.
 */
using System.IO;
using System.Collections.Generic;

namespace ValleTra {
    public class Config{
        /// <summary>
        /// Each member is a single-bit value, so members can be combined with | and tested with
        /// &amp;. For example, Default | UI gives 1 + 32 = 33, and Left | Right gives 256 + 512 =
        /// 768.
        /// </summary>
        public enum GameObjectLayers : int
        {
            Default = 1,
            TransparentFX = 2,
            IgnoreRaycast = 4,
            Water = 16,
            UI = 32,
            Left = 1 << 8,
            Right = 1 << 9,
        }

        /// <summary>
        /// As a const, this value is copied into every reading site at compile time. Changing it
        /// means recompiling the code that uses it, and reading it never triggers Config's static
        /// initialization.
        /// </summary>
        public const bool IsReleasePackage = true;
        public const uint MaxChnCount = 20;
        public const string AppName = "ValleTra";
        /// <summary>
        /// Appending this extension to a bundle name gives the file name shown in the trailing
        /// comments, for example TwodControl + ExtName = "twodcontrol.unity3d".
        /// </summary>
        public const string ExtName = ".unity3d";
        public const string HDPostfix = "_hd";
        /// <summary>
        /// Appending this to a base bundle name gives the texture variant name, for example
        /// "homeboxsphere" + NormalPostfix = "homeboxsphere_tex", which is
        /// HomeBoxConfig.TexAssetBundlebName.
        /// </summary>
        public const string NormalPostfix = "_tex";
        public const string AssetDir = "StreamingAssets";
        /// <summary>
        /// Both common bundle names also appear in PluginConfig.PluginResourceList in the form
        /// name/name.unity3d, for example "threedpartcommon/threedpartcommon.unity3d".
        /// </summary>
        public const string CommonAssetBundleName = "threedpartcommon";
        public const string TwoDCommonAssetBundleName = "twodpartcommon";

        //bundle name
        public const string TwoblueToothController = "twoBlueToothController"; // twoBlueToothController.unity3d
        public const string TwodControl = "twodcontrol"; //twodcontrol.unity3d
        public const string TwoDeviceadapt = "twodeviceadapt";// twodeviceadapt.unity3d
        public const string TwodSearch = "twodSearch"; //twodsearch.unity3d
        public const string TwoFramebar = "twoframebar"; // twoframebar.unity3d
        public const string TwoGuide = "twoguide"; // twoguide.unity3d
        public const string TwoGuideLandscape = "twoguidelandscape";// twoguidelandscape.unity3d
        public const string TwoHardwarecheck = "twohardwarecheck"; // twohardwarecheck.unity3d
        public const string TwoLogin = "twologin";// twologin.unity3d
        public const string TwoPolymerization = "twopolymerization"; // twopolymerization.unity3d
        public const string TwoHomePage = "twodhomepage";
        public const string TwoGameRecommend = "twogamerecommend";
        public const string TwoAtmosphere = "twoatmosphere";
        public const string TwoBuyVIPOnIOS = "twodbuyviponios";
        public const string ThreeDsearch = "threedsearch"; //threedsearch
        /// <summary>
        /// The value "nativepanel" matches the "nativepanel/nativepanel.unity3d" entry in
        /// PluginConfig.PluginResourceList. It does not start with a "two" prefix.
        /// </summary>
        public const string TwoNativePanel = "nativepanel"; // twonativepanel.unity3d
        /// <summary>
        /// The value is 100,000,000 bytes in decimal units, about 95.4 MiB. It fits in an int,
        /// whose maximum is about 2.147 billion.
        /// </summary>
        public const int MinSpaceForDown = 100 * 1000 * 1000; //download use, about 100M
        /// <summary>
        /// A ScrollRect's inertial velocity is multiplied by this rate each second, so after one
        /// second it drops to 35% of its starting speed, and after two seconds to about 12%.
        /// </summary>
        public const float ScrollRectDeCelerationRate = 0.35f;  //inertia param of the ScrollRect in forward, both vertical and horizontal

        /// <summary>
        /// This runs when Config is initialized, which happens no later than the first access to a
        /// non-const static field. If the service call throws, every later use of Config's static
        /// fields fails with a TypeInitializationException.
        /// </summary>
        static public string VersionStr = VRServiceManager.GetSystemInfoService().AppVersionNameWithoutPrefixSuffix;
        /// <summary>
        /// For a storage path S and version V, the result is S/V/res/ using the platform separator.
        /// The trailing separator lets callers append a file name directly.
        /// </summary>
        static public string DownABResRootPath = VRServiceManager.GetSystemInfoService().GetLocalStoragePathByModuleType(SystemInfoService.LocalStorageType.Resources) + Path.DirectorySeparatorChar + VersionStr + Path.DirectorySeparatorChar + "res" + Path.DirectorySeparatorChar ;

        /// <summary>
        /// This is a mutable static rather than a const, so code can change it at runtime and every
        /// reader sees the new value.
        /// </summary>
        static public bool LowQualityTextureFormat = true; // whether to use unity default texture quality, if not use, default will be high quality.

        /// <summary>
        /// The array holds six atlas names. The last one, "localvideotab", is the same string as
        /// LocalVideoTabConfig.AssetBundlebName.
        /// </summary>
        public static string[] AtlasNames = new string[]
        {
            "mpChannel_tab", //depRepo, (main page tab logo)
            "detaileAnthology",// in detail page and anthology, (such as doubanicon, episode list)
            "mpTitle", //in detail page and anthology, (top bar and bottom highlight)
            "videoplayer", //dep video page (play/pause btn & scrollbar)
            "posterLoading", //posterLoading default image
            "localvideotab" //local video tab
        };
    } 
    
    /// <summary>
    /// A sender and a receiver of these messages must use the same string, so both sides should
    /// reference these constants rather than literal copies.
    /// </summary>
    public class MessageKey
    {
        public const string MessageShouldPause = "device_adapt_video_pause";
        public const string MessageShouldResume = "device_adapt_video_resume";
    }

    /// <summary>
    /// Stored values are looked up by the exact key string. Changing any string here leaves data
    /// saved under the old key unread, even if the member name stays the same.
    /// </summary>
    public class PlayerPrefsKey
    {
        public const string IsDeCompressedAB = "IsDeCompressedAssetBundle";
        public const string IsStartAtmosphere = "IsStartAtmosphere";
        public const string IsOpenedLoginPanel = "IsOpenedLoginPanel";

        public const string DeviceAdaptPrefStr = "device_adapt";
        public const string DeviceProfileIdPrefStr = "device_profile_id";
        public const string DeviceProfileNamePrefStr = "device_profile_name";
        public const string DeviceProfilePrefFloatOuter = "pref_fov_outer";
        public const string DeviceProfilePrefFloatUpper = "pref_fov_upper";
        public const string DeviceProfilePrefFloatInner = "pref_fov_inner";
        public const string DeviceProfilePrefFloatLower = "pref_fov_lower";
        public const string DeviceProfilePrefFloatSeparation = "pref_separation";
        public const string DeviceProfilePrefFloatOffset = "pref_offset";
        public const string DeviceProfilePrefFloatScreenDistance = "pref_screen_distance";
        public const string DeviceProfilePrefIntAlignment = "pref_alignment";
        public const string DeviceProfilePrefFloatCoef1 = "pref_coef1";
        public const string DeviceProfilePrefFloatCoef2 = "pref_coef2";
        public const string DeviceProfilePrefSupportPress = "pref_support_press";
        public const string DeviceProfilePrefStrUsedDeviceID = "pref_used_device";
        public const string IsDefaultJoyStickWritten = "pref_DefaultJoyStick_Written";
        public const string LastDeviceSelectBlueToothName = "pref_last_Bluetooth";
        public const string HeadControllSetting = "pref_head_controll";
        public const string JoyStickControllSetting = "pref_joystick_controll";

        public const string BackDoorServerPrefStr = "pref_backdoor_server";
        public const string BackDoorLogLevelPrefStr = "pref_backdoor_log_level";
        public const string BackDoorPingbackPrefStr = "pref_backdoor_pingback";
        public const string BackDoorPlyPlayPrefStr = "pref_backdoor_ply_play";

        public const string LastVersionStr = "pref_last_version";

        public const string IKnowButtonIndexShowed = "i_know_button_index_show";
        public const string IKnowButtonPlayShowed = "i_know_button_play_show";

        public const string VideoLivePreviewPrefix = "pref_video_live_preview_prefix";

        public const string HealthTipShown = "HealthTipShown";
        public const string CompleteLanlarioGuide = "CompleteLanlarioGuide";

        public const string IsPlayOneMinuteInLanlario = "IsPlayOneMinuteInLanlario";

        public const string IsAttentionAnchor = "AttentionAnchor";

        /// <summary>
        /// The member name and the stored key string differ. Any lookup or migration of saved data
        /// must use "primary_page_retrieve_data_time".
        /// </summary>
        public const string CacheValideTime = "primary_page_retrieve_data_time";

        public const string BarrageGuideCompleted = "BarrageGuideCompleted";
    }

    public class PluginConfig
    {
        /// <summary>
        /// This stays null until the first GetInstance call creates the instance.
        /// </summary>
        private static PluginConfig inst = null;
        /// <summary>
        /// This instance field is evaluated when the singleton is constructed, so on the first
        /// GetInstance call. It yields "{pluginPath}/assetbundle{version}/res/", with the version
        /// appended directly after "assetbundle" and '/' used as the separator.
        /// </summary>
        public string PluginResPath = string.Format("{0}/assetbundle{1}/res/", VRServiceManager.GetPluginService().GetAbsolutePath() ,VRServiceManager.GetSystemInfoService().GetAppVersionNameForTVApi());
        public const bool mDisableHomeScene = true;
        private PluginConfig()
        {
        }
        /// <summary>
        /// The first call constructs the instance and every later call returns that same object.
        /// </summary>
        public static PluginConfig GetInstance()
        {
            if (inst == null)
            {
                inst = new PluginConfig();
            }
            return inst;
        }
		/// <summary>
		/// This static list is filled when the PluginConfig type is initialized, independently of
		/// GetInstance. Each of its 21 entries follows the pattern folder/folder.unity3d.
		/// </summary>
		public static List<string> PluginResourceList = new List<string> 
        {
		    "twodeviceadapt/twodeviceadapt.unity3d"
            ,"twopolymerizationplugin/twopolymerizationplugin.unity3d"
            ,"twofeedback/twofeedback.unity3d"
            ,"twodpartcommon/twodpartcommon.unity3d"
            ,"atlasinfo/atlasinfo.unity3d"
            ,"camera/camera.unity3d"
            ,"common/common.unity3d"
            ,"panorama/panorama.unity3d"
            ,"reset/reset.unity3d"
            ,"sound/sound.unity3d"
            ,"nativepanel/nativepanel.unity3d"
            ,"threedpartcommon/threedpartcommon.unity3d"
            ,"videopage/videopage.unity3d"
            ,"util/util.unity3d"
            ,"2.0_video_play/2.0_video_play.unity3d"
            ,"homeboxsphere_tex/homeboxsphere_tex.unity3d"
            ,"homeboxsphere/homeboxsphere.unity3d"
            ,"2.0_play_likelist/2.0_play_likelist.unity3d"
            ,"2.0_detail_page/2.0_detail_page.unity3d"
            ,"2.0_download_panel/2.0_download_panel.unity3d"
            ,"localVideo/localVideo.unity3d"
        }; 
    }

    public class MainPageConfig
    {
        /// <summary>
        /// This holds the same container name, "UI", as HistoryConfig.mHistoryContainerName.
        /// </summary>
        public static string mParenetContainerName = "UI";
        public static UnityEngine.Vector3 mCommonPosition = new UnityEngine.Vector3(1.86668f, 0.1684457f, 2.775262f);
    }

    public class ListPageConfig
    {
        /// <summary>
        /// This is the same bundle name as HistoryConfig.mListPageAssetBundlebName, so the list
        /// page and the history sub-page are taken from one bundle.
        /// </summary>
        public static string mAssetBundlebName = "listpage";
        /// <summary>
        /// These Chinese strings are user-facing text, such as prompts to log in or notices that
        /// the list is empty, and are stored here instead of in a resource file.
        /// </summary>
        public static string mLoginToFellow = "登录后查看您关注的主播";
        public static string mGotoLogin = "登录";
        public static string mNoFellow = "您还没有关注过主播，快去看看吧~";
        public static string mNoAnchor = "主播们都休息了，再去别的分类看看吧 ~";

    }
    public class SubListPageConfig
    {
        public static int mMaxTextLength = 10;
        public static float mSlideAlphaRange = 1.0f;
        public static float mSlideScaleRange = 0f;
        /// <summary>
        /// The 3D and 2D slide positions mirror each other along z, at +0.5 and -0.5.
        /// </summary>
        public static UnityEngine.Vector3 mSlidePos = new UnityEngine.Vector3(0, 0, 0.5f);
        public static UnityEngine.Vector3 mSlidePos2D = new UnityEngine.Vector3(0, 0, -0.5f); 
    }

    public class DownLoadPageConfig
    {
        public static string AssetBundlebName = "download";
        public static string PrefabName = "downloadPage";
        public static string AtlasName = "downloadpage";
        public static string PosterPlaceHolderImg = "downloadingPlaceHolder";

       public static UnityEngine.Vector3 InitialPosition = new UnityEngine.Vector3(0f, 0.173f, 3.32f);
    }

    public class LanlaRioConfig
    {
        public static string AssetBundlebName = "liveshowwidget";
        public static string ConsolePrefabName = "controlConsole";
        public static string GiftPrefabName = "giftBag";
        public static string MiddleButtonPrefabName = "middleButton";
        public static string DetailPrefabName = "LiveDetails";
        public static string InteractiveScreenPrefabName = "LanlarioInteractiveScreen";
        public static string GuidePrefabName = "Guide";
        public static string YKVoiceGuidePrefabName = "YKVoiceGuide";
        public static string ComeScreenPrefabName = "LanlarioComeScreen";
        public static string SpriteConfigTable = "GiftBagSpriteTable";
    }

    public class LocalVideoTabConfig
    {
        public static string AssetBundlebName = "localvideotab";
        public static string PrefabName = "localVideoTab";
        public static string AtlasName = string.Empty;
        public static UnityEngine.Vector3 InitialPosition = new UnityEngine.Vector3(0, 0, 0);
    }

    public class FaceBarrageConfig
    {
        public static string AssetBundlebName = "facebarrage";
        public static string PrefabName = "facebarrageBar";
        public static string YKPrefabName = "ykfacebarrageBar";
    }

    public class InteractiveConfig
    {
        public static string AssetBundlebName = "interactivevideowidget";
        public static string ConsolePrefabName = "InteractiveQuit";
    }

    public class VideoPageConfig
    {
        public static string mAssetBundlebName = "videopage";
        /// <summary>
        /// The array lists eleven prefab names. PanoramaConfig.mPrefabName is this same list
        /// without "videoPlane", which leaves ten.
        /// </summary>
        public static string[] mPrefabName = new string[] { "videoPlane", "tipsLayer", "progressPanel", "episodePanel", "streamPanel", "volumePanel", "brightnessPanel", "threeDSettingPanel", "panoramaSettingPanel", "playerUI", "uiLayer" };
        public static UnityEngine.Vector3 mInitialPosition = new UnityEngine.Vector3(0f, 0f, 0f);
    }
    public class PanoramaConfig
    {
        public static string AssetBundlebName = "panorama";
        public static string PrefabName = "panoramaPlane";
        public static string[] mPrefabName = new string[] { "tipsLayer", "progressPanel", "episodePanel", "streamPanel", "volumePanel", "brightnessPanel", "threeDSettingPanel", "panoramaSettingPanel", "playerUI", "uiLayer" };
        /// <summary>
        /// This array has zero elements, so any loop over it does nothing.
        /// </summary>
        public static string[] mPanoramaPrefabName = new string[] { };
    }

    public class VideoPlayWidgetConfig
    {
        /// <summary>
        /// This shares the "videopage" bundle with VideoPageConfig, and its plane and UI names are
        /// a subset of VideoPageConfig.mPrefabName.
        /// </summary>
        public static string AssetBundlebName = "videopage";
        public static string[] PlanePrefabName = new string[] { "videoPlane" };
        /// <summary>
        /// The same three UI prefab names are used by the panorama and Lanlario play widget
        /// configs.
        /// </summary>
        public static string[] UIPrefabName = new string[] { "tipsLayer", "playerUI", "uiLayer" };
    }

    public class PanoramaPlayWidgetConfig
    {
        public static string AssetBundlebName = "panorama";
        /// <summary>
        /// Unlike the video widget, the panorama plane group loads two prefabs.
        /// </summary>
        public static string[] PlanePrefabName = new string[] { "panoramaPlane", "playerConsole" };
        public static string[] UIPrefabName = new string[] { "tipsLayer", "playerUI", "uiLayer" };
    }

    public class LanlarioPlayWidgetConfig
    {
        public static string AssetBundlebName = "qixiupage";
        public static string[] PlanePrefabName = new string[] { "beautyLiveVideoPlane" };
        public static string[] UIPrefabName = new string[] { "tipsLayer", "playerUI", "uiLayer" };
    }
    
    public class InteractiveVideoConfig
    {
        public static string AssetBundlebName = "interactivevideo";
        /// <summary>
        /// The prefab "btnReturnPanel" and the button name "btnReturn" in ReturnButtonName are
        /// different strings.
        /// </summary>
        public static string[] UIPrefabName = new string[] { "Interactive", "btnReturnPanel" };
        public static string ReturnButtonName = "btnReturn";
    }
    
    
    public class HistoryConfig
    {
        public static string mListPageAssetBundlebName = "listpage";
        public static string mHistorySubPagePrefabName = "listPageVertical";
        public static string mHistoryCtrlPrefabName = "homePageCtrlPrefab";

        public static string mHistoryContainerName = "UI";
        public static string mHistorySubPageName = "HistoryRecordSubPage";
        public static string mHistorySubPageControlButtonName = "HistoryPageControl";

        /// <summary>
        /// The history page starts one unit behind the origin on z.
        /// </summary>
        public static UnityEngine.Vector3 mInitialPosition = new UnityEngine.Vector3(0f, 0f, -1f);
        public static UnityEngine.Quaternion mInitailRotation = new UnityEngine.Quaternion(0, 180.0f, 0, 0);
    }

    public class TopMainNavBarConfig
    {
        public static string AssetBundlebName = "topmainnavbar";
        public static string AssetName = "topmainnavbar";
    }

    public class BottomNavBarConfig
    {
        public static string AssetBundlebName = "bottomnavbar";
        public static string AssetName = "BottomNavBar";
    }

    public class AbnormalTipConfig
    {
        public static string AssetBundlebName = "abnormaltip";
        public static string AssetName = "abnormalTip";
    }

    public class ResetConfig
    {
        public static string AssetBundlebName = "reset";
        public static string PrefabName = "resetPrefab";
        public static string ColliderName = "resetCollider";

        public static UnityEngine.Vector3 InitialPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        /// <summary>
        /// ButtonScale equals ButtonOriginalSize plus BtnScaleRatio on each axis: 1 + 0.2 = 1.2.
        /// </summary>
        public static UnityEngine.Vector3 ButtonScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.2f);
        public static UnityEngine.Vector3 ButtonOriginalSize = new UnityEngine.Vector3(1, 1, 1);
        public static float BtnScaleRatio = 0.2f;
    }

    public class CameraConfig
    {
        public static string AssetBundlebName = "camera";
    }

    public class HomeBoxConfig
    {
        public static string AssetBundlebName = "homeboxsphere";
        public static string strHomeSphereFolder = "homeboxsphere";
        public static string strHomeSphereTexName = "homeboxspheretex";

        /// <summary>
        /// This is the texture variant of AssetBundlebName built with Config.NormalPostfix, and it
        /// appears as "homeboxsphere_tex/homeboxsphere_tex.unity3d" in
        /// PluginConfig.PluginResourceList.
        /// </summary>
        public static string TexAssetBundlebName = "homeboxsphere_tex";
        public static string strSphereTexture4KName = "homeboxspheretex4096";

        public static string strShaderParName = "_lerpParameter";
    }
}
