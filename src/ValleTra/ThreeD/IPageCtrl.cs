using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// 3D Page 接口
    /// </summary>
    public interface IPageCtrl
    {
        //统计name
        string StatisticsPageName { get; }
        //页面包含Widget
        List<WidgetInfo> WidgetList { get; }
        //调用Page接口
        void OnShow(Navigator nav, bool isDirectly);
        /// <summary>
        /// The isDirectly flag is passed through as given; the page decides what a direct hide
        /// changes.
        /// </summary>
        void OnHide(Navigator nav,bool isDirectly);
        /// <summary>
        /// Freeze takes no isDirectly flag, unlike show, hide and close.
        /// </summary>
        void OnFreeze(Navigator nav);
        /// <summary>
        /// Close is the last call a page receives through this contract.
        /// </summary>
        void OnClose(Navigator nav,bool isDirectly);

        /// <summary>
        /// Page 是否需要显示
        /// </summary>
        /// <returns></returns>
        bool PageIsNeedShow();
    }
}
