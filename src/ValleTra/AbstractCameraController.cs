using UnityEngine;
using UnityEngine.UI;

namespace ValleTra
{
    /// <summary>
    /// Platform-neutral VR camera life cycle. At Start the platform loads its cameras and adds its
    /// view; LoadCameraUIAndPopup then loads the camera UI under the main camera, fills the view,
    /// and lets the platform set up both cameras before PostCreate.
    /// </summary>
    public abstract class AbstractCameraController : BaseController
    {
        private const string CameraUIName = "VRCameraUI";

        private BaseVPlatformProperty mPlatformProperty;
        private GameObject mCameraUI;
        private bool mCreated;
        protected bool headTracked;

        public AbstractCameraView CameraView { get; set; }

        public string PlatformName
        {
            get { return mPlatformProperty.PlatformName; }
        }

        public PlatformType PlatformType
        {
            get { return mPlatformProperty.PlatformType; }
        }

        void Awake()
        {
            mPlatformProperty = PlatformManager.GetVRPlatformProperty();
            mScriptMgr.CameraController = this;
        }

        void Start()
        {
            // A platform that needs a later start calls StartLoadResource itself.
            if (!NeedStartDynamic())
            {
                StartLoadResource();
            }
        }

        protected abstract void StartLoadResource();
        protected abstract void LoadCameras();
        protected abstract void AddCameraView();
        protected abstract void InitializeMainCamera();
        protected abstract void InitializeRightCamera();
        protected abstract bool NeedStartDynamic();
        public abstract void UntrackHead();
        public abstract void BegeinHeadTrackAndReset();
        public abstract bool LockViewSupport();
        public abstract void ResetHeadTracker();
        public abstract bool GetHeadTrackEnabled();
        public abstract Transform CreateNewRayEmitter();

        /// <summary>
        /// The rig is complete: the head is tracked, and cancel input is read from now on and
        /// handled by the back-key handler added here, with the controller laser and the Bluetooth
        /// controller input where the platform supports one, and the view-reset control where it
        /// is enabled.
        /// </summary>
        protected virtual void PostCreate()
        {
            headTracked = true;
            mCreated = true;
            gameObject.AddComponent<VRStandardAssets.Menu.UiEvent>();
            gameObject.AddComponent<ControllerLaser>();
            if (mPlatformProperty.ContainFeatureChange(BaseVPlatformProperty.MinorFeatureChange.SupportNormalBTController))
            {
                // JoystickControllerInput finds the helper on the scene manager's object.
                mScriptMgr.SceneMgr.gameObject.AddComponent<BluetoothHelper>();
                CameraView.MainCamera.AddComponent<JoystickControllerInput>();
            }
            if (ResetView.IsResetViewEnabled() && !mPlatformProperty.ContainFeatureChange(BaseVPlatformProperty.MinorFeatureChange.ForbitResetButton))
            {
                // ResetView puts itself under the scene's "UI" object once its prefab is loaded.
                if (GameObject.Find("UI") == null)
                {
                    new GameObject("UI");
                }
                new GameObject("ResetView").AddComponent<ResetView>();
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnLoadResetView, null);
            }
            DordatorLog.LogKeyInfo("Camera rig created for " + PlatformName);
        }

        public virtual void ResetCameraRotationPosition()
        {
            CameraView.MainCamera.transform.localRotation = Quaternion.identity;
            CameraView.MainCamera.transform.localPosition = Vector3.zero;
        }

        public bool CheckInputCancel()
        {
            return mCreated;
        }

        public Quaternion GetCameraRotation()
        {
            return CameraView.MainCamera.transform.rotation;
        }

        public Vector3 GetCameraPosition()
        {
            return CameraView.MainCamera.transform.position;
        }

        public GameObject GetBarrageGuide()
        {
            Transform guide = mCameraUI != null ? mCameraUI.transform.Find("barrageGuide") : null;
            return guide != null ? guide.gameObject : null;
        }

        protected void LoadCameraUIAndPopup()
        {
            mResMgr.LoadPrefab(CameraConfig.AssetBundlebName, CameraUIName, objs =>
            {
                if (objs.Length == 0 || !(objs[0] is GameObject))
                {
                    DordatorLog.LogError("Camera UI not loaded from " + CameraConfig.AssetBundlebName);
                    return;
                }
                mCameraUI = Instantiate((GameObject)objs[0], CameraView.MainCamera.transform, false);
                mCameraUI.name = CameraUIName;
                // Opening looks up the loading icon under the main camera by path.
                if (mCameraUI.transform.Find("loading") == null)
                {
                    DordatorLog.LogError("Camera UI has no loading icon");
                }
                Transform reticle = mCameraUI.transform.Find("GUIReticle");
                CameraView.GuiReticle = reticle.gameObject;
                CameraView.UiCenterPoint = reticle.Find("CenterPoint").gameObject;
                CameraView.UIActiveReticle = reticle.Find("ActiveReticle").gameObject;
                CameraView.UiSelectionBar = reticle.Find("ActiveReticle/SelectionBar").gameObject;
                CameraView.UiActtiveBar = reticle.Find("ActiveBar").gameObject;
                CameraView.GuideReticle = reticle.Find("GuideReticle").gameObject;
                CameraView.GuideReticleText = reticle.Find("GuideReticleText").GetComponent<Text>();

                InitializeMainCamera();
                InitializeRightCamera();
                PostCreate();
            });
        }
    }
}
