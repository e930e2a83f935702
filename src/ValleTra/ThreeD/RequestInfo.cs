namespace ValleTra.ThreeD
{
    /// <summary>
    /// A widget's data request: the page it was made on, the widget and its parameter.
    /// </summary>
    public class RequestInfo
    {
        public ViewType destView;
        public PageType destPage;
        public WidgetType reqWidget;
        public object param;

        public RequestInfo(ViewType destView, PageType destPage, WidgetType reqWidget, object param)
        {
            this.destView = destView;
            this.destPage = destPage;
            this.reqWidget = reqWidget;
            this.param = param;
        }
    }
}
