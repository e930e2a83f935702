/*
 * Widget model for the right recommendation card: RequestWidgetData only stores a RequestInfo
 * built from the navigator's destination and parameters, and RequestDataDone hands the response
 * and that info to RefreshPageData.
 */
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using System;

namespace ValleTra
{
    public class RightRecommendCardModel : BaseWidgetModel
    {
        public RightRecommendCardModel()
        {
        }

        public override void RequestDataDone(System.Object responseData)
        {
            PageCtrlMgr.RefreshPageData(responseData, mRequsetDataInfo);
        }

        public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, Object requestParam)
        {
            mRequsetDataInfo = new RequestInfo(nav.destView, nav.destPage, requestWidget, requestParam);
        }
    }
}
