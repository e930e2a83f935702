/*
 * Data-side contract for a widget: it issues a request for a widget type with a parameter, exposes
 * the request info, and receives the response object in RequestDataDone.
 */
namespace ValleTra.ThreeD
{
    public interface IWidgetModel
    {
        /// <summary>
        /// 请求信息
        /// </summary>
        RequestInfo RequsetDataInfo { get; }

        void RequestWidgetData(Navigator nav,WidgetType requestWidget, object requestParam);

        void RequestDataDone(object responseData);
    }
}
