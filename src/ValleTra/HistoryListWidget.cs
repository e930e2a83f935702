using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ValleTra.ThreeD;

namespace ValleTra
{
    /// <summary>
    /// The watch-history page: its tiles (SubHistoryPageItem) are filled, in order, from the
    /// play records, and a tile's play button opens that album in the video page.
    /// </summary>
    public class HistoryListWidget : BaseWidgetCtrl
    {
        private const uint mMaxRecords = 30;

        public JsonData mAtlasJsonData;
        private SubHistoryPageViewer mViewer;

        public override string AbName { get { return HistoryConfig.mListPageAssetBundlebName; } }
        public override string AssetName { get { return HistoryConfig.mHistorySubPagePrefabName; } }
        public override string StatisticsWidgetName { get { return "vr_history_list"; } }
        protected override bool FreezesColliders { get { return true; } }

        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.GetComponent<SubHistoryPageViewer>() ?? mWidgetObj.AddComponent<SubHistoryPageViewer>();
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
            List<UiAlbumAbstract> albums = new List<UiAlbumAbstract>();
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.PrimaryHistory, param =>
            {
                TVApiService api = VRServiceManager.GetTVApiService();
                if (api.GetTotalRecordAlbumCount() == 0)
                {
                    return 0;
                }
                api.QueryRecordAlbum(mMaxRecords);
                qv_album_count count = new qv_album_count();
                int status = api.GetRecordAlbumCount(ref count);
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
                if (WidgetStatus == WidgetStatus.Destroy || mWidgetObj == null)
                {
                    return;
                }
                UpdateItems(albums);
                NotifyCurrentPageWidgetFrameLoaded();
            }, "HistoryListWidget:QueryRecords", null);
        }

        private void UpdateItems(List<UiAlbumAbstract> albums)
        {
            SubHistoryPageItem[] items = mWidgetObj.GetComponentsInChildren<SubHistoryPageItem>(true);
            for (int i = 0; i < items.Length; i++)
            {
                bool filled = i < albums.Count && items[i].UpdateItem(this, albums[i], i);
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
