using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using PlayerLib;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The play page's right label: the episodes of the playing series, a page of buttons at a
    /// time in a SlideView paged by the up and down arrows; a chosen episode plays through the
    /// video page.
    /// </summary>
    public class PlayRightLabelWidget : BaseWidgetCtrl
    {
        private const int EpisodesPerPage = 10;

        private ListEpisodeViewer mViewer;
        private SlideView mSlideView;
        private Navigator mNav;
        private uint mEpisodeCount;

        public override string AbName { get { return PlayRightLabelConfig.AssetBundlebName; } }
        public override string AssetName { get { return PlayRightLabelConfig.AssetName; } }

        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.GetComponent<ListEpisodeViewer>();
            mSlideView = mWidgetObj.GetComponent<SlideView>();
            // This is the ceiling of episodes / 10. For example, 25 episodes give (25 + 9) / 10 =
            // 3 pages, and 0 episodes give 0 pages.
            mSlideView.GetCount = () => (mEpisodeCount + EpisodesPerPage - 1) / EpisodesPerPage;
            mSlideView.OnPreScrollCB = (panel, pageIndex) => FillPage((ListEpisodePage)panel, pageIndex);
            // ButtonUp passes DOWN and ButtonDown passes UP to OnButtonClick. Keep this pairing
            // together with the SlideView's direction handling.
            mViewer.ButtonUp.SetOnSelected(VRInput.SwipeDirection.DOWN, param => mSlideView.OnButtonClick((VRInput.SwipeDirection)param));
            mViewer.ButtonDown.SetOnSelected(VRInput.SwipeDirection.UP, param => mSlideView.OnButtonClick((VRInput.SwipeDirection)param));
            foreach (ListEpisodePage page in mViewer.Pages)
            {
                for (int i = 0; i < page.Buttons.Count; i++)
                {
                    // A button's parameter is its index within its page. The page offset is added
                    // from mSlideView.PageIndex at click time.
                    page.Buttons[i].SetOnSelected(i, OnClickEpisode);
                }
            }
        }

        public override void OnShow(Navigator nav)
        {
            mNav = nav;
            // The count is set to zero before the request, so a previous series' episodes are
            // never listed while loading.
            SetEpisodeCount(0);
            VideoParam param = VideoPlayWidgetCtrl.GetVodParam(nav);
            // Episodes are listed for online VOD only.
            mWidgetObj.SetActive(param != null);
            if (param == null)
            {
                return;
            }
            uint chnId = param.albumAbstract.chnId;
            ulong qpId = param.albumAbstract.qpId;
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.VideoPlay, (object taskParam) =>
            {
                qv_album_info info = new qv_album_info();
                int status = 0;
                // A failed lookup or a non-series album gives 0, which hides every button.
                return VRServiceManager.GetTVApiService().GetDetailedAlbumInfo(chnId, qpId, ref info, ref status) && info.isSeries ? info.tvCount : 0u;
            }, (handle, taskStatus, result) =>
            {
                // Results for an earlier show, or arriving after OnDestroy, are dropped.
                if (nav == mNav && result != null)
                {
                    SetEpisodeCount((uint)result);
                }
            }, "PlayRightLabelWidget.GetDetailedAlbumInfo");
        }

        public override void OnDestroy(Navigator nav)
        {
            mNav = null;
        }

        private void SetEpisodeCount(uint count)
        {
            mEpisodeCount = count;
            // The slide view is reset before page 0 is filled, so each new count starts again at
            // the first page.
            mSlideView.Reset();
            FillPage(mViewer.Pages[0], 0);
        }

        private void FillPage(ListEpisodePage page, uint pageIndex)
        {
            for (int i = 0; i < page.Buttons.Count; i++)
            {
                // For example, on page 2 button 3 is episode index 23 and shows the label "24".
                uint episode = pageIndex * EpisodesPerPage + (uint)i;
                page.Buttons[i].gameObject.SetActive(episode < mEpisodeCount);
                page.Buttons[i].transform.FindChild("Text").GetComponent<Text>().text = (episode + 1).ToString();
            }
        }

        private void OnClickEpisode(object param)
        {
            VideoPlayData playData = VideoPlayWidgetCtrl.GetFullVideoInfoData(mNav);
            // This is a 0-based episode index. The guess-like list passes -1 in this position.
            int episode = (int)mSlideView.PageIndex * EpisodesPerPage + (int)param;
            UiVideoSrcStatistic.VideoSrcStatistic src = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.split_play_episodes,
                StatisticDict.VideoSourceL2.split_play_episodes.ToString(), CurrentPageCtrl.StatisticsPageName, BLOCK.VR_DetailPage_Widget);
            VideoPlayData.VideoInfoData video = new VideoPlayData.VideoInfoData(playData.InputVideoInfoData.AlbumAbstract,
                VideoPlayWidgetCtrl.VideoSourceType2PlayType(playData.VideoParam.playType), src, episode, -1);
            PageCtrlManager.GetInstance().ShowPage(new Navigator(mNav.destView, mNav.destPage, mNav.destView, mNav.destPage, WidgetType, video, false), true);
        }
    }
}
