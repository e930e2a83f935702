using System.Runtime.CompilerServices;
using UnityEngine;
using PlayerLib;
using Wellalia;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The play widget of the video pages. The navigator's parameter is the chosen video; the
    /// model works out whether it is a panorama, the matching page (normal, panorama, interactive
    /// or live show) is loaded and plays it, and when it ends the model's next video is played.
    /// </summary>
    public class VideoPlayWidgetCtrl : BaseWidgetCtrl
    {
        /// <summary>
        /// Progress and Stop are the two kinds of video info this widget's callers tell apart.
        /// </summary>
        public enum VideoInfoType
        {
            Progress,
            Stop,
        }

        /// <summary>
        /// Each input VideoInfoData instance maps to one VideoPlayData, built on first request and
        /// kept only while that input is reachable. Repeated calls with the same navigator
        /// parameter therefore share one VideoParam, so edits to it stick.
        /// </summary>
        private static readonly ConditionalWeakTable<VideoPlayData.VideoInfoData, VideoPlayData> sPlayData = new ConditionalWeakTable<VideoPlayData.VideoInfoData, VideoPlayData>();
        private static SubVideoPage sCurrentPage;

        private Navigator mNavigator;
        private VideoPageLoader mLoader;
        private SubVideoPage mPage;

        public static SubVideoPage CurrentPage { get { return sCurrentPage; } }

        public override string StatisticsWidgetName { get { return BLOCK.VR_PLAYER_NEW; } }

        /// <summary>
        /// Null when the navigator is null or its parameter is not a VideoInfoData.
        /// </summary>
        public static VideoPlayData GetFullVideoInfoData(Navigator nav)
        {
            var input = nav != null ? nav.param as VideoPlayData.VideoInfoData : null;
            return input != null ? sPlayData.GetValue(input, info => new VideoPlayData(info)) : null;
        }

        public static VideoParam GetVideoParam(Navigator nav)
        {
            var playData = GetFullVideoInfoData(nav);
            return playData != null ? playData.VideoParam : null;
        }

        /// <summary>
        /// The playing video's parameters when it is online VOD, else null.
        /// </summary>
        public static VideoParam GetVodParam(Navigator nav)
        {
            VideoParam param = GetVideoParam(nav);
            return param != null && param.playCategory == PlayCategory.Dordator && param.dordatorPlayType == DordatorPlayType.Vod ? param : null;
        }

        public static UiAlbumAbstract GetVideoAlbumAbstract(Navigator nav)
        {
            var playData = GetFullVideoInfoData(nav);
            // Without play data this returns an empty abstract rather than null, so callers can
            // read its fields directly.
            return playData != null ? playData.InputVideoInfoData.AlbumAbstract : new UiAlbumAbstract();
        }

        /// <summary>
        /// History and Related map to their own source types; every other play type maps to
        /// Default.
        /// </summary>
        public static VideoPlayData.VideoSourceType VideoSourceType2PlayType(PlayType playType)
        {
            switch (playType)
            {
                case PlayType.History: return VideoPlayData.VideoSourceType.HistoryVideo;
                case PlayType.Related: return VideoPlayData.VideoSourceType.RelatedVideo;
                default: return VideoPlayData.VideoSourceType.Default;
            }
        }

        public static string GetLogListStr(object[] list)
        {
            // Empty or null lists give an empty string. Otherwise the list is joined after a
            // separator, e.g. {1, "a"} gives " : 1, a".
            return list == null || list.Length == 0 ? string.Empty : " : " + string.Join(", ", list);
        }

        private VideoPlayWidgetModel Model
        {
            // The model is looked up per call from the navigator's destination page, so mNavigator
            // must be set first.
            get { return (VideoPlayWidgetModel)WidgetModelMgr.GetWidgetModel(WidgetType.VideoPlay, mNavigator.destPage); }
        }

        public override void OnShow(Navigator nav)
        {
            LOG("OnShow : " + nav + ", " + (nav != null ? nav.param : null));
            // A navigator without video info returns before UnloadPage, so any page already
            // playing keeps playing.
            if (GetFullVideoInfoData(nav) == null)
            {
                return;
            }
            UnloadPage();
            mNavigator = nav;
            var playData = GetFullVideoInfoData(nav);
            var param = playData.VideoParam;
            // Only online videos that are not local files and have a nonzero qpId fetch album
            // details first. All others request the current video straight away.
            if (param.playCategory != PlayCategory.Dordator || playData.InputVideoInfoData.IsLocalFile || param.albumInfo.qpId == 0)
            {
                Model.RequestWidgetData(nav, WidgetType.VideoPlay, VideoPlayWidgetModel.RequestType.CurrentVideo);
                return;
            }
            // The album's details (series, episode count, type) come from the content API first.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.VideoPlay, (object taskParam) =>
            {
                var albumInfo = param.albumInfo;
                int status = 0;
                if (VRServiceManager.GetTVApiService().GetDetailedAlbumInfo(param.albumInfo.chnId, param.albumInfo.qpId, ref albumInfo, ref status))
                {
                    // This writes into the cached VideoParam, so LoadPage and the player later see
                    // the detailed album. If the lookup fails, the original album info is kept.
                    param.albumInfo = albumInfo;
                }
                LOG("GetDetailedAlbumInfo : " + status + ", " + albumInfo.isSeries + ", " + albumInfo.tvCount);
                return null;
            }, (handle, taskStatus, result) => Model.RequestWidgetData(nav, WidgetType.VideoPlay, VideoPlayWidgetModel.RequestType.CurrentVideo), "VideoPlayWidgetCtrl.GetDetailedAlbumInfo");
        }

        public override void OnHide(Navigator nav)
        {
            UnloadPage();
        }

        public override void OnDestroy(Navigator nav)
        {
            UnloadPage();
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
            // For CurrentVideo, Item2 is the model's panorama flag. For NextVideo, it is the next
            // video's info or null.
            var info = (WellaliaTuple<VideoPlayWidgetModel.RequestType, object>)data;
            // Data that arrives before any video navigator was shown, or without a request
            // parameter, is dropped.
            if (mNavigator == null || requestInfo.param == null)
            {
                return;
            }
            if (info.Item1 == VideoPlayWidgetModel.RequestType.CurrentVideo)
            {
                LoadPage((bool)info.Item2);
            }
            else if (info.Item2 != null)
            {
                PlayNext((VideoPlayData.VideoInfoData)info.Item2);
            }
        }

        /// <summary>
        /// Called by the page loader once the page's objects exist. The static current page lets
        /// other code reach the playing page.
        /// </summary>
        internal void OnVideoPageLoaded(SubVideoPage page, GameObject[] pageObjs)
        {
            LOG("OnVideoPageLoaded : " + page.GetType().Name);
            mPage = page;
            sCurrentPage = page;
            // The page reports completion to OnVideoCompleted. Its other callback leaves the view
            // through ViewMgr.AutoBack.
            page.Play(GetFullVideoInfoData(mNavigator), pageObjs, OnVideoCompleted, () => ViewMgr.AutoBack());
            NotifyCurrentPageWidgetFrameLoaded();
        }

        private void LoadPage(bool isPanorama)
        {
            var param = GetVideoParam(mNavigator);
            var resMgr = ScriptManager.GetInstance().ResMgr;
            // The order decides overlaps: a live show wins over interactive, and interactive over
            // panorama.
            if (param.dordatorPlayType == DordatorPlayType.LiveChat)
            {
                mLoader = new SubLanlarioPageLoader(this, resMgr);
            }
            else if (param.albumInfo.isInteract > 0)
            {
                mLoader = new SubInteractivePageLoader(this, resMgr);
            }
            else if (isPanorama)
            {
                mLoader = new SubPanoramaPageLoader(this, resMgr);
            }
            else
            {
                mLoader = new SubVideoPageLoader(this, resMgr);
            }
            LOG("LoadPage : " + mLoader.GetType().Name);
            mLoader.LoadResource();
        }

        private void OnVideoCompleted()
        {
            Model.RequestWidgetData(mNavigator, WidgetType.VideoPlay, VideoPlayWidgetModel.RequestType.NextVideo);
        }

        /// <summary>
        /// This reopens the same view and page with the next video as parameter, so OnShow unloads
        /// the finished page and loads the new one.
        /// </summary>
        private void PlayNext(VideoPlayData.VideoInfoData nextVideo)
        {
            LOG("PlayNext : " + nextVideo + ", " + Model.NextVideoName);
            PageCtrlManager.GetInstance().ShowPage(new Navigator(mNavigator.destView, mNavigator.destPage, mNavigator.destView, mNavigator.destPage, WidgetType.VideoPlay, nextVideo, false), true);
        }

        private void UnloadPage()
        {
            if (mLoader != null)
            {
                mLoader.Unload();
                mLoader = null;
            }
            // The static current page is cleared only if it is this widget's page, so another
            // widget's page stays current.
            if (sCurrentPage == mPage)
            {
                sCurrentPage = null;
            }
            mPage = null;
        }
    }
}
