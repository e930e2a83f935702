using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ValleTra.ThreeD;
using VRStandardAssets.Utils;

namespace ValleTra
{
    /// <summary>
    /// The watch-history page: its tiles (SubHistoryPageItem, in the viewer's rows) are filled, in
    /// order, from the play records, a page of tiles at a time that a swipe turns, and a tile's
    /// play button opens that album in the video page.
    /// </summary>
    public class HistoryListWidget : BaseWidgetCtrl
    {
        /// <summary>
        /// At most 30 play records are queried per show.
        /// </summary>
        private const uint mMaxRecords = 30;

        public JsonData mAtlasJsonData;
        private SubHistoryPageViewer mViewer;
        private List<UiAlbumAbstract> mAlbums;
        private int mPage;

        public override string AbName { get { return HistoryConfig.mListPageAssetBundlebName; } }
        public override string AssetName { get { return HistoryConfig.mHistorySubPagePrefabName; } }
        public override string StatisticsWidgetName { get { return "vr_history_list"; } }
        protected override bool FreezesColliders { get { return true; } }

        public override void OnCreate(Navigator nav)
        {
            // The viewer calls UpdateItems through mStartAction. Until the records have loaded,
            // that call returns at once.
            mViewer = mWidgetObj.GetComponent<SubHistoryPageViewer>() ?? mWidgetObj.AddComponent<SubHistoryPageViewer>();
            mViewer.mStartAction = UpdateItems;
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, OnGlobalSwipe);
        }

        public override void OnDestroy(Navigator nav)
        {
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, OnGlobalSwipe);
        }

        private void OnGlobalSwipe(object dir)
        {
            // Swipes are ignored while the page is hidden or before the first query has finished.
            if (WidgetStatus != WidgetStatus.Show || mAlbums == null)
            {
                return;
            }
            int page = mPage;
            switch ((VRInput.SwipeDirection)dir)
            {
                case VRInput.SwipeDirection.UP:
                    page++;
                    break;
                case VRInput.SwipeDirection.DOWN:
                    page--;
                    break;
            }
            // UP moves to the next page, DOWN to the previous one, and any other direction leaves
            // the page unchanged. A page is accepted only if it starts inside the records. With 30
            // records and 8 tiles, pages 0 to 3 are valid and page 4, starting at 32, is refused.
            if (page != mPage && page >= 0 && page * mViewer.ItemCount < mAlbums.Count)
            {
                mPage = page;
                UpdateItems();
            }
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
            // Filled on the pool thread. The widget sees the list only in the completion callback.
            List<UiAlbumAbstract> albums = new List<UiAlbumAbstract>();
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.PrimaryHistory, param =>
            {
                TVApiService api = VRServiceManager.GetTVApiService();
                if (api.GetTotalRecordAlbumCount() == 0)
                {
                    // With no records the query is skipped. The callback still publishes the empty
                    // list, so every tile is hidden.
                    return 0;
                }
                api.QueryRecordAlbum(mMaxRecords);
                qv_album_count count = new qv_album_count();
                int status = api.GetRecordAlbumCount(ref count);
                // A failed count yields no albums. A record whose info lookup fails is skipped, so
                // later records move up one index.
                for (uint i = 0; status == 0 && i < count.count; i++)
                {
                    UiAlbumAbstract album = new UiAlbumAbstract();
                    if (api.GetRecordAlbumInfo(i, ref album) == 0)
                    {
                        albums.Add(album);
                    }
                }
                return status;
            }, (handle, status, result) =>
            {
                // The widget may have been destroyed while the query ran.
                if (WidgetStatus == WidgetStatus.Destroy || mWidgetObj == null)
                {
                    return;
                }
                mAlbums = albums;
                mPage = 0;
                UpdateItems();
                NotifyCurrentPageWidgetFrameLoaded();
            }, "HistoryListWidget:QueryRecords", null);
        }

        /// <summary>
        /// The tiles of the viewer's rows, in order, show the current page of records.
        /// </summary>
        private void UpdateItems()
        {
            if (mAlbums == null)
            {
                return;
            }
            List<SubHistoryPageItem> items = new List<SubHistoryPageItem>();
            // Tiles are collected row by row in the enumeration order of mPageItems.Values. Tile i
            // shows record mPage * ItemCount + i, so on page 2 with 8 per page, tile 3 shows
            // record 19.
            foreach (List<GameObject> line in mViewer.mPageItems.Values)
            {
                items.AddRange(line.ConvertAll(tile => tile.GetComponent<SubHistoryPageItem>()));
            }
            for (int i = 0; i < items.Count; i++)
            {
                int index = mPage * mViewer.ItemCount + i;
                // A tile past the last record, or one whose UpdateItem fails, is hidden and its
                // DataItem disabled. OnClickPlay relies on that flag.
                bool filled = index < mAlbums.Count && items[i].UpdateItem(this, mAlbums[index], index);
                DataItem data = items[i].GetComponent<DataItem>();
                if (data != null)
                {
                    data.Enable = filled;
                }
                items[i].gameObject.SetActive(filled);
            }
        }

        /// <summary>
        /// param is the tile's GameObject, holding the DataItem of its album.
        /// </summary>
        public void OnClickPlay(object param)
        {
            GameObject tile = param as GameObject;
            DataItem data = tile != null ? tile.GetComponent<DataItem>() : null;
            // A disabled DataItem marks a tile that shows no record, so the click does nothing.
            if (data == null || !data.Enable)
            {
                return;
            }
            UiVideoSrcStatistic.VideoSrcStatistic src = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD,
                StatisticDict.VideoSourceL2.split_history_list, StatisticDict.VideoSourceL2.split_history_list.ToString(), CurrentPageCtrl.StatisticsPageName, StatisticsWidgetName);
            VideoPlayData.VideoInfoData videoInfo = new VideoPlayData.VideoInfoData(data.AlbumAbstract, VideoPlayData.VideoSourceType.HistoryVideo, src, -1, -1);
            ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.HistoryList, videoInfo);
        }
    }
}
