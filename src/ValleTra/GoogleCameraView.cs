/*
 * Finds the Google VR scene's left camera, right camera and viewer objects by name on first use
 * and caches them in fields. GameObject.Find returns only active objects, so a lookup made while
 * the object is missing or inactive returns null and is tried again on the next access.
 */
using UnityEngine;

namespace ValleTra
{
    class GoogleCameraView : AbstractCameraView
    {
        private UnityEngine.GameObject mGvrViewer;

        public GoogleCameraView()
        {
        }

        public override UnityEngine.GameObject MainCamera
        {
            get
            {
                if (mMainCamera == null)
                {
                    mMainCamera = UnityEngine.GameObject.Find("camera Left");
                }
                return mMainCamera;
            }
        }

        public override UnityEngine.GameObject RightCamera
        {
            get
            {
                if (mRightCamera == null)
                {
                    mRightCamera = UnityEngine.GameObject.Find("camera Right");
                }
                return mRightCamera;
            }
        }
        public UnityEngine.GameObject GvrViewer
        {
            get
            {
                if (mGvrViewer == null)
                {
                    mGvrViewer = UnityEngine.GameObject.Find("GvrViewer");
                }
                return mGvrViewer;
            }
        }
    }
}
