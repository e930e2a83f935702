namespace ValleTra.ThreeD
{
    /// <summary>
    /// One navigation step: where it comes from, where it goes, the widget that asked and its
    /// parameter. A back step carries isBackPreviousView = true.
    /// </summary>
    public class Navigator
    {
        public ViewType srcView;
        public PageType srcPage;
        public ViewType destView;
        public PageType destPage;
        public WidgetType fromWidget;
        public object param;
        public bool isBackPreviousView;

        public Navigator(ViewType srcView, PageType srcPage, ViewType destView, PageType destPage, WidgetType fromWidget, object param, bool isBackPreviousView)
        {
            this.srcView = srcView;
            this.srcPage = srcPage;
            this.destView = destView;
            this.destPage = destPage;
            this.fromWidget = fromWidget;
            this.param = param;
            this.isBackPreviousView = isBackPreviousView;
        }

        public override string ToString()
        {
            return srcView + "/" + srcPage + " -> " + destView + "/" + destPage + " (" + fromWidget + (isBackPreviousView ? ", back)" : ")");
        }
    }
}
