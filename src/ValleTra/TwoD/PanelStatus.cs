/*
 * 2D panel lifecycle states numbered 0 to 4; unlike WidgetStatus, this set has no Freeze state.
 */
namespace ValleTra.TwoD
{
    public enum PanelStatus
    {
        None,
        Creating,
        Show,
        Hide,
        Destroy,
    }

}
