/*
 * Content tags in three name groups (pay type, panorama type and content type), numbered 0 to 8 in
 * the order listed.
 */
namespace ValleTra.ThreeD
{
    public enum ContentTypes
    {
        PaytypeVIP,
        PaytypeCoupon,
        PaytypeCharge,
        PanaramaType3D,
        PanaramaTypePanarama,
        PanaramaTypePanarama3D,
        ContentTypeLive,
        ContentTypeInteractive,
        ContentTypeTopic,
    }
}
