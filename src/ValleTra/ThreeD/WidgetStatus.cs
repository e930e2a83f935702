/*
 * Widget lifecycle states numbered 0 to 5 in the order listed; None is the default value.
 */
namespace ValleTra.ThreeD
{
    public enum WidgetStatus
    {
        None,
        Creating,
        Show,
        Freeze,
        Hide,
        Destroy,
    }

}
