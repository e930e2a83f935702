/*
 * Page identifiers numbered 0 to 12 in the order listed; None is 0, so an unset PageType reads as
 * None.
 */
namespace ValleTra.ThreeD
{
    public enum PageType
    {
        None,
        Recommend,
        Second,
        Third,
        Fourth,
        More,
        Local,
        History,
        Panorama,
        VideoPage,
        UFOPage,
        UserGuide,
        HealTip,
    }
}
