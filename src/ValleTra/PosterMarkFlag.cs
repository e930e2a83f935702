/*
 * Sequential mark values, not bit flags: Vip 1 OR Charge 2 would equal Coupon 3.
 */
namespace ValleTra
{
    public enum PosterMarkFlag
    {
        None = 0,
        Vip = 1,
        Charge = 2,
        Coupon = 3,
        ThreeD = 4,
        Panorama = 5,
        ThreeDPanorama = 6,
    }
}
