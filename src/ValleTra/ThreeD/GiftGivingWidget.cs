using System.Collections.Generic;
using UnityEngine.UI;
using ValleTra.Lanlario;
using VRThreadPool;
using Wellalia;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// The gift panel of a live show (the gift bag). The navigator's parameter is the show; each
    /// tab lists that kind of the room's gifts (or the backpack), the give button gives the
    /// selected gift to the show's anchor (bought, or from the backpack), and a given gift's effect
    /// plays on the panel's effect image; a refused one opens the recharge panel. Its slide pages
    /// list the live-show tasks and the products that credits buy.
    /// </summary>
    public class GiftGivingWidget : BaseWidgetCtrl
    {
        private GiftGivingWidgetView mView;
        private UiAlbumAbstract mAlbum;

        public override string AbName { get { return LanlaRioConfig.AssetBundlebName; } }
        public override string AssetName { get { return LanlaRioConfig.GiftPrefabName; } }

        private GiftGivingWidgetModel Model
        {
            // Looked up on each access by the current page type, so it is the model of whichever
            // page is current then.
            get { return (GiftGivingWidgetModel)WidgetModelMgr.GetWidgetModel(WidgetType.GiftGiving, CurrentPageBaesCtrl.PageType); }
        }

        public override void OnCreate(Navigator nav)
        {
            mView = WidgetObj.GetComponent<GiftGivingWidgetView>();
            AddTab(mView.RoutineTab, GiftGivingWidgetModel.GiftType.Routine);
            AddTab(mView.ExclusiveTab, GiftGivingWidgetModel.GiftType.Exclusive);
            AddTab(mView.LuxuryTab, GiftGivingWidgetModel.GiftType.Luxury);
            AddTab(mView.KnapsackTab, GiftGivingWidgetModel.GiftType.Knapsack);
            mView.UpTurnBtn.SetOnSelected(null, obj => mView.CellGridAdapter.ScrollToPreviewsLine());
            mView.DownTurnBtn.SetOnSelected(null, obj => mView.CellGridAdapter.ScrollToNextLine());
            mView.CloseBtn.SetOnSelected(null, obj => WidgetCtrlManager.GetInstance().HideWidget(WidgetType.GiftGiving));
            mView.GiveBtn.SetOnSelected(null, obj => Give());
            mView.RechargeCloseBtn.SetOnSelected(null, obj => mView.RechargePanel.SetActive(false));
        }

        public override void OnShow(Navigator nav)
        {
            base.OnShow(nav);
            // The navigator parameter must be the show's UiAlbumAbstract; its roomId and qxUserId
            // are used by every request and gift.
            mAlbum = (UiAlbumAbstract)nav.param;
            // Every show starts by loading the Routine gifts.
            Request(GiftGivingWidgetModel.GiftType.Routine);
            FillSlidePages();
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
            // data must be an enumerable of IGiftData; it is copied into a new list for the grid.
            mView.CellGridAdapter.RefreshGiftCells(new List<GiftGivingWidgetModel.IGiftData>((IEnumerable<GiftGivingWidgetModel.IGiftData>)data));
        }

        private void AddTab(Toggle tab, GiftGivingWidgetModel.GiftType giftType)
        {
            tab.onValueChanged.AddListener(isOn =>
            {
                // Toggles report both turning on and off; only the tab turning on asks for its
                // gifts.
                if (isOn)
                {
                    Request(giftType);
                }
            });
        }

        private void Request(GiftGivingWidgetModel.GiftType giftType)
        {
            Model.RequestWidgetData(null, WidgetType.GiftGiving, new GiftGivingWidgetModel.ReqParam { giftType = giftType, roomId = (long)mAlbum.roomId });
        }

        private void FillSlidePages()
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, param =>
            {
                List<qv_lanlario_task_info> tasks;
                List<qv_exchange_product_info> products;
                VRServiceManager.GetTVApiService().QueryLanlarioTasks(out tasks);
                VRServiceManager.GetTVApiService().QueryExchangeProducts(out products);
                return new WellaliaTuple<List<qv_lanlario_task_info>, List<qv_exchange_product_info>>(tasks, products);
            }, (handle, status, result) =>
            {
                var lists = (WellaliaTuple<List<qv_lanlario_task_info>, List<qv_exchange_product_info>>)result;
                // The widget may have been destroyed before both queries finish, or the result may
                // be null.
                if (WidgetObj == null || lists == null)
                {
                    return;
                }
                GiftBagSpriteTable sprites = WidgetObj.GetComponent<GiftBagSpriteTable>();
                List<TaskItem> taskItems = WidgetObj.GetComponentInChildren<TaskSlidePage>(true).Items;
                // The number of slide items is fixed by the prefab: with 5 items and 3 tasks,
                // items 3 and 4 get empty task info, and tasks beyond the item count are not
                // shown.
                for (int i = 0; i < taskItems.Count; i++)
                {
                    taskItems[i].Init(sprites, task => LOG("task " + task.taskId));
                    taskItems[i].UpdateUIData(i < lists.Item1.Count ? lists.Item1[i] : new qv_lanlario_task_info());
                }
                List<ChangeItem> productItems = WidgetObj.GetComponentInChildren<ChangeSlidePage>(true).Items;
                for (int i = 0; i < productItems.Count; i++)
                {
                    productItems[i].Init(sprites, product => LOG("product " + product.productId));
                    productItems[i].UpdateUIData(i < lists.Item2.Count ? lists.Item2[i] : new qv_exchange_product_info(), 0);
                }
            }, "GiftGivingWidget.FillSlidePages", null);
        }

        private void Give()
        {
            GiftGivingWidgetModel.IGiftData gift = mView.CellGridAdapter.CurrentSelectedCellModel;
            if (gift == null)
            {
                return;
            }
            int num;
            // A failed parse leaves num at 0, and anything below 1 becomes 1, so an empty field
            // gives 1 and "3" gives 3.
            int.TryParse(mView.SelectedNum.text, out num);
            num = num > 0 ? num : 1;
            // gift and num are captured when the button is pressed, so a later change of selection
            // does not affect this reply.
            System.Action<object> onGiven = ret =>
            {
                GiftGivingWidgetModel.RetParam result = (GiftGivingWidgetModel.RetParam)ret;
                LOG("Give : " + gift.GetProductId() + " x" + num + " : " + result.retCode);
                // A retCode of 0 plays the effect; every other code opens the recharge panel.
                if (result.retCode == 0)
                {
                    Model.GetEffectUrl(gift.GetProductId(), num, PlayEffect);
                }
                else
                {
                    mView.RechargePanel.SetActive(true);
                }
            };
            // Backpack gifts are given from the inventory, other gifts are bought first; both go
            // to the show's anchor in the show's room.
            if (gift.IsPackageGift())
            {
                Model.GivePackageGift((long)mAlbum.qxUserId, gift.GetProductId().ToString(), num, (long)mAlbum.roomId, false, onGiven);
            }
            else
            {
                Model.BuyAndGiveGift((long)mAlbum.qxUserId, gift.GetProductId().ToString(), num, (long)mAlbum.roomId, false, onGiven);
            }
        }

        private void PlayEffect(string url)
        {
            // Nothing plays if the view is gone or the effect URL is empty.
            if (mView != null && !string.IsNullOrEmpty(url))
            {
                // Every successful give adds another APNGLoader to the same effect object.
                mView.GiftEffect.gameObject.AddComponent<APNGLoader>().apngUrl = url;
            }
        }
    }
}
