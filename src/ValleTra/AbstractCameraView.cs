using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Holds the platform's eye cameras and the reticle objects of the camera UI, which the camera
    /// controller fills in when the UI is loaded.
    /// </summary>
    public abstract class AbstractCameraView : MonoBehaviour
    {
        protected GameObject mMainCamera;
        protected GameObject mRightCamera;

        public abstract GameObject MainCamera { get; }
        public abstract GameObject RightCamera { get; }

        public GameObject GuiReticle;
        public GameObject UiCenterPoint;
        public GameObject UIActiveReticle;
        public GameObject UiSelectionBar;
        public GameObject UiActtiveBar;
        public GameObject GuideReticle;
        public UnityEngine.UI.Text GuideReticleText;

        /// <summary>
        /// The emitter the controller makes while the head is untracked; found by its name, so it
        /// is reused and not made again.
        /// </summary>
        public GameObject NewRayEmitter
        {
            get { return GameObject.Find("NewRayEmitter"); }
        }
    }
}
