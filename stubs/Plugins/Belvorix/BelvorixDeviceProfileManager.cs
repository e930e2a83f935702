// Stand-in for the VR platform SDK's device profile manager: keeps the viewer profile it is given.
namespace Belvorix.Platform
{
    public class BelvorixDeviceProfileManager
    {
        public class GVRProfile
        {
            public float outer, upper, inner, lower, separation, offset, screenDistance, coef1, coef2;
            public int alignment;
        }

        static BelvorixDeviceProfileManager sInstance;

        public GVRProfile Profile { get; private set; }

        public static BelvorixDeviceProfileManager GetInstance()
        {
            return sInstance ?? (sInstance = new BelvorixDeviceProfileManager());
        }

        public void SetGVRProfile(float outer, float upper, float inner, float lower, float separation,
            float offset, float screenDistance, int alignment, float coef1, float coef2)
        {
            Profile = new GVRProfile
            {
                outer = outer, upper = upper, inner = inner, lower = lower, separation = separation,
                offset = offset, screenDistance = screenDistance, alignment = alignment, coef1 = coef1, coef2 = coef2
            };
        }
    }
}
