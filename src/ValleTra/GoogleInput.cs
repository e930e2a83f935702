/*
 * Cardboard-style input that supports both gaze-reticle and controller input and switches between
 * them when a controller-connection message arrives. Start turns reticle interaction on and
 * registers for that message. Unregistering first keeps a single registration if Start runs again.
 */
using Gvr.Internal;
using UnityEngine;
using VRStandardAssets.Utils;


namespace ValleTra
{
    class GoogleInput : AbstractPlatformVRInput
    {
        public GoogleInput()
            : base()
        {
        }

        protected override VRInputType[] SupportedVRInputs
        {
            get
            {
                mSupportedVRInputs = new VRInputType[]
				{
                    VRInputType.ReticleIntact,
					VRInputType.Controller
				};
                return mSupportedVRInputs;
            }
        }
        /// <summary>
        /// Overrides the base Update with no per-frame work, and the base version is not called.
        /// </summary>
        protected override void Update()
        {

        }

        protected override void Start()
        {
            base.EnableReticleInteract = true;

            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnCBControllerEnabled, OnCBControllerStatusChanged);
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnCBControllerEnabled, OnCBControllerStatusChanged);
        }

        private void OnCBControllerStatusChanged(object param)
        {
            DordatorLog.LogKeyInfo("=========OnCBControllerStatusChanged ============== ");
            // The message payload must be a bool, or this cast throws. true selects controller
            // input and turns reticle interaction off; false goes back to the reticle. Each case
            // shows a toast announcing the new connection state.
            bool status = (bool)param;
            if (status)
            {
                EnableReticleInteract = false;
                SwitchVRInputType(VRInputType.Controller);
                ThreeD.PageCtrlManager.GetInstance().CurrentPageBaseCtrl.Toast.Show("手柄已连接");
            }
            else
            {
                EnableReticleInteract = true;
                SwitchVRInputType(VRInputType.ReticleIntact);
                ThreeD.PageCtrlManager.GetInstance().CurrentPageBaseCtrl.Toast.Show("手柄连接已断开");
            }
        }
    }
}
