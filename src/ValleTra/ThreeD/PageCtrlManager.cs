using System;
using System.Collections.Generic;
using System.Threading;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Creates the 3D pages by PageType, keeps the current one and switches between them. Before
    /// any page is shown the current page is the empty page of PageType.None.
    /// </summary>
    public class PageCtrlManager
    {
        // PageType -> page (statistics name and the widgets it creates when shown). Page classes
        // written later replace their entry here.
        private static readonly Dictionary<PageType, Func<BasePageCtrl>> sPageTable = new Dictionary<PageType, Func<BasePageCtrl>>
        {
            { PageType.Recommend, () => new CardPageCtrl(1, PageType.Recommend, RPAGE.VR_Home_Page, new WidgetInfo(WidgetType.TopMainNav), new WidgetInfo(WidgetType.PrimaryRecommend), new WidgetInfo(WidgetType.PrimaryHistory), new WidgetInfo(WidgetType.UFOEntry), new WidgetInfo(WidgetType.LeftRecommend, false), new WidgetInfo(WidgetType.RightRecommend, false), new WidgetInfo(WidgetType.BottomNavBar)) },
            { PageType.Second, () => ListPage(2, PageType.Second, RPAGE.VR_List_Nav2_Page) },
            { PageType.Third, () => ListPage(3, PageType.Third, RPAGE.VR_List_Nav3_Page) },
            { PageType.Fourth, () => ListPage(4, PageType.Fourth, RPAGE.VR_List_Nav4_Page) },
            { PageType.More, () => ListPage(5, PageType.More, RPAGE.VR_List_Nav5_Page) },
            { PageType.Local, () => new BasePageCtrl(PageType.Local, RPAGE.VR_Loacl_Play_Page, new WidgetInfo(WidgetType.TopMainNav), new WidgetInfo(WidgetType.LocalVideoTab), new WidgetInfo(WidgetType.LocalVideoList), new WidgetInfo(WidgetType.BottomNavBar)) },
            { PageType.History, () => new BasePageCtrl(PageType.History, RPAGE.VR_History_Page, new WidgetInfo(WidgetType.HistoryList), new WidgetInfo(WidgetType.BottomNavBar)) },
            { PageType.Panorama, () => new BasePageCtrl(PageType.Panorama, RPAGE.VR_Video_Play_Page, new WidgetInfo(WidgetType.VideoPlay)) },
            { PageType.VideoPage, () => new BasePageCtrl(PageType.VideoPage, RPAGE.VR_Video_Play_Page, new WidgetInfo(WidgetType.VideoPlay), new WidgetInfo(WidgetType.PlayLeftLabel), new WidgetInfo(WidgetType.PlayRightLabel)) },
            { PageType.UFOPage, () => new BasePageCtrl(PageType.UFOPage, RPAGE.VR_LIST_BEAUTYLIVE, new WidgetInfo(WidgetType.UFOVideoEntry)) },
            { PageType.UserGuide, () => new BasePageCtrl(PageType.UserGuide, RPAGE.VR_Tutorial_Page, new WidgetInfo(WidgetType.VideoPlayGuide)) },
            { PageType.HealTip, () => new BasePageCtrl(PageType.HealTip, RPAGE.VR_Health_Page, new WidgetInfo(WidgetType.HealthTip)) },
        };

        /// <summary>
        /// All list pages share the same widget set and differ only in page id, page type and
        /// statistics name.
        /// </summary>
        private static BasePageCtrl ListPage(uint pageId, PageType pageType, string statisticsPageName)
        {
            return new CardPageCtrl(pageId, pageType, statisticsPageName, new WidgetInfo(WidgetType.TopMainNav), new WidgetInfo(WidgetType.ListTab, false),
                new WidgetInfo(WidgetType.LandscapeList, false), new WidgetInfo(WidgetType.PortraitList, false), new WidgetInfo(WidgetType.SquareList, false), new WidgetInfo(WidgetType.BottomNavBar));
        }

        private static PageCtrlManager mInstance;
        private readonly Dictionary<PageType, BasePageCtrl> mPages = new Dictionary<PageType, BasePageCtrl>();
        /// <summary>
        /// Taken when the instance is built, so the first GetInstance call decides which thread
        /// counts as the main thread.
        /// </summary>
        private readonly int mMainThreadId = Thread.CurrentThread.ManagedThreadId;
        private BasePageCtrl mCurrentPageCtrl;

        /// <summary>
        /// Created on first use without a lock.
        /// </summary>
        public static PageCtrlManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new PageCtrlManager();
            }
            return mInstance;
        }

        private PageCtrlManager()
        {
            // None is not in the table, so it becomes a plain page with no widgets and an empty
            // statistics name.
            mCurrentPageCtrl = GetPage(PageType.None);
        }

        public PageType CurrentPage { get { return mCurrentPageCtrl.PageType; } }
        public BasePageCtrl CurrentPageBaseCtrl { get { return mCurrentPageCtrl; } }
        public IPageCtrl CurrentPageCtrl { get { return mCurrentPageCtrl; } }

        /// <summary>
        /// Switches page inside the current view; backRecord is the step AutoBack takes to come back.
        /// </summary>
        public void SwitchToPage(PageType pageType, WidgetType fromWidget, Navigator backRecord, object param)
        {
            ViewType view = ViewManager.GetInstance().CurrentView;
            if (backRecord != null)
            {
                // The back record is pushed before the switch.
                ViewManager.GetInstance().PushBackRecord(backRecord);
            }
            // The navigator stays in the current view and goes from the current page to pageType.
            ShowPage(new Navigator(view, CurrentPage, view, pageType, fromWidget, param, false), true);
        }

        /// <summary>
        /// Hands a model's response to the widget that asked, on the main thread.
        /// </summary>
        public void RefreshPageData(object data, RequestInfo requestInfo)
        {
            if (requestInfo == null)
            {
                return;
            }
            if (Thread.CurrentThread.ManagedThreadId != mMainThreadId)
            {
                // Off the main thread, the same call is queued for the next update tick, which
                // runs it again on the main thread.
                VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, p => RefreshPageData(data, requestInfo), null, false);
                return;
            }
            BasePageCtrl page;
            // A response for a page that was never created, or has since been closed, is dropped.
            if (mPages.TryGetValue(requestInfo.destPage, out page))
            {
                page.RefreshWidgetData(data, requestInfo);
            }
        }

        public BasePageCtrl GetPage(PageType pageType)
        {
            BasePageCtrl page;
            if (!mPages.TryGetValue(pageType, out page))
            {
                Func<BasePageCtrl> create;
                // Page types missing from the table get a plain page with no widgets; either way
                // the page is built once and cached until closed.
                page = sPageTable.TryGetValue(pageType, out create) ? create() : new BasePageCtrl(pageType, string.Empty);
                mPages.Add(pageType, page);
            }
            return page;
        }

        public void ShowPage(Navigator nav, bool isDirectly)
        {
            BasePageCtrl page = GetPage(nav.destPage);
            // A page can refuse to show; the current page then stays as it is.
            if (!page.PageIsNeedShow())
            {
                DordatorLog.LogKeyInfo("PageCtrlManager: page not needed " + nav);
                return;
            }
            DordatorLog.LogKeyInfo("PageCtrlManager: " + nav);
            // The None page is never hidden, and showing the current page again skips OnHide but
            // still calls its OnShow.
            if (page != mCurrentPageCtrl && mCurrentPageCtrl.PageType != PageType.None)
            {
                mCurrentPageCtrl.OnHide(nav, isDirectly);
            }
            mCurrentPageCtrl = page;
            // HidePage and ClosePages match pages by this view.
            page.View = nav.destView;
            page.OnShow(nav, isDirectly);
        }

        public void HidePage(ViewType view, Navigator nav)
        {
            if (mCurrentPageCtrl.PageType != PageType.None && mCurrentPageCtrl.View == view)
            {
                mCurrentPageCtrl.OnHide(nav, false);
                mCurrentPageCtrl = GetPage(PageType.None);
            }
        }

        public void ClosePages(ViewType view, Navigator nav)
        {
            // Iterates over a copy because closed pages are removed from mPages inside the loop.
            foreach (BasePageCtrl page in new List<BasePageCtrl>(mPages.Values))
            {
                if (page.PageType != PageType.None && page.View == view)
                {
                    page.OnClose(nav, false);
                    // Removed so the next GetPage for this type builds a new page.
                    mPages.Remove(page.PageType);
                    if (page == mCurrentPageCtrl)
                    {
                        mCurrentPageCtrl = GetPage(PageType.None);
                    }
                }
            }
        }
    }
}
