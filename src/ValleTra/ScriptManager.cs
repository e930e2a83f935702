using UnityEngine;
using ValleTra.UI.Manager;
using ValleTra.TwoD;
using VRStandardAssets.Utils;

namespace ValleTra
{
    /// <summary>
    /// Registry of the managers and scene singletons, filled by Entry and by the objects that
    /// register themselves when they wake up.
    /// </summary>
    public class ScriptManager
    {
        private static ScriptManager mInstance;

        /// <summary>
        /// Made on first call and held in a static, so the registry outlives scene loads.
        /// </summary>
        public static ScriptManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ScriptManager();
            }
            return mInstance;
        }

        public Entry EntryController { get; set; }
        public ResourceManager ResMgr { get; set; }
        public UIModelManager UiModelMgr { get; set; }
        public UIPageManager UiPageMgr { get; set; }
        public SceneManager SceneMgr { get; set; }
        public NativeMessageManager NativeMessageMgr { get; set; }
        public UIManager UiMgr { get; set; }
        public Opening OpeningController { get; set; }

        private AbstractCameraController mCameraController;
        private SelectionRadial mCameraSelectionRadial;

        /// <summary>
        /// Made on first use for the platform PlatformManager names; the controller registers
        /// itself when it wakes.
        /// </summary>
        public AbstractCameraController CameraController
        {
            get
            {
                // On other platforms this only returns what was registered, possibly null.
                if (mCameraController == null && PlatformManager.GetVRPlatformProperty().PlatformName == PlatformName.PlatformGoogleVR)
                {
                    // The Google VR rig names its eye cameras after this object: "camera Left" and
                    // "camera Right".
                    new GameObject("camera").AddComponent<GoogleVRCameraController>();
                }
                return mCameraController;
            }
            set { mCameraController = value; }
        }
        public ActiveRadial CameraActiveRadial { get; set; }
        /// <summary>
        /// The selection radial does not register itself, so it is looked up once it exists.
        /// </summary>
        public SelectionRadial CameraSelectionRadial
        {
            get
            {
                if (mCameraSelectionRadial == null)
                {
                    // While no radial exists, every access scans the scene again and returns null.
                    mCameraSelectionRadial = Object.FindObjectOfType<SelectionRadial>();
                }
                return mCameraSelectionRadial;
            }
            set { mCameraSelectionRadial = value; }
        }
        public Reticle CameraReticle { get; set; }
        public VREyeRaycaster MainCameraVrEyeRaycaster { get; set; }
        public VRInput MainCameraVrInput { get; set; }
        public AbstractPlatformVRInput AbstractPlatformVRInput { get; set; }
        public GameObject UGUICamera { get; set; }

        /// <summary>
        /// Made together with the registry, so it is never null.
        /// </summary>
        private PluginVideoPlayMsgHandler mPluginVideoPlayMsgHandler = new PluginVideoPlayMsgHandler();
        public PluginVideoPlayMsgHandler PluginVideoPlayMsgHandler { get { return mPluginVideoPlayMsgHandler; } }

        private PosterImageManager mImageMgr;
        public PosterImageManager ImageMgr
        {
            get
            {
                if (mImageMgr == null)
                {
                    GameObject go = new GameObject("PosterImageManager");
                    // Keeps the manager, its caches and its running downloads alive across scene
                    // loads.
                    Object.DontDestroyOnLoad(go);
                    mImageMgr = go.AddComponent<PosterImageManager>();
                }
                return mImageMgr;
            }
        }
        private TextureCacheManager mTextureCacheMgr;
        /// <summary>
        /// These plain objects are made on first access and never reset.
        /// </summary>
        public TextureCacheManager TextureCacheMgr { get { return mTextureCacheMgr ?? (mTextureCacheMgr = new TextureCacheManager()); } }
        private CommonResource mCommonRsc;
        public CommonResource CommonRsc { get { return mCommonRsc ?? (mCommonRsc = new CommonResource()); } }
        private TimerManager mTimerMgr;
        public TimerManager TimerMgr { get { return mTimerMgr ?? (mTimerMgr = new TimerManager()); } }
        private LuaInterface.LuaScriptMgr mLuaScriptMgr;
        public LuaInterface.LuaScriptMgr LuaScriptMgr { get { return mLuaScriptMgr ?? (mLuaScriptMgr = new LuaInterface.LuaScriptMgr()); } }
        /// <summary>
        /// A panorama page is a SubVideoPage too, so it is left out here; at most one of these two
        /// is non-null.
        /// </summary>
        public SubVideoPage SubVideoPage { get { return ThreeD.Widgets.VideoPlayWidgetCtrl.CurrentPage is SubPanoramaPage ? null : ThreeD.Widgets.VideoPlayWidgetCtrl.CurrentPage; } }
        public SubPanoramaPage SubPanoramaPage { get { return ThreeD.Widgets.VideoPlayWidgetCtrl.CurrentPage as SubPanoramaPage; } }
        public MovieHallManager MovieHallMgr { get; set; }
        private GameObject mUIWidgetLayer;
        public GameObject UIWidgetLayer
        {
            get
            {
                if (mUIWidgetLayer == null)
                {
                    mUIWidgetLayer = new GameObject("UIWidgetLayer");
                    // Kept across scene loads, like the image manager.
                    Object.DontDestroyOnLoad(mUIWidgetLayer);
                }
                return mUIWidgetLayer;
            }
        }
    }
}
