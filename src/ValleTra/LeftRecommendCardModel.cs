/*
 * Stores a RequestInfo built from the navigator's destination view and page in RequestWidgetData,
 * then passes it with the response to PageCtrlMgr.RefreshPageData, so the request call must come
 * first.
 */
namespace ValleTra
{
    using UnityEngine;
    using ValleTra.ThreeD;

    public class LeftRecommendCardModel : BaseWidgetModel
    {
        public override void RequestDataDone(System.Object responseData)
        {
            PageCtrlMgr.RefreshPageData(responseData, mRequsetDataInfo);
        }

        public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam)
        {
            mRequsetDataInfo = new RequestInfo(nav.destView, nav.destPage, requestWidget, requestParam);
        }
    }

 
}
