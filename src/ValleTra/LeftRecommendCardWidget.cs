/*
 * Shows a recommendation card on a page. A page broadcast picks the card description whose module
 * matches ModuelID and asks the page to show the widget. Each show clears the item controllers and
 * queues a TV API query: the first delegate sets layout-specific extra parameters and chooses
 * between a cached or a server query, and the second reads one album per item by index, then fills
 * or hides that item. mCardInfo is shared state: OnMessage must set it before OnShow,
 * StatisticsWidgetName or UpdateContent read its members.
 */
namespace ValleTra
{
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using ValleTra.ThreeD;
    using VRStandardAssets.Utils;

    public class LeftRecommendCardWidget : BaseWidgetCtrl, ICard
    {
        private LeftRecommendCardView mViewer;
        protected qv_card_info mCardInfo;

        public override string StatisticsWidgetName { get { return mCardInfo.block; } }
        public override string AbName { get { return "2.0_primary_recommend"; } }
        public override string AssetName { get { return "letftRecommendPoster"; } }

        /// <summary>
        /// UpdateContent iterates the view added here, so OnCreate must run before any show.
        /// </summary>
        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.AddComponent<LeftRecommendCardView>();
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
            UpdateContent();
        }

        public override void OnHide(Navigator nav)
        {
            WidgetObj.SetActive(false);
        }

        public override void OnFreeze(Navigator nav)
        {
            UnityEngine.Util.SetCollider(mWidgetObj, false, false);
        }

        public override void OnUnFreeze(Navigator nav)
        {
            UnityEngine.Util.SetCollider(mWidgetObj, true, false);
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {

        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            switch (messageData.messageKey)
            {
                case WidgetMessageKey.BroadcastShowPage:
                    List<qv_card_info> infos = messageData.param as List<qv_card_info>;
                    // A missing or differently typed param gives null through 'as', and the
                    // message is then ignored.
                    if (infos != null)
                    {
                        foreach(var info in infos)
                        {
                            // Only the first matching entry is taken; when none matches, mCardInfo
                            // keeps its previous value and the widget is not shown.
                            if(info.module== ModuelID())
                            {
                                mCardInfo = info;
                                CurrentPageBaesCtrl.ShowWidget(WidgetType);
                                break;
                            }
                        }
                    
                    }
                    break;
            }
        
        }

        public void UpdateContent()
        {
            // Items are cleared before the query, so they stay empty if the query result is not 0.
            foreach(RecommendItemCtrl item in mViewer.Items)
            {
                item.ClearCard();
            }


            // Each card stores its own query time (LeftRecommendQueryTime, RightRecommendQueryTime),
            // renewed when missing or past the 6 second window, as this show then asks the server.
            string timeKey = WidgetType + "QueryTime";
            DateTime startQueryTime = DateTime.Now;
            if (PlayerPrefs.HasKey(timeKey))
            {
                // The stored string was written with DateTime.Now.ToString(), and Parse reads it
                // back in the same current-culture format.
                startQueryTime = DateTime.Parse(PlayerPrefs.GetString(timeKey));
            }
            if (!PlayerPrefs.HasKey(timeKey) || (DateTime.Now - startQueryTime).TotalSeconds >= 6)
            {
                PlayerPrefs.SetString(timeKey, DateTime.Now.ToString());
            }
            // startQueryTime keeps the stored value even when the key was just renewed, so the
            // task sees the old age. If the value was stored 10 s ago, 10 >= 6, so the key is
            // reset and the server is queried. If it was stored 4 s ago, the key stays and a
            // cached card is read. With no key, the age is about 0, so cache is used if present.
            DateTime curTime = DateTime.Now;
            // The time and item count are captured before queueing, so the task measures age
            // against show time and asks for exactly as many entries as there are item
            // controllers.
            int itemCount = mViewer.Items.Count;
           VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, 
               (object param) => {

                   // Only these three layouts set Lanlario extra parameters before the query,
                   // starting from the platform string.
                   if (mCardInfo.dataLayout == MTVLayout.PermanentCollection || mCardInfo.dataLayout == MTVLayout.LanlarioVRLive || mCardInfo.dataLayout == MTVLayout.Folanch)
                   {
                       qv_lanlario_vrbke_extra_params ex = new qv_lanlario_vrbke_extra_params();
                       ex.platform = TVApiUtil.GetPlatformString();
                       if (mCardInfo.dataLayout == MTVLayout.Folanch)
                       {
                           //三方版的
                           if (VRServiceManager.GetLoginService().IsLogin())
                           {
                               ex.authcookie = VRServiceManager.GetLoginService().GetAuthCookie();
                           }
                       }
                       VRServiceManager.GetTVApiService().SetVRLanlarioExtraParams(ref ex);
                   }
                   qv_query_count cnt = new qv_query_count();
                   int ret;
                   if(VRServiceManager.GetTVApiService().CheckCardContentHaveCache(0, mCardInfo.cardID, 0))
                   {
                       if ((curTime - startQueryTime).TotalSeconds < 6)
                       {
                           ret = VRServiceManager.GetTVApiService().QueryCardContensWithCache(mCardInfo.dataLayout, mCardInfo.cardID, 0, 0, itemCount, ref cnt);
                       }
                       else
                       {
                           ret = VRServiceManager.GetTVApiService().QueryCardContensFromServer(mCardInfo.dataLayout, mCardInfo.cardID, 0, 0, itemCount, ref cnt);
                       }
                   }
                   else
                   {
                       ret = VRServiceManager.GetTVApiService().QueryCardContensFromServer(mCardInfo.dataLayout, mCardInfo.cardID, 0, 0, itemCount, ref cnt);
                   }
                   
                   return ret;
               },
               (handle, status, param) => {

                   // Items are filled only when param is 0; any other value leaves every item
                   // cleared.
                   if((int)param == 0)
                   {
                       int itemindex = 0;
                       foreach (RecommendItemCtrl item in mViewer.Items)
                       {
                           UiAlbumAbstract an = new UiAlbumAbstract();
                           int ret = -1;
                           // The getter must match the layout used for the query. Every layout not
                           // named here, including PermanentCollection, uses the generic Lanlario
                           // getter.
                           if (mCardInfo.dataLayout == MTVLayout.Group)
                           {
                               ret = VRServiceManager.GetTVApiService().GetCardContentAlbumNormal(mCardInfo.cardID, itemindex, ref an);
                           }
                           else if (mCardInfo.dataLayout == MTVLayout.LanlarioVRLive)
                           {
                               //奇秀直播类
                               ret = VRServiceManager.GetTVApiService().GetContentLanlarioVrlive(mCardInfo.cardID, itemindex, ref an);
                           }
                           else if (mCardInfo.dataLayout == MTVLayout.Folanch)
                           {//奇秀三方版
                               ret = VRServiceManager.GetTVApiService().GetContentLanlarioFolanch(mCardInfo.cardID, itemindex, ref an);
                           }
                           else
                           {
                               ret = VRServiceManager.GetTVApiService().GetCardContentLanlario(mCardInfo.cardID, itemindex, ref an);
                           }
                           
                            // A non-zero getter result hides just that item, so a card can show
                            // fewer items than controllers. itemindex still advances, so later
                            // items keep their positions.
                            if(ret == 0)
                           {
                               item.UpdateContent(an, CurrentPageCtrl.StatisticsPageName, itemindex, mCardInfo, WidgetType);
                               item.SetVisible(true);
                           }
                           else
                           {
                               item.SetVisible(false);
                           }
                           itemindex++;
                          
                       }

                   }
               },
                string.Empty
           );

            
        }

        /// <summary>
        /// Subclasses override this to pick a different module's card from the BroadcastShowPage
        /// list.
        /// </summary>
        public virtual int ModuelID()
        {
            return CardUtils.Module202;
        }
        public override void OnDestroy(Navigator nav)
        {
          
        }
    }
}
