// Stand-in for Google VR's device layer: there is no sensor, so the device keeps the head rotation it is told.
using UnityEngine;

namespace Gvr.Internal
{
    public class BaseVRDevice
    {
        static BaseVRDevice sDevice;

        public Quaternion HeadRotation { get; set; } = Quaternion.identity;

        public static BaseVRDevice GetDevice()
        {
            return sDevice ?? (sDevice = new BaseVRDevice());
        }

        public void Recenter()
        {
            HeadRotation = Quaternion.identity;
        }
    }
}
