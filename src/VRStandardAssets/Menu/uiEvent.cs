/*
 * Turns the VR input's cancel events into backward navigation, subscribing only while the
 * component is enabled. When PlatformManager.CheckIfCBAndroidCellPhone is true, a cancel in the 3D
 * scene logs a statistics click for the health-tip or video page, and then the scene manager
 * returns to the previous scene. Otherwise the joystick path runs, which asks ViewManager to go
 * back only in the 3D scene.
 */
using UnityEngine;
using ValleTra;

namespace VRStandardAssets.Menu
{
    public class UiEvent : MonoBehaviour
    {
        private VRStandardAssets.Utils.VRInput mVrInput;
        void Awake()
        {
            // Unity runs Awake before the first OnEnable, so the subscription in OnEnable has an
            // input to attach to.
            mVrInput = ScriptManager.GetInstance().MainCameraVrInput;
        }

        void OnEnable()
        {
            mVrInput.OnCancel += HandleCancel;
            mVrInput.OnJoystickCancel += HandleJoystickCancel;
        }

        /// <summary>
        /// Unsubscribing mirrors OnEnable, so a disabled object receives no cancels and re-enabling
        /// does not add the handlers twice.
        /// </summary>
        void OnDisable()
        {
            mVrInput.OnCancel -= HandleCancel;
            mVrInput.OnJoystickCancel -= HandleJoystickCancel;
        }

        private void HandleCancel()
        {
            if (PlatformManager.CheckIfCBAndroidCellPhone())
            {
                var sceneMgr = ScriptManager.GetInstance().SceneMgr;
                if (sceneMgr != null && sceneMgr.CurrentSceneType == SceneType.ThreeDScene)
                {
                    if (ValleTra.ThreeD.PageCtrlManager.GetInstance().CurrentPage == ValleTra.ThreeD.PageType.HealTip)
                    {
                        VRServiceManager.GetStatisticService().OnRseatClick("vr_health", "vr_auxiarea", "vr_back", string.Empty, string.Empty, string.Empty);
                    }
                    else if (ValleTra.ThreeD.PageCtrlManager.GetInstance().CurrentPage == ValleTra.ThreeD.PageType.VideoPage)
                    {
                        VRServiceManager.GetStatisticService().OnRseatClick("vr_videoplay", "vr_auxiarea", "vr_quit", string.Empty, string.Empty, string.Empty);
                    }
                }
                sceneMgr.SwitchToPreviousScene();
            }
            else
            {
                HandleJoystickCancel();
            }
        }

        private void HandleJoystickCancel()
        {
            var sceneMgr = ScriptManager.GetInstance().SceneMgr;
            if (sceneMgr.CurrentSceneType == SceneType.ThreeDScene)
            {
                ValleTra.ThreeD.ViewManager.GetInstance().AutoBack();
            }
        }
    }
}
