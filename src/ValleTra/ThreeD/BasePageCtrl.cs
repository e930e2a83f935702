using System.Collections.Generic;
using System.Diagnostics;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// A 3D page: the widgets of its WidgetList are created when it shows, and every widget shown
    /// on it is hidden with it (shared widgets stay when the next page lists them too).
    /// </summary>
    public class BasePageCtrl : IPageCtrl
    {
        protected PageType mPageType;
        protected Navigator mNavigator;
        private readonly string mStatisticsPageName;
        private readonly List<WidgetInfo> mWidgetList;
        /// <summary>
        /// Created on first use and named after the page type.
        /// </summary>
        private Toast mToast;
        private readonly Stopwatch mShowWatch = new Stopwatch();
        /// <summary>
        /// Reset on every show, so only the first widget reporting a loaded frame after each show
        /// is logged.
        /// </summary>
        private bool mFrameLoaded;

        public BasePageCtrl(PageType pageType, string statisticsPageName, params WidgetInfo[] widgets)
        {
            mPageType = pageType;
            mStatisticsPageName = statisticsPageName;
            mWidgetList = new List<WidgetInfo>(widgets);
        }

        public PageType PageType { get { return mPageType; } }
        public ViewType View { get; set; }
        public virtual string StatisticsPageName { get { return mStatisticsPageName; } }
        public List<WidgetInfo> WidgetList { get { return mWidgetList; } }

        public Toast Toast
        {
            get
            {
                if (mToast == null)
                {
                    mToast = new Toast(mPageType.ToString());
                }
                return mToast;
            }
        }

        public virtual bool PageIsNeedShow()
        {
            return true;
        }

        public virtual void OnShow(Navigator nav, bool isDirectly)
        {
            mNavigator = nav;
            mFrameLoaded = false;
            mShowWatch.Restart();
            // Pages with an empty statistics name, such as the default ones GetPage builds, report
            // no show action.
            if (StatisticsPageName != string.Empty)
            {
                VRServiceManager.GetStatisticService().OnActionShow(StatisticsPageName, RPAGE.Previous_RPAGE, BLOCK.Previous_BLOCK, RSEAT.Previous_RSEAT, VR_CJ.Current_CJ);
            }
            foreach (WidgetInfo info in mWidgetList)
            {
                // Each listed widget is passed with its own showWithPage flag.
                WidgetCtrlManager.GetInstance().ShowWidget(mPageType, info.widgetType, nav, info.showWithPage);
            }
        }

        public virtual void OnHide(Navigator nav, bool isDirectly)
        {
            // A null navigator gives no next list; otherwise GetPage builds the destination page
            // if needed, so widgets it also lists can stay.
            List<WidgetInfo> next = nav != null ? PageCtrlManager.GetInstance().GetPage(nav.destPage).WidgetList : null;
            WidgetCtrlManager.GetInstance().HidePageWidgets(mPageType, nav, next);
        }

        public virtual void OnFreeze(Navigator nav)
        {
            WidgetCtrlManager.GetInstance().FreezePageWidgets(mPageType, nav, true);
        }

        public virtual void OnUnFreeze(Navigator nav)
        {
            WidgetCtrlManager.GetInstance().FreezePageWidgets(mPageType, nav, false);
        }

        public virtual void OnClose(Navigator nav, bool isDirectly)
        {
            WidgetCtrlManager.GetInstance().DestroyPageWidgets(mPageType, nav);
        }

        public void ShowWidget(WidgetType widgetType)
        {
            ShowWidget(widgetType, null, WidgetType.None);
        }

        public void ShowWidget(WidgetType widgetType, object param)
        {
            ShowWidget(widgetType, param, WidgetType.None);
        }

        public void ShowWidget(WidgetType widgetType, object param, WidgetType fromWidget)
        {
            // Source and destination are both this view and this page, so the widget opens without
            // a page switch.
            Navigator nav = new Navigator(View, mPageType, View, mPageType, fromWidget, param, false);
            WidgetCtrlManager.GetInstance().ShowWidget(mPageType, widgetType, nav, true);
        }

        public void SendMessageToWidget(WidgetType widgetType, WidgetMessageData messageData)
        {
            WidgetCtrlManager.GetInstance().SendMessageToWidget(mPageType, widgetType, messageData);
        }

        public virtual void RefreshWidgetData(object data, RequestInfo requestInfo)
        {
            // requestInfo must not be null; its reqWidget picks which widget on this page gets the
            // data.
            WidgetCtrlManager.GetInstance().RefreshWidgetData(mPageType, requestInfo.reqWidget, data, requestInfo);
        }

        public void OnWidgetFrameLoaded(WidgetType widgetType)
        {
            // Logs the time since OnShow for the first call only.
            if (!mFrameLoaded)
            {
                mFrameLoaded = true;
                DordatorLog.LogKeyInfo("Page " + mPageType + " frame loaded by " + widgetType + " in " + mShowWatch.ElapsedMilliseconds + " ms");
            }
        }
    }
}
