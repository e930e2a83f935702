using System.Collections.Generic;
using UnityEngine;
using ValleTra.ThreeD;

namespace ValleTra
{
    /// <summary>
    /// Poster list of a list page: a ListTabClick message names the card to show, and the list
    /// fills its poster items from that card's content.
    /// </summary>
    public class ListWidget : BaseWidgetCtrl, ICard
    {
        protected qv_card_info mCardInfo;
        protected bool mHasCard;
        private List<RecommendItemCtrl> mItems;

        public override string AbName { get { return ListPageConfig.mAssetBundlebName; } }
        public override string AssetName { get { return "ListPagePortrait"; } }
        public override string StatisticsWidgetName { get { return GetBlock(); } }

        /// <summary>
        /// Empty until the first matching card arrives.
        /// </summary>
        public string GetBlock()
        {
            return mHasCard ? mCardInfo.block : string.Empty;
        }

        public virtual int ModuelID()
        {
            return 0;
        }

        public virtual WidgetType GetWidgetType()
        {
            return WidgetType;
        }

        private List<RecommendItemCtrl> Items
        {
            get
            {
                // The items are fetched again, inactive ones included, whenever the cached list is
                // empty.
                if (mItems == null || mItems.Count == 0)
                {
                    mItems = new List<RecommendItemCtrl>(mWidgetObj.GetComponentsInChildren<RecommendItemCtrl>(true));
                }
                return mItems;
            }
        }

        protected override bool FreezesColliders { get { return true; } }

        public override void OnMessage(WidgetMessageData messageData)
        {
            if (messageData.messageKey != WidgetMessageKey.ListTabClick || !(messageData.param is qv_card_info))
            {
                return;
            }
            qv_card_info card = (qv_card_info)messageData.param;
            // A card for another module hides this widget and keeps the previously stored card.
            if (card.module != ModuelID())
            {
                WidgetCtrlManager.GetInstance().HideWidget(GetWidgetType());
                return;
            }
            // The card is stored before the query starts, so the completion callback can tell
            // whether a newer card has replaced it.
            mCardInfo = card;
            mHasCard = true;
            CurrentPageBaesCtrl.ShowWidget(GetWidgetType());
            UpdateContent(card);
        }

        private void UpdateContent(qv_card_info card)
        {
            // Old posters are cleared at once so they are not shown while the new content loads.
            foreach (RecommendItemCtrl item in Items)
            {
                item.ClearCard();
            }
            // The count and page name are read on the main thread. The pool task uses only these
            // copies and the card.
            int count = Items.Count;
            string pageName = CurrentPageCtrl.StatisticsPageName;
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, param =>
            {
                qv_query_count queryCount = new qv_query_count();
                TVApiService api = VRServiceManager.GetTVApiService();
                // Cached content is used when present, otherwise the server is asked. Both request
                // the first count items from offset 0.
                return api.CheckCardContentHaveCache(card.dataLayout, card.cardID, 0)
                    ? api.QueryCardContensWithCache(card.dataLayout, card.cardID, 0, 0, count, ref queryCount)
                    : api.QueryCardContensFromServer(card.dataLayout, card.cardID, 0, 0, count, ref queryCount);
            }, (handle, status, result) =>
            {
                // A result is dropped if another card has arrived since (compared by cardID), or
                // if the status is not the int 0.
                if (!mHasCard || mCardInfo.cardID != card.cardID || !(result is int) || (int)result != 0)
                {
                    return;
                }
                for (int i = 0; i < Items.Count; i++)
                {
                    UiAlbumAbstract album = new UiAlbumAbstract();
                    // Group layouts are read as normal albums, every other layout as Lanlario
                    // albums.
                    int ret = card.dataLayout == MTVLayout.Group
                        ? VRServiceManager.GetTVApiService().GetCardContentAlbumNormal(card.cardID, i, ref album)
                        : VRServiceManager.GetTVApiService().GetCardContentLanlario(card.cardID, i, ref album);
                    if (ret == 0)
                    {
                        Items[i].UpdateContent(album, pageName, i, card, GetWidgetType());
                    }
                    // An item whose album cannot be read is hidden, for example when the card has
                    // fewer albums than there are items.
                    Items[i].SetVisible(ret == 0);
                }
                NotifyCurrentPageWidgetFrameLoaded();
            }, "ListWidget:UpdateContent", null);
        }
    }
}
