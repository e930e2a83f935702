/*
 * Camera view for PSVR that finds the objects named MainCamera and RightCamera on first access and
 * caches them. While a lookup finds nothing, it returns null and is tried again on the next
 * access.
 */
using UnityEngine;
using VRStandardAssets.Utils;

namespace ValleTra
{
    public class PSVRCameraView : AbstractCameraView
    {
        public PSVRCameraView():base()
        {
        }

        public override GameObject MainCamera
        {
            get
            {
                if (mMainCamera == null)
                {
                    mMainCamera = GameObject.Find("MainCamera");
                }
                return mMainCamera;
            }
        }

        public override GameObject RightCamera
        {
            get
            {
                if (mRightCamera == null)
                {
                    mRightCamera = GameObject.Find("RightCamera");
                }
                return mRightCamera;
            }
        }
    }
}
