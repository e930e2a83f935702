/*
 * Drives the home screen's play-history widget and sends its click statistics. On creation it
 * attaches the viewer component and builds three slot items: two history posters and a trailing
 * "more" slot, all of which read their scene nodes through that viewer. It also subscribes to
 * login and settings messages. Showing the widget asks the PrimaryHistory widget model for data.
 * Album results reaching OnRefreshData are handed to every slot, and each slot decides what to
 * display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using ValleTra.ThreeD;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Static helpers that send click statistics for the history widget on the vr_hmpg page.
    /// </summary>
    public class HistoryPingback
    {
		public HistoryPingback ()
		{
		}

		public static void HistoryMoreClick()
		{
			string rpage = "vr_hmpg";
			VRServiceManager.GetStatisticService().OnRseatClick(rpage, "vr_history",
				"vr_history_list", "home", string.Empty, string.Empty);
		}

		/// <summary>
		/// pos is the slot's 1-based position as text, e.g. "1" for the first poster.
		/// </summary>
		public static void HistoryCommonClick(string pos)
		{         
			string rpage = "vr_hmpg";
			VRServiceManager.GetStatisticService().OnRseatPositionClick(rpage, "vr_history",
				"vr_history_play", pos, 
				"home", string.Empty);
		}
    }

    public class PrimaryHistoryCtrl : BaseWidgetCtrl
    {
        private PrimaryHisotryViewer mHistViewer;
        private Dictionary<uint, IWidgetItem> mHistoryItems = new Dictionary<uint, IWidgetItem>();

        public override string StatisticsWidgetName
        {
            get { return "vr_history"; }
        }

        public override string AssetName
        {
            get { return "history"; }
        }

        public override string AbName
        {
            get { return "2.0_primary_history"; }
        }

        public override void OnCreate(Navigator nav)
        {
			DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> OnCreate ");

            // The viewer must exist before initItems, because each item's OnCreate looks up its
            // nodes through it.
            initViewer();

            initItems();

			mNavigator = nav;

			VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.LoginSucceeded, OnLoginSuccess);              //登录成功

			VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnCloseSettingPanel, OnLoginSuccess);         //从设置界面再回到主界面

			VRServiceManager.GetMessageService().RegisterMessageReceiver("MessageKeyPassportOptionEnd", OnLoginSuccess);          //扫描二维码授权的回调
        }

		/// <summary>
		/// The navigator from the latest OnCreate or OnShow, reused when a message triggers a
		/// reload.
		/// </summary>
		private Navigator mNavigator;

		private void initViewer()
		{
			mHistViewer = WidgetObj.AddComponent<PrimaryHisotryViewer>();
		}

		private void initItems()
		{
			int num = 3; // 这个是应该显示的最大值
			for (uint i = 0; i < num; i++) 
			{
				HistoryItemBase item = null;
				// Indexes 0 and 1 become poster slots, and index 2, the last, becomes the "more"
				// slot. OnDestroy and OnRefreshData look items up by these keys 0 to 2.
				if (i < num - 1) 
				{
					item = new HistoryCommonItem (i, mHistViewer);
				} 
				else 
				{
					item = new HistoryMoreItem (i, mHistViewer);
				}
				mHistoryItems.Add (i, item);
				item.OnCreate();
			}
		}

        public override void OnShow(Navigator nav)
        {
			DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> OnShow ");

            Util.Show(WidgetObj, false);

			WidgetObj.SetActive (true);

			mNavigator = nav;

			RequestHistoryRecord(nav);      
        }

        public override void OnHide(Navigator nav)
        {
            DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> OnHide");
                      
            Util.Hide(WidgetObj, false);

			WidgetObj.SetActive (false);
        }

        public override void OnFreeze(Navigator nav)
        {
            Util.DisableCollider(WidgetObj, false);
        }

        public override void OnUnFreeze(Navigator nav)
        {         
            Util.EnableCollider(WidgetObj, false);
        }

        public override void OnDestroy(Navigator nav)
        {
			// Looks keys up as 0 to Count-1, which matches the consecutive keys added in
			// initItems.
			for (uint i = 0; i < mHistoryItems.Count; i++) {
				mHistoryItems [i].OnDestroy ();
			}

			mHistoryItems.Clear ();
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {          
			DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> OnRefreshData, time = " + Time.time);

            // Direct cast: data must be the model's HistoryAlbums object.
            PrimaryHistoryModel.HistoryAlbums albums = (PrimaryHistoryModel.HistoryAlbums) data;

			int num = 3;

			// Every slot gets the same album set, including the "more" slot.
			for (uint i = 0; i < num; i++)
            {
				if (mHistoryItems [i] != null) 
				{
					mHistoryItems [i].OnRefreshData (albums);
				}          
            }
        }

        private void RequestHistoryRecord(Navigator nav)
        {           
            DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> RequestHistoryRecord, time = " + Time.time);

            IWidgetModel widgetModel = WidgetModelMgr.GetWidgetModel(WidgetType.PrimaryHistory, PageType.Recommend);
            // The model runs its work as queued background tasks, so this returns before any data
            // is available.
            widgetModel.RequestWidgetData(nav, WidgetType.PrimaryHistory, null);     
        }
            
        private void OnLoginSuccess(object param)
        {
			DordatorLog.LogKeyInfo("PrimaryHistoryCtrl >>>>>> OnLoginSuccess -----param = " + param);

			if ((this.mWidgetObj != null) && this.mWidgetObj.activeInHierarchy) //当前界面才执行该操作
			{
				RequestHistoryRecord (mNavigator);
			}
        }
    }
}
