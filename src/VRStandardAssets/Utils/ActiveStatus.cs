/*
 * Activity states numbered 0 to 3 in the order listed; None is 0, the default value.
 */
namespace VRStandardAssets.Utils
{
    public enum ActiveStatus
    {
        None,
        Enter,
        Active,
        Animate
    }

}
