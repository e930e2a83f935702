using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using PlayerLib;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The play page's left label: the guess-like albums of the playing video, NUM4 posters a
    /// page, paged by the arrows. Clicks are counted through PlayLikeListPingback, and a chosen
    /// album plays through the video page.
    /// </summary>
    public class PlayLikeListWidget : BaseWidgetCtrl
    {
        private readonly List<UiAlbumAbstract> mAlbums = new List<UiAlbumAbstract>();
        private GameObject[] mContents;
        private Navigator mNav;
        private int mPage;

        public override string AbName { get { return PlayLikeListConfig.AssetBundleName; } }
        public override string AssetName { get { return PlayLikeListConfig.AssetPrefabName; } }
        public override string StatisticsWidgetName { get { return BLOCK.VR_Play_Lick_Widget; } }

        public override void OnCreate(Navigator nav)
        {
            // Each slot's index is its click parameter. A slot shows the album at page * slot
            // count + slot index.
            mContents = PlayLikeUIUtil.GetObjs(PlayLikeTag.ContentRoot, mWidgetObj, PlayLikeUIUtil.NUM4);
            for (int i = 0; i < mContents.Length; i++)
            {
                PlayLikeUIUtil.GetImageButton(PlayLikeTag.PlayBtn, mContents[i]).SetOnSelected(i, OnClickItem);
            }
            GameObject label = PlayLikeUIUtil.GetObjs(PlayLikeTag.Label, mWidgetObj, 1)[0];
            PlayLikeUIUtil.GetObjs(PlayLikeTag.Title, mWidgetObj, 1)[0].GetComponent<Text>().text = "猜你喜欢";
            // Clicking the label is counted and always returns to the first page.
            label.GetComponent<ImageButton>().SetOnSelected(null, param =>
            {
                PlayLikeListPingback.LabelClick(PlayLeftType.GuessLike);
                ShowPage(0);
            });
            // The arrows pass the step that is added to mPage: -1 for up, 1 for down.
            PlayLikeUIUtil.GetImageButton(PlayLikeTag.Up, mWidgetObj).SetOnSelected(-1, OnClickArrow);
            PlayLikeUIUtil.GetImageButton(PlayLikeTag.Down, mWidgetObj).SetOnSelected(1, OnClickArrow);
        }

        public override void OnShow(Navigator nav)
        {
            mNav = nav;
            // The old albums are dropped and page 0 is shown before the request. With an empty
            // list every slot is hidden, so the previous video's albums never show while loading.
            mAlbums.Clear();
            ShowPage(0);
            VideoParam param = VideoPlayWidgetCtrl.GetVodParam(nav);
            // Guess-like albums exist for online VOD only.
            mWidgetObj.SetActive(param != null);
            if (param == null)
            {
                return;
            }
            PlayLikeUIUtil.GetObj(PlayLikeTag.LoadPanel, mWidgetObj).SetActive(true);
            PlayLikeUIUtil.GetObj(PlayLikeTag.BlankPanel, mWidgetObj).SetActive(false);
            uint chnId = param.albumAbstract.chnId;
            ulong qpId = param.albumAbstract.qpId;
            // The task captures only chnId and qpId. It fills its own list, and mAlbums is touched
            // only in the completion callback.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.VideoPlay, (object taskParam) =>
            {
                List<UiAlbumAbstract> albums = new List<UiAlbumAbstract>();
                int count = 0;
                // A failed count call yields an empty list and the blank panel. An album whose
                // info call fails is skipped, so the list can be shorter than count.
                if (VRServiceManager.GetTVApiService().GetGuessLikeAlbumsCount(chnId, qpId, ref count) == (int)DordatorErrorCodeStatus.OK)
                {
                    for (uint i = 0; i < count; i++)
                    {
                        UiAlbumAbstract album = new UiAlbumAbstract();
                        if (VRServiceManager.GetTVApiService().GetGuessLikeAlbumInfo(i, ref album, false) == (int)DordatorErrorCodeStatus.OK)
                        {
                            albums.Add(album);
                        }
                    }
                }
                return albums;
            }, (handle, taskStatus, result) =>
            {
                // mNav differs when the widget was shown again for another video, or destroyed
                // (mNav null), before the task ended. The stale result is then dropped.
                if (nav != mNav)
                {
                    return;
                }
                if (result != null)
                {
                    mAlbums.AddRange((List<UiAlbumAbstract>)result);
                }
                PlayLikeUIUtil.GetObj(PlayLikeTag.LoadPanel, mWidgetObj).SetActive(false);
                PlayLikeUIUtil.GetObj(PlayLikeTag.BlankPanel, mWidgetObj).SetActive(mAlbums.Count == 0);
                ShowPage(0);
            }, "PlayLikeListWidget.GetGuessLikeAlbums");
        }

        public override void OnDestroy(Navigator nav)
        {
            mNav = null;
        }

        private void ShowPage(int page)
        {
            mPage = page;
            for (int i = 0; i < mContents.Length; i++)
            {
                // For example, with 4 slots page 1 shows albums 4..7. Slots past the end of the
                // list are hidden.
                int index = page * mContents.Length + i;
                mContents[i].SetActive(index < mAlbums.Count);
                if (index < mAlbums.Count)
                {
                    PlayLikeUIUtil.GetText(PlayLikeTag.RightT, mContents[i]).text = mAlbums[index].name;
                    PlayLikeUIUtil.GetText(PlayLikeTag.StageT, mContents[i]).text = PlayLikeDataUtil.GetStageStr(mAlbums[index]);
                }
            }
        }

        private void OnClickArrow(object param)
        {
            int page = mPage + (int)param;
            // A page is accepted only if its first album exists. With 9 albums and 4 slots, pages
            // 0..2 are allowed, and page 3 starting at 12 is refused.
            if (page < 0 || page * mContents.Length >= mAlbums.Count)
            {
                return;
            }
            // Only the forward arrow is counted.
            if ((int)param > 0)
            {
                PlayLikeListPingback.ArrowClick(PlayLeftType.GuessLike);
            }
            ShowPage(page);
        }

        private void OnClickItem(object param)
        {
            // ItemClick gets the 1-based position across pages. For example, slot 2 on page 1 with
            // 4 slots gives index 6 and position 7.
            int index = mPage * mContents.Length + (int)param;
            PlayLikeListPingback.ItemClick(index + 1, PlayLeftType.GuessLike);
            UiVideoSrcStatistic.VideoSrcStatistic src = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.split_play_suggests,
                StatisticDict.VideoSourceL2.split_play_suggests.ToString(), CurrentPageCtrl.StatisticsPageName, StatisticsWidgetName);
            VideoPlayData.VideoInfoData video = new VideoPlayData.VideoInfoData(mAlbums[index], VideoPlayData.VideoSourceType.RelatedVideo, src, -1, -1);
            // The new navigator reuses this navigation's destination view and page.
            PageCtrlManager.GetInstance().ShowPage(new Navigator(mNav.destView, mNav.destPage, mNav.destView, mNav.destPage, WidgetType, video, false), true);
        }
    }
}
