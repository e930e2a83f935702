namespace ValleTra.ThreeD
{
    /// <summary>
    /// Base of the widget models: RequestWidgetData records the request, RequestDataDone hands the
    /// response with that record to the page that asked.
    /// </summary>
    public abstract class BaseWidgetModel : IWidgetModel
    {
        protected RequestInfo mRequsetDataInfo;

        public RequestInfo RequsetDataInfo { get { return mRequsetDataInfo; } }

        protected PageCtrlManager PageCtrlMgr { get { return PageCtrlManager.GetInstance(); } }

        public virtual void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam)
        {
            mRequsetDataInfo = nav != null
                ? new RequestInfo(nav.destView, nav.destPage, requestWidget, requestParam)
                : new RequestInfo(ViewManager.GetInstance().CurrentView, PageCtrlMgr.CurrentPage, requestWidget, requestParam);
        }

        public virtual void RequestDataDone(object responseData)
        {
            PageCtrlMgr.RefreshPageData(responseData, mRequsetDataInfo);
        }
    }
}
