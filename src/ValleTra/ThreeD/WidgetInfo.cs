namespace ValleTra.ThreeD
{
    /// <summary>
    /// A widget a page creates when it is shown; it is shown too unless showWithPage is false,
    /// in which case it waits (hidden) for ShowWidget.
    /// </summary>
    public class WidgetInfo
    {
        public WidgetType widgetType;
        public bool showWithPage;

        public WidgetInfo(WidgetType widgetType, bool showWithPage = true)
        {
            this.widgetType = widgetType;
            this.showWithPage = showWithPage;
        }
    }
}
