using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// A page whose content is a list of cards from the content API: each time it shows, it
    /// loads its cards and tells its widgets (BroadcastShowPage); each widget picks the cards of
    /// its module. When the cards cannot be loaded the widgets get WidgetNetError. While shown it
    /// is a dynamic page: past its refresh interval it loads its cards again.
    /// </summary>
    public class CardPageCtrl : BasePageCtrl, DynamicPage
    {
        private readonly uint mPageId;

        public CardPageCtrl(uint pageId, PageType pageType, string statisticsPageName, params WidgetInfo[] widgets)
            : base(pageType, statisticsPageName, widgets)
        {
            mPageId = pageId;
        }

        public override void OnShow(Navigator nav, bool isDirectly)
        {
            base.OnShow(nav, isDirectly);
            PageRefreshService refresh = VRServiceManager.GetPageRefreshService();
            if (refresh.HasCurPage(this))
            {
                refresh.HidePage(this, false);
            }
            else
            {
                refresh.RegisterPageRefresh(this);
            }
            StartUpdate();
        }

        public override void OnHide(Navigator nav, bool isDirectly)
        {
            base.OnHide(nav, isDirectly);
            VRServiceManager.GetPageRefreshService().HidePage(this, true);
        }

        public override void OnClose(Navigator nav, bool isDirectly)
        {
            base.OnClose(nav, isDirectly);
            VRServiceManager.GetPageRefreshService().ExitPage(this);
        }

        public void StartUpdate()
        {
            List<qv_card_info> cards = new List<qv_card_info>();
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                param => VRServiceManager.GetTVApiService().GetPageCards(mPageId, cards),
                (handle, status, result) =>
                {
                    if (PageCtrlManager.GetInstance().CurrentPageBaseCtrl != this)
                    {
                        return;
                    }
                    bool loaded = result is int && (int)result == 0;
                    foreach (WidgetInfo info in WidgetList)
                    {
                        SendMessageToWidget(info.widgetType, new WidgetMessageData(WidgetType.None,
                            loaded ? WidgetMessageKey.BroadcastShowPage : WidgetMessageKey.WidgetNetError, loaded ? cards : null));
                    }
                }, "CardPageCtrl:GetPageCards", null);
        }
    }
}
