using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// A page whose content is a list of cards from the content API: each time it shows, it
    /// loads its cards and tells its widgets (BroadcastShowPage); each widget picks the cards of
    /// its module. When the cards cannot be loaded the widgets get WidgetNetError.
    /// </summary>
    public class CardPageCtrl : BasePageCtrl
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
