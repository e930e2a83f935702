using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The platform's input source on the main camera: gaze through the reticle, or a controller.
    /// It starts on the first supported input and tells listeners when the input type changes.
    /// </summary>
    public abstract class AbstractPlatformVRInput : MonoBehaviour
    {
        protected VRInputType[] mSupportedVRInputs;
        private VRInputType mCurrentVRInputType = VRInputType.None;

        protected abstract VRInputType[] SupportedVRInputs { get; }

        /// <summary>
        /// While false, gazing grows the selection ring but never fills it.
        /// </summary>
        public bool EnableReticleInteract { get; set; } = true;

        void Awake()
        {
            ScriptManager.GetInstance().AbstractPlatformVRInput = this;
            mCurrentVRInputType = SupportedVRInputs[0];
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Types the platform does not support, and the current type, are ignored.
        /// </summary>
        public void SwitchVRInputType(VRInputType inputType)
        {
            if (inputType == mCurrentVRInputType || Array.IndexOf(SupportedVRInputs, inputType) < 0)
            {
                return;
            }
            mCurrentVRInputType = inputType;
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnVRInputTypeChanged, inputType);
        }

        public bool GetControllerConnected()
        {
            return mCurrentVRInputType == VRInputType.Controller;
        }

        /// <summary>
        /// How far ahead of the emitter the laser starts.
        /// </summary>
        public float GetLaserOffset()
        {
            return 0f;
        }

        /// <summary>
        /// The ray starts at the main camera this input sits on.
        /// </summary>
        public Transform GetRayEmitter()
        {
            return transform;
        }
    }
}
