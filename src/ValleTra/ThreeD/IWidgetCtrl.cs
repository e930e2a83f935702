using UnityEngine;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// 3D Widget 接口
    /// </summary>
    public interface IWidgetCtrl
    {
        //Widget 状态
        WidgetStatus WidgetStatus { get; set; }
        //统计name
        string StatisticsWidgetName { get; }
        //对应的Widget资源AB
        string AbName { get; }
        //对应的Widget资源名字
        string AssetName { get; }
        // 是否是页面间共享状态的widget
        bool IsSharedStatusWidgetBetweenPage { get; }
        //Widget 对应的 GameObject 根节点
        GameObject WidgetObj { get; set; }
        //Widget 类型
        WidgetType WidgetType { get; set; }

        //方法
        /// <summary>
        /// 创建接口
        /// </summary>
        /// <param name="nav">导航</param>
        void OnCreate(Navigator nav);

        /// <summary>
        /// 刷新接口
        /// </summary>
        /// <param name="data">刷新的数据</param>
        /// <param name="requestInfo">请求</param>
        void OnRefreshData(object data,RequestInfo requestInfo);

        /// <summary>
        /// Show, hide, freeze, unfreeze and destroy mirror the WidgetStatus values; the setter on
        /// WidgetStatus lets the caller record which stage applies.
        /// </summary>
        void OnShow(Navigator nav);
        void OnHide(Navigator nav);
        /// <summary>
        /// OnUnFreeze exists only on widgets; pages expose OnFreeze with no matching unfreeze
        /// member.
        /// </summary>
        void OnFreeze(Navigator nav);
        void OnUnFreeze(Navigator nav);
        void OnDestroy(Navigator nav);
        /// <summary>
        /// Messages arrive keyed by WidgetMessageKey inside messageData.
        /// </summary>
        void OnMessage(WidgetMessageData messageData);

    }
}
