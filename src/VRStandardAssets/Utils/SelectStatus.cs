/*
 * Selection states numbered 0 to 4 in the order listed; None is 0, the default value.
 */
namespace VRStandardAssets.Utils
{
    public enum SelectStatus
    {
        None,
        Enter,
        TickerStart,
        Selected,
        Leaving,
    }

}
