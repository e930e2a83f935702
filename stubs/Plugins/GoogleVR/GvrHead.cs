// Stand-in for Google VR's GvrHead: while tracking, turns its transform to the device's head rotation each frame.
using Gvr.Internal;
using UnityEngine;

public class GvrHead : MonoBehaviour
{
    public bool trackRotation = true;

    void LateUpdate()
    {
        if (trackRotation)
        {
            transform.localRotation = BaseVRDevice.GetDevice().HeadRotation;
        }
    }
}
