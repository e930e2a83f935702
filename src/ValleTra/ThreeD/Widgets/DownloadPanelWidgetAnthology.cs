using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using Wellalia;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The download panel of an album: the quality choice and its episodes (by date when the album
    /// lists years, as variety shows do; otherwise by number, or a movie as one item), each with a
    /// download button whose state follows the download queue. The episodes fill the prefab's
    /// items episode0, episode1, ... of their list, as many as it holds.
    /// </summary>
    public class DownloadPanelWidgetAnthology : BaseWidgetCtrl
    {
        public class ElementWrapper
        {
            public ulong qpid;
            public int start;
            public int end;
        }

        private DownloadPanelWidgetViewer mViewer;
        private DownloadData mData;
        private Navigator mNav;
        /// <summary>
        /// Empty until the definitions reply arrives. While it is empty, episode clicks do nothing.
        /// </summary>
        private List<DownloadPanelModel.DownloadDefinition> mDefinitions = new List<DownloadPanelModel.DownloadDefinition>();
        private int mDefinitionIndex;
        private readonly List<GameObject> mEpisodeItems = new List<GameObject>();
        private System.Type mEpisodeViewerType;

        public override string AbName { get { return DownLoadPageConfig.AssetBundlebName; } }
        public override string AssetName { get { return DownLoadPageConfig.PrefabName; } }
        public override string StatisticsWidgetName { get { return "vr_download"; } }

        /// <summary>
        /// Valid only when mDefinitions is not empty. Every caller checks Count first.
        /// </summary>
        private DownloadPanelModel.DownloadDefinition CurrentDefinition
        {
            get { return mDefinitions[mDefinitionIndex]; }
        }

        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.AddComponent<DownloadPanelWidgetViewer>();
            AddButton(mViewer.Close, null, param => WidgetCtrlManager.GetInstance().HideWidget(WidgetType));
            AddButton(mViewer.CurrentDefinition, null, OnSwitchDefinition);
        }

        /// <summary>
        /// Everything is reset on each show, because the same widget is shown again for other
        /// albums. Everything after the two requests follows from their replies.
        /// </summary>
        public override void OnShow(Navigator nav)
        {
            mNav = nav;
            // nav.param must be a DownloadData, or the cast throws.
            mData = (DownloadData)nav.param;
            mDefinitions.Clear();
            mDefinitionIndex = 0;
            UpdateDefinitionLabel();
            ClearEpisodes();
            mWidgetObj.SetActive(true);
            mViewer.Title.GetComponent<Text>().text = mData.AlbumAbstract.name;
            Request(DownloadRequestType.RetrieveDownloadTasks, null, null);
            Request(DownloadRequestType.RetrieveDetailAlbumInfo, mData, null);
        }

        public override void OnDestroy(Navigator nav)
        {
            Object.Destroy(mWidgetObj);
        }

        private void Request(DownloadRequestType type, object item2, object item3)
        {
            // The model is looked up by this widget type and the current page.
            WidgetModelMgr.GetWidgetModel(WidgetType, CurrentPageBaesCtrl.PageType).RequestWidgetData(mNav, WidgetType,
                new WellaliaTuple<DownloadRequestType, object, object>(type, item2, item3));
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
            // Each reply is a tuple of its request type and two payloads, whose meaning depends on
            // that type.
            WellaliaTuple<DownloadRequestType, object, object> response = (WellaliaTuple<DownloadRequestType, object, object>)data;
            switch (response.Item1)
            {
                case DownloadRequestType.RetrieveDetailAlbumInfo:
                    mData.AlbumInfo = (qv_album_info)response.Item2;
                    // The qualities are requested for every album, alongside the episode list.
                    Request(DownloadRequestType.RetrieveDefinitions, mViewer.CurrentDefinition, mData);
                    TVApiUtil.ChannelType channel = TVApiUtil.GetChannelType(mData.AlbumInfo.chnId);
                    // An album with years is listed by date. The loading animation is started only
                    // on this path.
                    if (mData.AlbumInfo.yearCount > 0)
                    {
                        ScriptManager.GetInstance().OpeningController.StartLoadingAnimation();
                        Request(DownloadRequestType.RetrieveZongyiYearAndMonth, mData, null);
                    }
                    else if (mData.AlbumInfo.tvCount > 1)
                    {
                        // A cartoon channel has its own count request and item viewer.
                        Request(channel == TVApiUtil.ChannelType.Cartoon ? DownloadRequestType.RetrieveCartonTVCount : DownloadRequestType.RetrieveTotalTVCount, mData, null);
                    }
                    else
                    {
                        // A single item for a movie, placed under Movies when the prefab has it,
                        // otherwise under Download.
                        CreateEpisodes(1, mViewer.Movies != null ? mViewer.Movies.transform : mViewer.Download.transform, typeof(TVSerialEpisodeItemViewer), 0, 0);
                    }
                    break;
                case DownloadRequestType.RetrieveDefinitions:
                    // The list comes in Item3, not Item2.
                    mDefinitions = (List<DownloadPanelModel.DownloadDefinition>)response.Item3;
                    UpdateDefinitionLabel();
                    break;
                case DownloadRequestType.RetrieveTotalTVCount:
                    // Item2 must box a uint. TVSerial falls back to the Anthologies list when the
                    // prefab lacks it.
                    CreateEpisodes((uint)response.Item2, mViewer.TVSerial != null ? mViewer.TVSerial.transform : mViewer.Anthologies.transform, typeof(TVSerialEpisodeItemViewer), 0, 0);
                    break;
                case DownloadRequestType.RetrieveCartonTVCount:
                    CreateEpisodes((uint)response.Item2, mViewer.Carton != null ? mViewer.Carton.transform : mViewer.Anthologies.transform, typeof(CartonEpisodeItemViewer), 0, 0);
                    break;
                case DownloadRequestType.RetrieveZongyiYearAndMonth:
                    OnYearMonths((Dictionary<string, List<string>>)response.Item2);
                    break;
                case DownloadRequestType.RetrieveZongyiEpisodeCountByYearMonth:
                    DownloadPanelModel.ZonyiEpisodeRequestData month = (DownloadPanelModel.ZonyiEpisodeRequestData)response.Item2;
                    CreateEpisodes(month.count, mViewer.Zongyi != null ? mViewer.Zongyi.transform : mViewer.Anthologies.transform, typeof(ZongyiEpisodeItemViewer), month.year, month.month);
                    break;
                case DownloadRequestType.RetrieveTVEpisodeDownloadInfo:
                case DownloadRequestType.RetrieveCartonEpisodeDownloadInfo:
                    // The reply carries its item back, so it can be matched to the current list.
                    UpdateEpisode((GameObject)response.Item2, (Dictionary<string, object>)response.Item3);
                    break;
                case DownloadRequestType.RetrieveZongyiEpisodeInfo:
                    Dictionary<string, object> corners = (Dictionary<string, object>)response.Item3;
                    UpdateEpisode(((ZongyiEpisodeItemViewer)response.Item2).gameObject, corners);
                    break;
                case DownloadRequestType.RetrieveDownloadTasksUpdateDownlodStatus:
                    // After a task is added or refused, every item asks for its state again.
                    foreach (GameObject item in mEpisodeItems)
                    {
                        RequestEpisodeInfo(item);
                    }
                    break;
                case DownloadRequestType.RetrieveEpisodeInfoToDownload:
                    OnEpisodeInfoToDownload((Dictionary<string, object>)response.Item3);
                    break;
                case DownloadRequestType.RetrieveNetworkUnreachable:
                case DownloadRequestType.RetrieveNetworkError:
                    // Both network replies stop the loading animation and show the message from
                    // Item2.
                    ScriptManager.GetInstance().OpeningController.StopLoadingAnimation();
                    CurrentPageBaesCtrl.Toast.Show((string)response.Item2);
                    break;
            }
        }

        /// <summary>
        /// The latest month of the latest year is shown.
        /// </summary>
        private void OnYearMonths(Dictionary<string, List<string>> yearMonths)
        {
            uint year = 0, month = 0;
            foreach (KeyValuePair<string, List<string>> pair in yearMonths)
            {
                uint y = uint.Parse(pair.Key);
                // Years with no months are skipped. For example, {"5": ["3", "11"], "6": []} gives
                // year 5, month 11. Keys and months must be numeric, or uint.Parse throws.
                if (y >= year && pair.Value.Count > 0)
                {
                    year = y;
                    month = 0;
                    foreach (string m in pair.Value)
                    {
                        month = System.Math.Max(month, uint.Parse(m));
                    }
                }
            }
            // Nothing is requested when no year has a month, or when the only year is 0.
            if (year > 0)
            {
                Request(DownloadRequestType.RetrieveZongyiEpisodeCountByYearMonth, new DownloadPanelModel.ZonyiEpisodeRequestData(year, month, mData.AlbumInfo.qpId), null);
            }
        }

        private void CreateEpisodes(uint count, Transform parent, System.Type viewerType, uint year, uint month)
        {
            ClearEpisodes();
            mEpisodeViewerType = viewerType;
            // The count is capped by the prefab. A count of 30 with episode0 to episode19 gives 20
            // items, and the loop stops at the first missing index.
            for (uint i = 0; i < count && parent.FindChild("episode" + i) != null; i++)
            {
                GameObject item = parent.FindChild("episode" + i).gameObject;
                item.SetActive(true);
                Component viewer = item.GetComponent(viewerType);
                if (viewer is ZongyiEpisodeItemViewer)
                {
                    ZongyiEpisodeItemViewer zongyi = (ZongyiEpisodeItemViewer)viewer;
                    zongyi.AlbumQPID = mData.AlbumInfo.qpId;
                    zongyi.Year = year;
                    zongyi.Month = month;
                }
                else if (viewer is CartonEpisodeItemViewer)
                {
                    ((CartonEpisodeItemViewer)viewer).Index = i;
                }
                else
                {
                    ((TVSerialEpisodeItemViewer)viewer).Index = i;
                }
                // The label shows the 1-based number until a reply replaces it with the episode
                // name.
                item.transform.FindChild("Text").GetComponent<Text>().text = (i + 1).ToString();
                // The button stays disabled until a reply says the episode can be downloaded.
                AddButton(item, item, OnClickEpisode).Enabled = false;
                mEpisodeItems.Add(item);
                RequestEpisodeInfo(item);
            }
        }

        private void RequestEpisodeInfo(GameObject item)
        {
            if (mEpisodeViewerType == typeof(ZongyiEpisodeItemViewer))
            {
                // The model asks the month for Index and turns it into order - 1 on reply.
                ZongyiEpisodeItemViewer zongyi = item.GetComponent<ZongyiEpisodeItemViewer>();
                zongyi.Index = (uint)mEpisodeItems.IndexOf(item);
                Request(DownloadRequestType.RetrieveZongyiEpisodeInfo, zongyi, mData);
            }
            else if (mEpisodeViewerType == typeof(CartonEpisodeItemViewer))
            {
                Request(DownloadRequestType.RetrieveCartonEpisodeDownloadInfo, item, mData);
            }
            else
            {
                Request(DownloadRequestType.RetrieveTVEpisodeDownloadInfo, item, mData);
            }
        }

        /// <summary>
        /// Only an episode that may still be downloaded keeps its button enabled.
        /// </summary>
        private void UpdateEpisode(GameObject item, Dictionary<string, object> corners)
        {
            // A reply for an item no longer in the list, because it was cleared or rebuilt while
            // the request was pending, is ignored.
            if (item == null || !mEpisodeItems.Contains(item))
            {
                return;
            }
            // corners must hold "corner1" as an EpisodeCornerValues. "episode" is optional.
            DownloadPanelModel.EpisodeCornerValues state = (DownloadPanelModel.EpisodeCornerValues)corners["corner1"];
            item.GetComponent<MenuButton>().Enabled = state == DownloadPanelModel.EpisodeCornerValues.DownloadClickable;
            if (corners.ContainsKey("episode"))
            {
                item.transform.FindChild("Text").GetComponent<Text>().text = ((qv_episode_info)corners["episode"]).name;
            }
        }

        private void OnClickEpisode(object param)
        {
            // No download starts before the qualities arrive, and the button stays enabled.
            if (mDefinitions.Count == 0)
            {
                return;
            }
            GameObject item = (GameObject)param;
            // Disabled at once so a second click queues nothing more. Only a later state reply
            // enables it again.
            item.GetComponent<MenuButton>().Enabled = false;
            uint index = (uint)mEpisodeItems.IndexOf(item);
            if (mEpisodeViewerType == typeof(ZongyiEpisodeItemViewer))
            {
                // Date-listed items use the Index that RequestEpisodeInfo stored on their viewer.
                index = item.GetComponent<ZongyiEpisodeItemViewer>().Index;
            }
            Request(DownloadRequestType.RetrieveEpisodeInfoToDownload, index, mData);
        }

        /// <summary>
        /// A VIP episode is downloaded by VIP users only; the task takes the chosen quality.
        /// </summary>
        private void OnEpisodeInfoToDownload(Dictionary<string, object> info)
        {
            qv_episode_info episode = (qv_episode_info)info["episodeinfo"];
            // A VIP episode for a user without VIP is refused. The refresh then sets every button
            // back to its current state.
            if ((bool)info["isvip"] && !PlayerService.IsVipUser(VRServiceManager.GetLoginService().GetUserInfo()))
            {
                CurrentPageBaesCtrl.Toast.Show("该剧集仅限VIP会员下载");
                Request(DownloadRequestType.RetrieveDownloadTasksUpdateDownlodStatus, null, null);
                return;
            }
            VideoDownloadService.TaskInfo task = new VideoDownloadService.TaskInfo();
            task.albumId = mData.AlbumInfo.qpId.ToString();
            task.episode = (int)episode.order;
            task.title = StringUtil.IsEmpty(episode.name) ? mData.AlbumInfo.name : episode.name;
            task.episodeCount = mData.AlbumInfo.tvCount;
            task.chnId = mData.AlbumInfo.chnId;
            task.sourceCode = mData.AlbumInfo.sourceCode;
            // The 3D type is sent only for 3D albums, otherwise 0.
            task.video3DType = mData.AlbumInfo.is3D ? mData.AlbumInfo.typeOf3D : 0;
            task.videoPanoramaType = (int)TVApiUtil.GetPanoramaType((int)mData.AlbumInfo.videoType);
            task.bitstream = (int)CurrentDefinition;
            VRServiceManager.GetVideoDownloadService().AddTask(task, (t, p) =>
            {
                VRServiceManager.GetGameObjectService().RegisterEventAction(0, o =>
                {
                    // The refresh after the task is added is skipped once this widget is
                    // destroyed.
                    if (WidgetStatus != WidgetStatus.Destroy)
                    {
                        Request(DownloadRequestType.RetrieveDownloadTasksUpdateDownlodStatus, null, null);
                    }
                }, null);
            }, null);
            // Shown as soon as AddTask is called, without waiting for its callback.
            CurrentPageBaesCtrl.Toast.Show("已加入下载队列");
        }

        private void OnSwitchDefinition(object param)
        {
            if (mDefinitions.Count > 0)
            {
                // Steps round the qualities. With 3 of them, index 2 goes back to 0. Nothing
                // happens while the list is empty.
                mDefinitionIndex = (mDefinitionIndex + 1) % mDefinitions.Count;
                UpdateDefinitionLabel();
            }
        }

        private void UpdateDefinitionLabel()
        {
            // Keeps the index within the list. Index 5 with 3 qualities becomes 2, and an empty
            // list gives 0.
            mDefinitionIndex = System.Math.Min(mDefinitionIndex, System.Math.Max(mDefinitions.Count - 1, 0));
            mViewer.DefintionLabel.GetComponent<Text>().text = mDefinitions.Count > 0 ? DownloadPanelModel.ParseDownloadBitstreamToText(CurrentDefinition) : string.Empty;
        }

        /// <summary>
        /// Items are only hidden and forgotten, not destroyed, because they are the prefab's own
        /// episode objects and are reused.
        /// </summary>
        private void ClearEpisodes()
        {
            foreach (GameObject item in mEpisodeItems)
            {
                item.SetActive(false);
            }
            mEpisodeItems.Clear();
        }
    }
}
