using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Wellalia;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The home page's recommend list. The BroadcastShowPage message of a shown page names its
    /// recommend card (CurrentCard); the widget then asks its model, step by step, for the server
    /// time, the card's content, its count, each poster's album and each thumbnail, and fills the
    /// posters (the slots "list/poster0".."list/poster3") as the answers come. The arrows and a
    /// swipe page through the card four items at a time; a poster's click plays its album.
    /// </summary>
    public class PrimaryRecommendWidget : BaseWidgetCtrl
    {
        private const int PosterCount = 4;
        /// <summary>
        /// This field is static, so the last BroadcastShowPage carrying a Module201 card sets it
        /// for every instance. OnClickPoster and StatisticsWidgetName read it.
        /// </summary>
        public static qv_card_info CurrentCard;

        private PrimaryRecommendWidgetViewer mViewer;
        private PrimaryRecommendModel mModel;
        private Navigator mNav;
        private bool mHasCard;
        private int mPage;

        public override string AbName { get { return "2.0_primary_recommend"; } }
        public override string AssetName { get { return "primaryRecommend"; } }
        /// <summary>
        /// The name stays empty until this instance has received a card.
        /// </summary>
        public override string StatisticsWidgetName { get { return mHasCard ? CurrentCard.block : string.Empty; } }
        protected override bool FreezesColliders { get { return true; } }

        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.GetComponent<PrimaryRecommendWidgetViewer>() ?? mWidgetObj.AddComponent<PrimaryRecommendWidgetViewer>();
            mModel = WidgetModelMgr.GetWidgetModel(WidgetType.PrimaryRecommend, nav.destPage) as PrimaryRecommendModel;
            for (int i = 0; i < PosterCount; i++)
            {
                GameObject poster = mWidgetObj.transform.FindChild("list/poster" + i).gameObject;
                // The poster object itself is the click parameter. It is the key into the model's
                // per-poster dictionaries.
                AddButton(poster, poster, OnClickPoster);
            }
            AddButton(mViewer.UpArrow, -1, param => TurnPage((int)param));
            AddButton(mViewer.DownArrow, 1, param => TurnPage((int)param));
            // Registered here and unregistered in OnDestroy. Swipes also arrive while the widget
            // is hidden, so OnGlobalSwipe checks the status.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, OnGlobalSwipe);
        }

        public override void OnDestroy(Navigator nav)
        {
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, OnGlobalSwipe);
        }

        private void OnGlobalSwipe(object dir)
        {
            if (WidgetStatus != WidgetStatus.Show)
            {
                return;
            }
            // Swiping up goes to the next page and swiping down to the previous one. Other
            // directions are ignored.
            switch ((VRInput.SwipeDirection)dir)
            {
                case VRInput.SwipeDirection.UP:
                    TurnPage(1);
                    break;
                case VRInput.SwipeDirection.DOWN:
                    TurnPage(-1);
                    break;
            }
        }

        private void TurnPage(int step)
        {
            int page = mPage + step;
            // A page is accepted only if its first item exists. With 10 items, pages 0..2 are
            // allowed.
            if (page < 0 || page * PosterCount >= mModel.mTotalCount)
            {
                return;
            }
            mPage = page;
            ShowPosters();
        }

        private void ShowPosters()
        {
            GameObject[] posters = mViewer.ListItems;
            for (int i = 0; i < posters.Length; i++)
            {
                int index = mPage * PosterCount + i;
                posters[i].SetActive(index < mModel.mTotalCount);
                if (index < mModel.mTotalCount)
                {
                    if (posters[i].GetComponent<DataItem>() == null)
                    {
                        posters[i].AddComponent<DataItem>();
                    }
                    // One request per shown poster. The poster comes back as Item2 of a
                    // RetrieveOneAlbumData answer.
                    Request(PRDataRequestType.RetrieveOneAlbumData, posters[i], index);
                }
            }
        }

        /// <summary>
        /// param is the poster; it plays its album as a recommend card's slot does.
        /// </summary>
        private void OnClickPoster(object param)
        {
            GameObject poster = (GameObject)param;
            DataItem item;
            // A click on a poster whose album has not arrived yet is ignored.
            if (!mModel.mDataItems.TryGetValue(poster, out item))
            {
                return;
            }
            string page = CurrentPageCtrl.StatisticsPageName;
            var videoSrc = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.home_recommend, StatisticDict.VideoSourceL2.home_recommend.ToString(), page, CurrentCard.block);
            // The reported position is the poster's index on the current page (0..3), not its
            // index across pages.
            VRServiceManager.GetStatisticService().OnRseatPositionClick(page, CurrentCard.block, "vr_play", System.Array.IndexOf(mViewer.ListItems, poster).ToString(), string.Empty, string.Empty);
            ViewMgr.SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.PrimaryRecommend, new VideoPlayData.VideoInfoData(item.AlbumAbstract, VideoPlayData.VideoSourceType.Default, videoSrc));
        }

        public override void OnShow(Navigator nav)
        {
            mNav = nav;
            // No data is requested here. The request chain starts only when a BroadcastShowPage
            // arrives while the widget is shown.
            mPage = 0;
            mWidgetObj.SetActive(true);
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            List<qv_card_info> cards = messageData.param as List<qv_card_info>;
            if (messageData.messageKey != WidgetMessageKey.BroadcastShowPage || cards == null)
            {
                return;
            }
            // Only the first Module201 card is taken. A message without one leaves the previous
            // card in place.
            int index = cards.FindIndex(card => card.module == CardUtils.Module201);
            if (index < 0)
            {
                return;
            }
            CurrentCard = cards[index];
            mHasCard = true;
            if (WidgetStatus == WidgetStatus.Show)
            {
                Request(PRDataRequestType.RetrieveCurrentTime, null, null);
            }
        }

        /// <summary>
        /// item2 and item3 travel in the tuple and come back as Item2 and Item3 of the answer.
        /// </summary>
        private void Request(PRDataRequestType type, object item2, object item3)
        {
            if (mModel != null)
            {
                mModel.RequestWidgetData(mNav, WidgetType.PrimaryRecommend, new WellaliaTuple<PRDataRequestType, object, object>(type, item2, item3));
            }
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
            var result = data as WellaliaTuple<PRDataRequestType, object, object>;
            // Answers that arrive while the widget is hidden are dropped.
            if (result == null || mViewer == null || WidgetStatus == WidgetStatus.Hide)
            {
                return;
            }
            // Each answer triggers the next request in order: time, recommend content, count, one
            // album per poster, then its thumbnail.
            switch (result.Item1)
            {
                case PRDataRequestType.RetrieveCurrentTime:
                    mModel.SetPreviousTime();
                    Request(PRDataRequestType.RetrieveQueryRecommend, null, null);
                    break;
                case PRDataRequestType.RetrieveQueryRecommend:
                    mModel.ResetData();
                    Request(PRDataRequestType.RetrieveTotalCount, null, null);
                    break;
                case PRDataRequestType.RetrieveTotalCount:
                    // Item2 is unboxed as int first, because unboxing a boxed int straight to uint
                    // throws InvalidCastException.
                    mModel.mTotalCount = (uint)(int)result.Item2;
                    mViewer.ListSwither.SetActive(true);
                    // A smaller new count can leave the current page past the end. For example,
                    // page 2 (items 8..11) with 6 items falls back to page 0.
                    if (mPage * PosterCount >= mModel.mTotalCount)
                    {
                        mPage = 0;
                    }
                    ShowPosters();
                    break;
                case PRDataRequestType.RetrieveOneAlbumData:
                    FillPoster((GameObject)result.Item2);
                    Request(PRDataRequestType.RetrieveThumbnail, result.Item2, null);
                    // The page is notified after each album answer, not once per page.
                    NotifyCurrentPageWidgetFrameLoaded();
                    break;
                case PRDataRequestType.RetrieveThumbnail:
                    ((GameObject)result.Item2).GetComponent<RawImage>().texture = (Texture)result.Item3;
                    break;
                case PRDataRequestType.RetrieveNetworkUnreachable:
                case PRDataRequestType.RetrieveNetworkError:
                    // A network failure hides the list and shows the message carried in Item2.
                    mViewer.ListSwither.SetActive(false);
                    CurrentPageBaesCtrl.Toast.Show((string)result.Item2);
                    break;
            }
        }

        /// <summary>
        /// Title, badges (pay, 3D/panorama, content type), live status and download button of
        /// one poster, from its model entry.
        /// </summary>
        private void FillPoster(GameObject poster)
        {
            JsonData content;
            if (!mModel.mGameObjectContent.TryGetValue(poster, out content))
            {
                return;
            }
            SetText(poster, "nameText", content, PrimaryRecommendModel.Key_Title);
            SetBadge(poster, "cornerPayType", content, PrimaryRecommendModel.Key_Paytype);
            SetBadge(poster, "corner3DType", content, PrimaryRecommendModel.Key_PanaramaType);
            SetBadge(poster, "cornerContent", content, PrimaryRecommendModel.Key_ContentType);
            SetText(poster, "cornerLiveTime", content, PrimaryRecommendModel.Key_LiveStr);
            SetText(poster, "tipText", content, PrimaryRecommendModel.Key_Update);
            DownloadIconStatus status;
            // A poster with no entry keeps the default DownloadIconStatus value.
            mModel.mDownloadStatus.TryGetValue(poster, out status);
            poster.transform.FindChild("download").gameObject.SetActive(status == DownloadIconStatus.DownloadClickable || status == DownloadIconStatus.DownloadNot);
            poster.transform.FindChild("downloading").gameObject.SetActive(status == DownloadIconStatus.Downloading);
            poster.transform.FindChild("downloaded").gameObject.SetActive(status == DownloadIconStatus.DownloadFinish);
        }

        private static void SetText(GameObject poster, string child, JsonData content, string key)
        {
            // A missing key, or content that is not a JSON object, blanks and hides the text.
            bool has = content.IsObject && content.Keys.Contains(key);
            Text text = poster.transform.FindChild(child).GetComponent<Text>();
            text.text = has ? (string)content[key] : string.Empty;
            text.gameObject.SetActive(has);
        }

        private static void SetBadge(GameObject poster, string child, JsonData content, string key)
        {
            bool has = content.IsObject && content.Keys.Contains(key);
            Text text = poster.transform.FindChild(child).GetComponent<Text>();
            // All three badge values are read as ints and named through ContentTypes.
            text.text = has ? PrimaryRecommendModel.GetStringViaEnum((ContentTypes)(int)content[key]) : string.Empty;
            text.gameObject.SetActive(has);
        }
    }
}
