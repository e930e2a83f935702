/*
 * Sets up and drives the camera rig for Google VR (Cardboard) platforms. Loading runs as a
 * coroutine that replaces the UGUI camera with a stereo rig and spreads the native view-manager
 * calls over separate frames. It then builds the camera view and the UI, while head rotation and
 * the extra camera stay off until PostCreate turns them on. UntrackHead and
 * BegeinHeadTrackAndReset toggle head tracking: each recenters the device and records the state in
 * headTracked, which GetHeadTrackEnabled reports. While tracking is off, CreateNewRayEmitter
 * supplies a separate emitter for the laser, and the eye-buffer scale is chosen from remote config
 * and device hardware.
 */
using UnityEngine;
using Gvr.Internal;
using System.Collections;
using ValleTra.ThreeD;
using Belvorix.Gvr.Plugin;

namespace ValleTra
{
    class GoogleVRCameraController : AbstractCameraController
    {
        /// <summary>
        /// Timer that reports itself as repeating with a 3000 ms delay; AdjustCameraRotation uses
        /// it to call Adjust on that period.
        /// </summary>
        public class MyTimer:TimerService.Timer
        {
            public MyTimer(System.Action onTimer):base(onTimer)
            {
            }

            public override bool IsRepeated()
            {
                return true;
            }

            protected override int GetDelayedTimeMs()
            {
                return 3000;
            }
        }
        private UnityEngine.Camera mUpCamera;
        private GvrHead mHead;

        public GoogleVRCameraController()
        {
        }

        protected override void StartLoadResource()
        {
            LoadCameras();
        }

        protected override void LoadCameras()
        {
            StartCoroutine(CoLoadCameras());
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the yield after it lets the old UGUI
        /// camera go before the new camera is added.
        /// </summary>
        IEnumerator CoLoadCameras()
        {
            GameObject go = ScriptManager.GetInstance().UGUICamera;
            if (go != null)
            {
                Destroy(go);
                ScriptManager.GetInstance().UGUICamera = null;
            }
            yield return null;

            mUpCamera = gameObject.AddComponent<UnityEngine.Camera>();
            mUpCamera.nearClipPlane = 0.15f;
            // A culling mask of 0 renders no layers, so this camera shows only its black
            // background. OnFadeComplete or a resume later sets the mask to -1, which means all
            // layers.
            mUpCamera.cullingMask = 0;
            mUpCamera.backgroundColor = UnityEngine.Color.black;
            yield return null;

            gameObject.AddComponent<StereoController>();

            mHead = gameObject.GetComponent<GvrHead>();
            // Rotation tracking stays off during loading; PostCreate turns it back on and enables
            // this camera at the same time.
            mHead.trackRotation = false;

            mUpCamera.enabled = false;
            AdjustEyeBuffer();
            yield return null;

            BelvorixNativeViewManager.Instance.HookSettingButton();
            yield return null;
            BelvorixNativeViewManager.Instance.SetCardboardStyle();
            yield return null;
            BelvorixNativeViewManager.Instance.EnableSettingsButton = true;
            yield return null;
            BelvorixNativeViewManager.Instance.EnableAlignmentMarker = true;
            BelvorixNativeViewManager.Instance.EnableBackButton = false;
            yield return null;

            AddCameraView();
            yield return null;

            LoadCameraUIAndPopup();
            yield return null;
        }

        public override void ResetHeadTracker()
        {
            DordatorLog.Log("Google Camera controller ResetHeadTracker");
            
            BaseVRDevice.GetDevice().Recenter();
        }

        protected override void AddCameraView()
        {
            CameraView = gameObject.AddComponent<GoogleCameraView>();
        }

        protected override void InitializeRightCamera()
        {
            CameraView.RightCamera.GetComponent<UnityEngine.Transform>().parent = gameObject.transform;
        }

        bool changeded = false;
        public void AdjustCameraRotation()
        {
            VRServiceManager.GetTimerService().RegisterTimer(new MyTimer(Adjust));
        }
        /// <summary>
        /// Finds or creates a holder named "tmp", resets it to the local origin and moves the
        /// object named VRCameraUI under it; that object must exist in the scene. Because the
        /// holder is reset first, calls alternate between y = 5 and y = -0.5 instead of adding up:
        /// the first call sets 5, the second -0.5, the third 5 again.
        /// </summary>
        public void Adjust()
        {
            GameObject go = UnityEngine.GameObject.Find("tmp");
            if (go == null)
            {
                go = new GameObject("tmp");
            }
            
            go.transform.localPosition = Vector3.zero;
            GameObject vrcameraui = UnityEngine.GameObject.Find("VRCameraUI");
            vrcameraui.transform.SetParent(go.transform);
            Vector3 postion = go.transform.localPosition;
            if (changeded == false)
            {
                postion.y += 5f;
                changeded = true;
            }
            else
            {
                changeded = false;
                postion.y -= 0.5f;
            }
            go.transform.localPosition = postion;


            DordatorLog.LogError("VRCameraUI's location:"+ postion);
        }
        protected override void PostCreate()
        {
            base.PostCreate();
            mUpCamera.enabled = true;
            mHead.trackRotation = true;
            PlatformManager.Set3DScreenBrightness();
        }

        /// <summary>
        /// InitializeMainCamera wires this to the Opening fade; setting the mask to -1 makes the
        /// camera render every layer.
        /// </summary>
        void OnFadeComplete(bool param)
        {
            mUpCamera.cullingMask = -1;
        }
        /// <summary>
        /// Clears headTracked before recentering, so GetHeadTrackEnabled already reports false. The
        /// coroutine then turns rotation tracking off and resets the rig's rotation and position.
        /// </summary>
        public override void UntrackHead()
        {
            headTracked = false;
            DordatorLog.LogDebugInfo("Do the reset head action");
            ResetHeadTracker();
            StartCoroutine(TrytoStopHeadTrack());
        }

        IEnumerator TrytoStopHeadTrack()
        {
            DordatorLog.LogDebugInfo("GoogleCameraController.TrytoStopHeadTrack");
            mHead.trackRotation = false;

            ResetCameraRotationPosition();
            yield return null;
        }
        //开启陀螺仪追踪
        public override void BegeinHeadTrackAndReset()
        {
            headTracked = true;
            DordatorLog.LogDebugInfo("GoogleCameraController.BegeinHeadTrackAndReset");
            ResetHeadTracker();
            StartCoroutine(TrytoBeginHeadTrack());
        }

        /// <summary>
        /// RayEmit only asks for the separate emitter while tracking is off, so it can go once
        /// rotation tracking is back on.
        /// </summary>
        IEnumerator TrytoBeginHeadTrack()
        {
            DordatorLog.LogDebugInfo("GoogleCameraController.TrytoBeginHeadTrack");
            mHead.trackRotation = true;
            //当webview展开时，如果手柄头控关闭，创建的一个控制激光发射(RayEmitter)的对象这个时候destroy掉。
            UnityEngine.Object.Destroy(mScriptMgr.CameraController.CameraView.NewRayEmitter);
            yield return null;
        }

        public override bool GetHeadTrackEnabled()
        {
            return headTracked;
        }

        public override void ResetCameraRotationPosition()
        {
            base.ResetCameraRotationPosition();
            gameObject.transform.localRotation = UnityEngine.Quaternion.identity;
        }

        //在gvr控制器不能控制头控的情况下在对象下的相机上创建一个NewRayEmitter控制激光
        public override UnityEngine.Transform CreateNewRayEmitter()
        {
            // Reuses the emitter stored on the camera view when there is one. A new one is placed
            // under the object named ViewLock, gets a GvrHead and a 0.01 scale, and copies the
            // main camera's local position and rotation. If ViewLock is not found, the new object
            // is returned unparented and without those settings.
            UnityEngine.GameObject NewHeadParent = CameraView.NewRayEmitter;
            //如果还没有创建，就创建一个NewRayEmitter
            if (NewHeadParent == null)
            {
                NewHeadParent = new UnityEngine.GameObject();
                NewHeadParent.name = "NewRayEmitter";
                UnityEngine.GameObject ViewLock = UnityEngine.GameObject.Find("ViewLock");
                if (ViewLock == null)
                {
                    return NewHeadParent.transform;
                }
                NewHeadParent.transform.SetParent(ViewLock.transform);
                if (NewHeadParent.GetComponent<GvrHead>() == null)
                {
                    NewHeadParent.AddComponent<GvrHead>();
                }
                NewHeadParent.transform.localScale = new UnityEngine.Vector3(0.01f, 0.01f, 0.01f);
                NewHeadParent.transform.localPosition = CameraView.MainCamera.transform.localPosition;
                NewHeadParent.transform.localRotation = CameraView.MainCamera.transform.localRotation;
            }
            return NewHeadParent.transform;
        }

        public override bool LockViewSupport()
        {
            return true;
        }

        protected override void InitializeMainCamera()
        {
            // Subscribing to the Opening fade here is what later lets the up camera draw all
            // layers through OnFadeComplete.
            CameraView.MainCamera.AddComponent<Opening>().OnFadeComplete += OnFadeComplete;
            CameraView.MainCamera.GetComponent<UnityEngine.Transform>().parent = gameObject.transform;
            CameraView.MainCamera.AddComponent<VRStandardAssets.Utils.VRInput>();
            CameraView.MainCamera.AddComponent<GoogleInput>();
            CameraView.MainCamera.AddComponent<VRStandardAssets.Utils.SelectionRadial>();
            CameraView.MainCamera.AddComponent<VRStandardAssets.Utils.Reticle>();
            CameraView.MainCamera.AddComponent<VRStandardAssets.Utils.VREyeRaycaster>();
            CameraView.MainCamera.AddComponent<VRStandardAssets.Utils.ActiveRadial>();
            CameraView.MainCamera.AddComponent<UnityEngine.AudioListener>();
            StartCoroutine(AddGvrAudioListener());
        }

        /// <summary>
        /// Waits one frame after the plain AudioListener is added before adding GvrAudioListener.
        /// </summary>
        IEnumerator AddGvrAudioListener()
        {
            yield return null;
            CameraView.MainCamera.AddComponent<GvrAudioListener>();
        }
        void OnApplicationPause(bool pause)
        {
            // Resuming sets the same all-layers mask as OnFadeComplete, so after a pause the
            // camera no longer depends on the fade having finished.
            if (!pause)
            {
                mUpCamera.cullingMask = -1;
            }
        }
        protected override bool NeedStartDynamic()
        {
            return false;
        }

        //EyebufferScale 优化
        private void AdjustEyeBuffer()
        {
            if (Debug.isDebugBuild)
            {
                GvrViewer.Instance.StereoScreenScale = 2f;
            }
            if (CheckEyeBufferSwitch() && CheckPhonePeformance())
            {
                GvrViewer.Instance.StereoScreenScale = 1.6f;
            }
            else
            {
                GvrViewer.Instance.StereoScreenScale = 1f;
            }
        }

        private bool CheckEyeBufferSwitch()
        {
            // Both conditions are needed: the dynamic config must have loaded with status OK, and
            // its eye_buffer flag must be set.
            if (DynamicConfigService.DynamicConfigStatus.OK == GlobalData.DynamicConfig.status && GlobalData.DynamicConfig.config.eye_buffer)
            {
                DordatorLog.LogKeyInfo("SystemInfo: EyeBuffer Switch On");
                return true;
            }
            return false;
        }

        private bool CheckPhonePeformance()
        {
            if (PlatformManager.CheckIfCardBoardAndroid())
            {
                string gpuName = SystemInfo.graphicsDeviceName;
                int gpuMemory = SystemInfo.graphicsMemorySize;
                int cpuCount = SystemInfo.processorCount;
                int cpuFreq = SystemInfo.processorFrequency;
                DordatorLog.LogKeyInfo("SystemInfo: Get GPU Name" + gpuName);
                DordatorLog.LogKeyInfo("SystemInfo: Get GPU Memory" + gpuMemory);
                DordatorLog.LogKeyInfo("SystemInfo: Get CPU Count" + cpuCount);
                DordatorLog.LogKeyInfo("SystemInfo: Get CPU Freq" + cpuFreq);
                // Every threshold must be met: at least 1024 MB of graphics memory, four CPU cores
                // and 2150 MHz. A phone with 2048 MB, 8 cores and 2000 MHz fails on frequency.
                if (gpuMemory >= 1024 && cpuCount >= 4 && cpuFreq >= 2150)
                {
                    DordatorLog.LogKeyInfo("SystemInfo: Android Phone Peformance OK.");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (PlatformManager.CheckIfCardboardiOS())
            {
                string deviceModel = SystemInfo.deviceModel;
                DordatorLog.LogKeyInfo("SystemInfo: iPhone Model" + deviceModel);
                // Only the model text from index 6 on is tested. It passes when that text starts
                // with "6" or "7".
                if (deviceModel.Length > 6 && (deviceModel.Substring(6).StartsWith("6") || deviceModel.Substring(6).StartsWith("7")))
                {
                    DordatorLog.LogKeyInfo("SystemInfo: iPhone Peformance OK.");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // A platform that is neither Cardboard Android nor Cardboard iOS fails the check.
            return false;
        }
    }
}
