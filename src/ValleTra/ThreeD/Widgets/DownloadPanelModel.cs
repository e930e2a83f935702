/*
 * Serves the download panel's data requests by running album, episode and download-task queries
 * and sending each result back through RequestDataDone as a tuple tagged with the request type.
 * RequestWidgetData dispatches on that tag: some requests reply at once, and the rest queue work
 * on the TVAPI thread pool and reply from a completion callback. Most of those callbacks drop the
 * reply if the requesting widget has been destroyed. The last retrieved download-task list is
 * shared state: corner calculations read it, so tasks should be fetched before episode info if
 * corners are to reflect real download progress. Definition lists come from bit flags in the
 * album's bitstream rate field.
 */
using System;
using System.Collections.Generic;
using Wellalia;
using UnityEngine;
using System.Text;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Widget model for the download panel; its replies always go back through the base
    /// RequestDataDone with a WellaliaTuple whose first item names the request type.
    /// </summary>
    public class DownloadPanelModel : BaseWidgetModel
    {
        /// <summary>
        /// Latest download tasks from the video download service, replaced wholesale by the two
        /// GetTasks callbacks. It starts as an empty array, so corner lookups done before any fetch
        /// find no task and show DownloadClickable.
        /// </summary>
        private VideoDownloadService.VideoDownloadTask[] mDownloadTasks = new VideoDownloadService.VideoDownloadTask[0];

        public DownloadPanelModel() : base()
        {
        }

        public override void RequestDataDone(object responseData)
        {
            base.RequestDataDone(responseData);
        }

        #region logice manipulation
        /// <summary>
        /// Treats a zero-based index at or beyond tvCount as a trailer. Example: tvCount 10 and
        /// index 10 gives 10 &lt; 11, so true; index 9 gives 10 &lt; 10, so false.
        /// </summary>
        private bool CheckIfPrevue(DownloadData dd, uint index)
        {
            if (dd.AlbumInfo.tvCount < index + 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Variety-show overload: the task lookup uses the viewer's AlbumQPID and Index, so
        /// view.Index must already hold the zero-based episode position. The caller sets it from
        /// the episode order just before calling.
        /// </summary>
        private Dictionary<string, object> GetDownloadStatusAndPayType(qv_episode_info info, ZongyiEpisodeItemViewer view, DownloadData dd)
        {
            LOG("Zongyi: current download task num: " + mDownloadTasks.Length);
            // The filter yields null when no task matches this album and episode, and corner1 then
            // falls back to DownloadClickable.
            VideoDownloadService.VideoDownloadTask task = DownloadEntryUtil.FilterDownloadTasks(mDownloadTasks, view.AlbumQPID.ToString(), ((int)(view.Index)));
            Dictionary<string, object> ret = new Dictionary<string, object>();

            ret.Add("corner1", task == null ? EpisodeCornerValues.DownloadClickable : (EpisodeCornerValues)GetStatusByTaskInfo(dd, task.GetTaskInfo().status, ((int)(view.Index))));
            // The checks run in order and each overrides the last, so Prevue beats Pay, Pay beats
            // VIP, and VIP beats NotVipPay.
            EpisodeCornerValues downloadType = EpisodeCornerValues.NotVipPay;
            if (CheckIfEpisodeVip(dd, ((int)(view.Index))))
            {
                downloadType = EpisodeCornerValues.VIP;
            }
            if (CheckIfEpisodeCharge(dd, ((int)(view.Index))))
            {
                downloadType = EpisodeCornerValues.Pay;
            }
            if (CheckIfPrevue(dd, view.Index))
            {
                downloadType = EpisodeCornerValues.Prevue;
            }
            ret.Add("corner2", downloadType);

            return ret;
        }

        /// <summary>
        /// Same corner calculation as the overload above, keyed by the album's qpId and an explicit
        /// zero-based episode index. Returns "corner1" (download state) and "corner2" (pay type).
        /// </summary>
        private Dictionary<string, object> GetDownloadStatusAndPayType(int episodeIndex, DownloadData dataItem)
        {
            int order = (int)(episodeIndex);
            LOG("current download task num: " + mDownloadTasks.Length);
            VideoDownloadService.VideoDownloadTask task = DownloadEntryUtil.FilterDownloadTasks(mDownloadTasks, dataItem.AlbumInfo.qpId.ToString(), order);
            Dictionary<string, object> ret = new Dictionary<string, object>();

            ret.Add("corner1", task == null ? EpisodeCornerValues.DownloadClickable : (EpisodeCornerValues)GetStatusByTaskInfo(dataItem, task.GetTaskInfo().status, order));
            EpisodeCornerValues downloadType = EpisodeCornerValues.NotVipPay;
            if (CheckIfEpisodeVip(dataItem, order))
            {
                downloadType = EpisodeCornerValues.VIP;
            }
            if (CheckIfEpisodeCharge(dataItem, order))
            {
                downloadType = EpisodeCornerValues.Pay;
            }
            if (CheckIfPrevue(dataItem, (uint)order))
            {
                downloadType = EpisodeCornerValues.Prevue;
            }
            ret.Add("corner2", downloadType);

            return ret;
        }

        /// <summary>
        /// Prefixes the runtime type name before logging, so a message "x" is written as
        /// "DownloadPanelModel -&gt; x".
        /// </summary>
        private void LOG(string str)
        {
            DordatorLog.LogKeyInfo(string.Format("{0} -> {1}", GetType().Name, str));
        }

        /// <summary>
        /// An episode counts as VIP if the member-only download list marks it or the album's VIP
        /// item list contains it.
        /// </summary>
        private bool CheckIfEpisodeVip(DownloadData dataitem, int order)
        {
            string pIsVipItems = StringUtil.GetString(dataitem.AlbumInfo.isMemberOnlyDownItems);

            bool checkIfFree = TVApiUtil.CanDownloadVIPDownloadCheck(pIsVipItems, order);
            // For the Anthologies widget the member-only download result is ignored, so only
            // IsEpisodeVip decides.
            if (this.mRequsetDataInfo.reqWidget == WidgetType.Anthologies)
            {
                checkIfFree = false;
            }
            bool checkIfVip = IsEpisodeVip(dataitem, order);


            return checkIfFree || checkIfVip;
        }

        private bool CheckIfEpisodeCharge(DownloadData dataitem, int order)
        {
            return IsEpisodeCharge(dataitem, order);
        }

        /// <summary>
        /// For Anthologies the count includes trailers. Example: tvCount 20 and prevueNum 3 gives
        /// 23; other widgets get 20.
        /// </summary>
        private uint GetTotalEpisodesCount(DownloadData dd)
        {
            if (this.mRequsetDataInfo.reqWidget == WidgetType.Anthologies)
            {
                return dd.AlbumInfo.tvCount + dd.AlbumInfo.prevueNum;
            }
            else
            {
                return dd.AlbumInfo.tvCount;
            }
        }
        #endregion

        #region network request
        /// <summary>
        /// Fetches full album details on the TVAPI pool. A failed fetch returns null, and the
        /// callback then sends no reply at all.
        /// </summary>
        void RetrieveDetailAlbumInfo(uint chnid, ulong qpid)
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                    obj =>
                    {
                        qv_album_info info = new qv_album_info();
                        int status = 0;

                        bool ret = VRServiceManager.GetTVApiService().GetDetailedAlbumInfo(chnid, qpid, ref info, ref status);

                        if (ret)
                        {
                            return info;
                        }
                        else
                        {
                            return null;
                        }
                    },
                    (ch, ts, param) =>
                    {
                        if (param != null)
                        {
                            // Skips the reply if the widget closed while the request ran.
                            if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                            {
                                return;
                            }
                            qv_album_info qv = (qv_album_info)param;
                            RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                                DownloadRequestType.RetrieveDetailAlbumInfo,
                                qv,
                                null));
                        }
                    }, "DownloadPanelModel:RetrieveDetailAlbumInfo", null);
        }

        /// <summary>
        /// requestParam must be a WellaliaTuple whose Item1 picks the case. Item2 and Item3 carry
        /// case-specific objects (DownloadData, a GameObject, a viewer or a wrapper) that are cast
        /// without checks, so a mismatched payload throws InvalidCastException.
        /// </summary>
        public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam)
        {
            base.RequestWidgetData(nav, requestWidget, requestParam);

            WellaliaTuple<DownloadRequestType, object, object> requestData = (WellaliaTuple<DownloadRequestType, object, object>)requestParam;

            DownloadData dataItem = null;
            GameObject anthlogyItemGO = null;
            Dictionary<string, object> corners = null;

            switch (requestData.Item1)
            {
                // Replies synchronously, before this method returns, with the episode count as
                // Item2.
                case DownloadRequestType.RetrieveTotalTVCount:
                    DownloadData dd = (DownloadData)(requestData.Item2);
                    RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                        DownloadRequestType.RetrieveTotalTVCount,
                        GetTotalEpisodesCount(dd),
                        null));
                    break;

                case DownloadRequestType.RetrieveDetailAlbumInfo:
                    DownloadData ddd = (DownloadData)(requestData.Item2);
                    RetrieveDetailAlbumInfo(ddd.AlbumAbstract.chnId, ddd.AlbumAbstract.qpId);
                    break;

                // Handled exactly like RetrieveTotalTVCount except for the tag echoed back.
                case DownloadRequestType.RetrieveCartonTVCount:
                    DownloadData ddc = (DownloadData)(requestData.Item2);
                    RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                        DownloadRequestType.RetrieveCartonTVCount,
                        GetTotalEpisodesCount(ddc),
                        null));
                    break;

                // Only refreshes mDownloadTasks; no reply is sent to the widget.
                case DownloadRequestType.RetrieveDownloadTasks:
                    VRServiceManager.GetVideoDownloadService().GetTasks(GetTaskDownloadCallback, null);
                    break;

                // Refreshes mDownloadTasks, then replies with the new list on the next late
                // update.
                case DownloadRequestType.RetrieveDownloadTasksUpdateDownlodStatus:
                    VRServiceManager.GetVideoDownloadService().GetTasks(GetTaskDownloadCallbackUpdateDownloadStatus, null);
                    break;

                // Warms up episode info for the range [start, end) on a worker thread, then echoes
                // start and end back. The reply is sent whatever the query outcome and without a
                // destroy check.
                case DownloadRequestType.RetrieveCartonEpisodeInBatch:
                    {
                        DownloadPanelWidgetAnthology.ElementWrapper wrapper = (DownloadPanelWidgetAnthology.ElementWrapper)requestData.Item2;
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                            obj =>
                            {
                                QueryCartonEpisodeInfos(wrapper.qpid, wrapper.start, wrapper.end);
                                return 0;
                            },
                            (ch, ts, param) =>
                            {
                                RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                                    DownloadRequestType.RetrieveCartonEpisodeInBatch,
                                    wrapper.start,
                                    wrapper.end));
                            }, "DownloadPanelModel:RetrieveCartonEpisodeInBatch", null);

                    }
                    break;

                // The corner dictionary is built on the worker thread. Order is passed both into
                // the closure and as the task argument.
                case DownloadRequestType.RetrieveTVEpisodeDownloadInfo:
                    {
                        System.DateTime beginTime = DateTime.Now;
                        GameObject tvepisodeGO = (GameObject)(requestData.Item2);
                        DownloadData tvDownloadData = (DownloadData)(requestData.Item3);
                        TVSerialEpisodeItemViewer view = tvepisodeGO.GetComponent<TVSerialEpisodeItemViewer>();
                        // Index is the zero-based episode position within the album.
                        var order = (int)(view.Index);

                        {
                            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                                obj =>
                                {
                                    return GetDownloadStatusAndPayType(order, tvDownloadData);
                                },
                                (ch, ts, param) =>
                                {
                                    if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                                    {
                                        return;
                                    }
                                    RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                                        DownloadRequestType.RetrieveTVEpisodeDownloadInfo,
                                        tvepisodeGO,
                                        param));
                                }, "DownloadPanelModel:RetrieveTVEpisodeDownloadInfo", order);
                        }
                    }
                    break;

                // Unlike the TV case, corners are computed here on the calling thread before the
                // episode fetch is queued; the worker result then adds to the same dictionary.
                case DownloadRequestType.RetrieveCartonEpisodeDownloadInfo:
                    anthlogyItemGO = (GameObject)(requestData.Item2);
                    dataItem = (DownloadData)(requestData.Item3);
                    CartonEpisodeItemViewer viewCarton = anthlogyItemGO.GetComponent<CartonEpisodeItemViewer>();
                    var ordercarton = (int)(viewCarton.Index);
                    corners = GetDownloadStatusAndPayType(ordercarton, dataItem);
                    VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                        obj =>
                        {
                            qv_episode_info epsodeInfo = new qv_episode_info();
                            int status = VRServiceManager.GetTVApiService().GetEpisodeInfo(
                                                                dataItem.AlbumInfo.chnId,
                                                                dataItem.AlbumInfo.qpId,
                                                                dataItem.AlbumInfo.sourceCode,
                                                                (uint)ordercarton,
                                                                ref epsodeInfo);
                            // Only status 0 counts as success; any other status logs an error and
                            // returns null, so no reply is sent.
                            if (status == 0)
                            {
                                return epsodeInfo;
                            }
                            else
                            {
                                Debug.LogError("#### get episode wrong status=" + status);
                                return null;
                            }
                        },
                        (ch, ts, param) =>
                        {
                            if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                            {
                                return;
                            }
                            if (param != null)
                            {
                                var info = (qv_episode_info)param;
                                // Adds a description such as "3 SomeName", built from the
                                // episode's order and name, alongside the raw episode info.
                                corners.Add("desc", string.Format("{0} {1}", info.order, StringUtil.GetString(info.name)));
                                corners.Add("episodeinfo", param);
                                RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                                    DownloadRequestType.RetrieveCartonEpisodeDownloadInfo,
                                    anthlogyItemGO,
                                    corners));
                            }
                        }, "DownloadPanelModel:RetrieveCartonEpisodeDownloadInfo", null);
                    break;

                // Synchronous; replies with the item's GameObject and the list from
                // GetDefinitions.
                case DownloadRequestType.RetrieveDefinitions:
                    anthlogyItemGO = (GameObject)(requestData.Item2);
                    dataItem = (DownloadData)(requestData.Item3);
                    List<DownloadDefinition> definitions = GetDefinitions(dataItem);
                    RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                        DownloadRequestType.RetrieveDefinitions,
                        anthlogyItemGO,
                        definitions));
                    break;

                case DownloadRequestType.RetrieveEpisodeInfoToDownload:
                    {
                        LOG("Retrieving episode info to download");
                        // Item2 must hold a boxed uint exactly; unboxing a boxed int here throws
                        // InvalidCastException.
                        uint episodeIndex = (uint)(requestData.Item2);
                        LOG("int episodeIndex = (int)requestData.Item2;");
                        dataItem = (DownloadData)(requestData.Item3);
                        LOG("dataItem = (DownloadData)requestData.Item3;");
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                            obj =>
                            {
                                qv_episode_info epsodeInfo = new qv_episode_info();
                                int status = VRServiceManager.GetTVApiService().GetEpisodeInfo(
                                                                    dataItem.AlbumInfo.chnId,
                                                                    dataItem.AlbumInfo.qpId,
                                                                    dataItem.AlbumInfo.sourceCode,
                                                                    episodeIndex,
                                                                    ref epsodeInfo);
                                if (status == 0)
                                {
                                    return epsodeInfo;
                                }
                                else
                                {
                                    return null;
                                }
                            },
                            (ch, ts, param) =>
                            {
                                if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                                {
                                    return;
                                }
                                if (param != null)
                                {
                                    var info = (qv_episode_info)param;
                                    corners = new Dictionary<string, object>();
                                    // Overwrites the returned order with the requested index so
                                    // the consumer sees the value it asked for.
                                    info.order = (uint)episodeIndex;
                                    corners.Add("episodeinfo", info);
                                    // The VIP check runs in the callback, after the fetch, and
                                    // also reads the current widget type.
                                    bool isvip = CheckIfEpisodeVip(dataItem, (int)episodeIndex);
                                    corners.Add("isvip", isvip);
                                    RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                                        DownloadRequestType.RetrieveEpisodeInfoToDownload,
                                        null,
                                        corners));
                                }
                            }, "DownloadPanelModel:RetrieveEpisodeInfoToDownload", null);
                    }
                    break;
                // Item2 is the album DownloadData; the reply comes later from GetYearAndMonthData.
                case DownloadRequestType.RetrieveZongyiYearAndMonth:
                    DownloadData zongyiDownloadItem = (DownloadData)(requestData.Item2);
                    GetYearAndMonthData(zongyiDownloadItem);
                    break;
                case DownloadRequestType.RetrieveZongyiEpisodeCountByYearMonth:
                    {
                        ZonyiEpisodeRequestData reqData = (ZonyiEpisodeRequestData)requestData.Item2;
                        GetZongyiEpisodeCountByYearMonth(reqData);
                    }
                    break;
                case DownloadRequestType.RetrieveZongyiEpisodeInfo:
                    // Stops the loading animation before the asynchronous episode request is
                    // issued.
                    ScriptManager.GetInstance().OpeningController.StopLoadingAnimation();
                    ZongyiEpisodeItemViewer zongyiView = (ZongyiEpisodeItemViewer)(requestData.Item2);
                    DownloadData zongyiData = (DownloadData)(requestData.Item3);
                    GetZongyiEpisodeInfo(zongyiView, zongyiData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Issues one query per index in the half-open range. Example: start 0 and end 30 queries
        /// indices 0 through 29, and start equal to end queries nothing.
        /// </summary>
        private void QueryCartonEpisodeInfos(ulong qpid, int start, int end)
        {
            DordatorLog.LogWarning("query episode info");
            for (uint i = (uint)start; i < (uint)end; i++)
            {
                VRServiceManager.GetTVApiService().QeryEpisodeInfo(qpid, i);
            }

            DordatorLog.LogWarning("query episode info done..........");
        }

        #region zongyi episodes

        /// <summary>
        /// Gets the zongyi episode count by year month.
        /// </summary>
        /// <param name="data">Req data.</param>
        private void GetZongyiEpisodeCountByYearMonth(ZonyiEpisodeRequestData data)
        {
            // Two steps that must run in this order: QueryEpisodeByDate first, then
            // GetEpisodeCountByDate reads the count. A nonzero status at either step returns null.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                obj =>
                {
                    int status = VRServiceManager.GetTVApiService().QueryEpisodeByDate(data.qpid, data.year, data.month);
                    if (status != 0) return null;
                    uint count = 0;
                    status = VRServiceManager.GetTVApiService().GetEpisodeCountByDate(data.qpid, data.year, data.month, out count);
                    if (status != 0) return null;
                    return count;
                },
                (ch, ts, param) =>
                {
                    if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                    {
                        return;
                    }
                    if (param == null)
                    {
                        // Any failure is reported with the fixed code 1; the message chosen
                        // depends on how RequestDataDoneNetworkIssue compares that code.
                        RequestDataDoneNetworkIssue(1);
                    }
                    else
                    {
                        uint count = (uint)param;
                        // The count is written into the same request object, which is returned as
                        // Item2 so the caller sees its own year, month and qpid with the count
                        // filled in.
                        data.count = count;
                        this.RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                            DownloadRequestType.RetrieveZongyiEpisodeCountByYearMonth,
                            data,
                            null));
                    }
                }, "DownloadPanelModel:GetZongyiEpisodeCountByYearMonth", data);

        }

        /// <summary>
        /// Fetches one variety-show episode by album, year, month and the viewer's index. On
        /// success it computes corners and requests a poster, and the final reply comes from
        /// PosterTextureCallback rather than from here.
        /// </summary>
        private void GetZongyiEpisodeInfo(ZongyiEpisodeItemViewer view, DownloadData dd)
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                obj =>
                {
                    // The viewer is passed as the task argument and read back here.
                    ZongyiEpisodeItemViewer viewInBackgroundThread = (ZongyiEpisodeItemViewer)obj;
                    qv_episode_info info;
                    int status = VRServiceManager.GetTVApiService().GetEpisodeByDate(viewInBackgroundThread.AlbumQPID, viewInBackgroundThread.Year, viewInBackgroundThread.Month, view.Index, out info);
                    if (status == 0)
                    {
                        return info;
                    }
                    else
                    {
                        return null;
                    }
                },
                (ch, ts, param) =>
                {
                    if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                    {
                        return;
                    }
                    if (param != null)
                    {
                        qv_episode_info info = (qv_episode_info)param;
                        // Converts the one-based episode order to a zero-based index, for example
                        // order 5 gives Index 4. This must happen before
                        // GetDownloadStatusAndPayType, which reads view.Index.
                        view.Index = info.order - 1;
                        Dictionary<string, object> corners = GetDownloadStatusAndPayType(info, view, dd);
                        corners.Add("episode", info);
                        corners.Add("view", view);
                        string url = ImageUtils.GetImageUrl(info.pic, ImageUtils.ImageType.SmallLandscape);
                        ulong qpid = info.qpId;
                        string key = ImageUtils.GenerateImageKey(qpid, url);
                        // The corners dictionary travels as the image request's user data and
                        // comes back in PosterTextureCallback.
                        ScriptManager.GetInstance().ImageMgr.GetImage(url, key, true, PosterTextureCallback, corners, ImageMaskType.ImageMaskType_TBLR);
                    }
                    else
                    {
                        RequestDataDoneNetworkIssue(1);
                    }
                }, "DownloadPanelModel:GetZongyiEpisodeInfo", view);
        }

        /// <summary>
        /// Completes the variety-show episode request. It stores the texture under "poster" and
        /// replies with the stored viewer as Item2 and the full dictionary, holding corners,
        /// episode, view and poster, as Item3.
        /// </summary>
        void PosterTextureCallback(Texture tex, object data, PosterImageFlag imageFlag)
        {
            LOG("PosterTextureCallback");
            Dictionary<string, object> dic_data = (Dictionary<string, object>)data;
            dic_data["poster"] = tex;

            RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                DownloadRequestType.RetrieveZongyiEpisodeInfo,
                dic_data["view"],
                dic_data));
        }

        /// <summary>
        /// The album's yearCount is passed as the task argument and read in the worker as the year
        /// for GetYearMonthDict. A failed lookup is reported with the fixed code 13.
        /// </summary>
        private void GetYearAndMonthData(DownloadData zongyiDownloadItem)
        {
            uint yearCount = zongyiDownloadItem.AlbumInfo.yearCount;
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                obj =>
                {
                    uint year = (uint)obj;
                    Dictionary<string, List<string>> distionary = new Dictionary<string, List<string>>();
                    int status = VRServiceManager.GetTVApiService().GetYearMonthDict(zongyiDownloadItem.AlbumInfo.qpId, year, out distionary);
                    if (status == 0)
                    {
                        return distionary;
                    }
                    else
                    {
                        return null;
                    }
                },
                (ch, ts, param) =>
                {
                    if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                    {
                        return;
                    }
                    if (param != null)
                    {
                        Dictionary<string, List<string>> dict = (Dictionary<string, List<string>>)param;
                        this.RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                            DownloadRequestType.RetrieveZongyiYearAndMonth,
                            dict,
                            null));
                    }
                    else
                    {
                        RequestDataDoneNetworkIssue(13);
                    }
                }, "DownloadPanelModel:GetYearAndMonthData", yearCount);
        }

        #endregion

        /// <summary>
        /// Works out which download definitions to offer. The inputs are the album's panorama flag,
        /// whether the logged-in user is VIP, and the player's maximum bitstream, which is used
        /// only when that player is initialized; otherwise the player is null and no maximum is
        /// applied.
        /// </summary>
        private List<DownloadDefinition> GetDefinitions(DownloadData dataItem)
        {
            PosterMarkFlag mPosterMarkFlag = TVApiUtil.GetPanoramaMarkFlag(dataItem.AlbumInfo.qpId.ToString(), dataItem.AlbumInfo.is3D, dataItem.AlbumInfo.videoType, dataItem.AlbumInfo.panoType);
            bool isVipUser = PlayerService.IsVipUser(VRServiceManager.GetLoginService().GetUserInfo());
            LOG("isVIP User: " + isVipUser);

            SyleVoPlayerService dordatorPlayer = null;
            VideoType type = VideoType.Normal;
            if (VRServiceManager.GetPlayerService(PlayerService.PlayerServiceType.Dordator).IsInitialized)
                dordatorPlayer = PlayerServiceUtil.CastSyleVoPlayerService(VRServiceManager.GetPlayerService(PlayerService.PlayerServiceType.Dordator));

            if (mPosterMarkFlag == PosterMarkFlag.Panorama ||
                mPosterMarkFlag == PosterMarkFlag.ThreeDPanorama)
                type = TVApiUtil.GetPanoramaType((int)dataItem.AlbumInfo.videoType);
            List<DownloadDefinition> definitions = GetSupportedDefinitions(dataItem.AlbumInfo.bsRate, dordatorPlayer, mPosterMarkFlag, isVipUser);
            return definitions;
        }

        /// <summary>
        /// Maps a label case-insensitively to a DownloadDefinition value. Example: "1080P" becomes
        /// "1080p", giving P_1080, which is 5. Unknown labels give P_LC, which is 1.
        /// </summary>
        public static int ParseDownloadBitstream(string definition)
        {
            DownloadDefinition ret = DownloadDefinition.P_LC;

            switch(definition.ToLower())
            {
                case "1080p":
                    ret = DownloadDefinition.P_1080;
                    break;
                case "720p":
                    ret = DownloadDefinition.P_720;
                    break;
                case "高清":
                    ret = DownloadDefinition.P_GQ;
                    break;
                case "流畅":
                    ret = DownloadDefinition.P_LC;
                    break;
                default:
                    break;
            }
            return (int)ret;
        }

        /// <summary>
        /// Inverse of ParseDownloadBitstream, except that P_4K also yields the 1080p label and
        /// unmatched values yield "720p". ToUpper changes only Latin letters, so P_720 returns
        /// "720P".
        /// </summary>
        public static string ParseDownloadBitstreamToText(DownloadDefinition definition)
        {
            string ret = "720p";
            switch (definition)
            {
                case DownloadDefinition.P_1080:
                case DownloadDefinition.P_4K:
                    ret = "1080p";
                    break;
                case DownloadDefinition.P_720:
                    ret = "720p";
                    break;
                case DownloadDefinition.P_GQ:
                    ret = "高清";
                    break;
                case DownloadDefinition.P_LC:
                    ret = "流畅";
                    break;
                default:
                    break;
            }
            return ret.ToUpper();
        }

        /// <summary>
        /// Enum.GetValues returns the values in ascending order: 1, 2, 4, 5, 10. The low 32 bits of
        /// bsRate mark which definitions exist, with bit N for value N. Example: bsRate 22 (bits 1,
        /// 2 and 4) offers P_LC, P_GQ and P_720.
        /// </summary>
        List<DownloadDefinition> GetSupportedDefinitions(ulong bsRate, SyleVoPlayerService dordatorPlayer, PosterMarkFlag mPosterMarkFlag, bool isVipUser)
        {
            List<DownloadDefinition> defList = new List<DownloadDefinition>();
            Array values = Enum.GetValues(typeof(DownloadDefinition));
            foreach (DownloadDefinition bsType in values)
            {
                if (dordatorPlayer != null)
                    LOG("dordatorPlayer.GetMaxSupportBitStream(): " + dordatorPlayer.GetMaxSupportBitStream());
                // For panorama content, the first definition above the player's maximum that is
                // not P_LC or P_GQ ends the scan and returns what has been collected. Example: a
                // maximum of 4 stops at P_1080, so P_4K is never checked.
                if (dordatorPlayer != null && dordatorPlayer.GetMaxSupportBitStream() < (int)bsType)
                {
                    if (mPosterMarkFlag == PosterMarkFlag.Panorama || mPosterMarkFlag == PosterMarkFlag.ThreeDPanorama)
                    {
                        if (bsType != DownloadDefinition.P_LC && bsType != DownloadDefinition.P_GQ)
                        {
                            DordatorLog.Log("rate list is1: " + defList);
                            return defList;
                        }
                    }
                }
                if (((long)bsRate & (1 << ((int)bsType))) != 0)
                {
                    // Panorama content gets 1080p whenever its bit is set; other content also
                    // needs the VIP bit and a VIP user.
                    if (bsType == DownloadDefinition.P_1080)
                    {
                        if (mPosterMarkFlag == PosterMarkFlag.Panorama || mPosterMarkFlag == PosterMarkFlag.ThreeDPanorama)
                        {
                            defList.Add(bsType);
                        }
                        else if (IsVipSupportedBsRate(bsRate, bsType) && isVipUser)
                        {
                            defList.Add(bsType);
                        }
                    }
                    else if (bsType == DownloadDefinition.P_4K)
                    {
                        // 4K is offered only for panorama content with an initialized player
                        // supporting at least 10, the VIP bit set and a VIP user; non-panorama
                        // content never gets it.
                        if (mPosterMarkFlag == PosterMarkFlag.Panorama || mPosterMarkFlag == PosterMarkFlag.ThreeDPanorama)
                        {
                            if (dordatorPlayer != null && dordatorPlayer.GetMaxSupportBitStream() >= 10 && IsVipSupportedBsRate(bsRate, bsType) && isVipUser)
                            {
                                defList.Add(bsType);
                            }
                        }
                    }
                    else
                    {
                        defList.Add(bsType);
                    }
                }
            }
            DordatorLog.Log("rate list is1: " + defList);
            return defList;
        }

        /// <summary>
        /// The upper 32 bits of bsRate are VIP flags: + binds tighter than &lt;&lt;, so this tests
        /// bit 32 plus the value. Example: P_1080 tests bit 37 and P_4K tests bit 42.
        /// </summary>
        private bool IsVipSupportedBsRate(ulong bsRate, DownloadDefinition bsType)
        {
            bool ret = true;
            const int BAND_OFFSET = 32;
            ulong loME4_bit = 1;
            ret = (0 != (bsRate & (loME4_bit << BAND_OFFSET + (int)bsType)));
            return ret;
        }

        /// <summary>
        /// The album must be flagged VIP and the zero-based index must appear in its vipItems list.
        /// </summary>
        private bool IsEpisodeVip(DownloadData dataItem, int index)
        {
            return (dataItem.AlbumInfo.isVip == 1 && VipItemsFilter(dataItem.AlbumInfo.vipItems, index));
        }

        /// <summary>
        /// Same list test as IsEpisodeVip but gated by the album's isVod flag; the pay check in the
        /// corner calculation relies on this.
        /// </summary>
        private bool IsEpisodeCharge(DownloadData dataitem, int index)
        {
            return dataitem.AlbumInfo.isVod == 1 && VipItemsFilter(dataitem.AlbumInfo.vipItems, index);
        }

        /// <summary>
        /// vipItems is a comma-separated list of one-based episode numbers, so the zero-based index
        /// is compared as index + 1. Example: "1, 3,5" with index 2 matches "3" after trimming;
        /// index 3 matches nothing.
        /// </summary>
        private bool VipItemsFilter(string vipItems, int index)
        {
            bool ret = false;
            string[] items = vipItems.Split(',');
            foreach (string item in items)
            {
                if (item.Trim().Equals(string.Format("{0}", index + 1)))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps the icon status onto the matching corner value. The default branch always assigns,
        /// so NONE is never returned.
        /// </summary>
        private EpisodeCornerValues GetStatusByTaskInfo(DownloadData dataitem, VideoDownloadService.VideoDownloadTaskStatus downloadStatus, int order)
        {
            EpisodeCornerValues ret = EpisodeCornerValues.NONE;
            switch (GetEpisodeDownloadStatus(dataitem, downloadStatus, order))
            {
                case DownloadIconStatus.DownloadFinish:
                    ret = EpisodeCornerValues.DownloadFinish;
                    break;
                case DownloadIconStatus.Downloading:
                    ret = EpisodeCornerValues.Downloading;
                    break;
                case DownloadIconStatus.DownloadNot:
                    ret = EpisodeCornerValues.DownloadNot;
                    break;
                case DownloadIconStatus.DownloadClickable:
                default:
                    ret = EpisodeCornerValues.DownloadClickable;
                    break;

            }
            return ret;
        }

        /// <summary>
        /// If the album's downloadable-items list rules out this order, the result is DownloadNot
        /// whatever the task's progress; otherwise the task status decides.
        /// </summary>
        private DownloadIconStatus GetEpisodeDownloadStatus(DownloadData data, VideoDownloadService.VideoDownloadTaskStatus status, int order)
        {
            string canRequestGD = StringUtil.GetString(data.AlbumInfo.isDownItems);
            if (!TVApiUtil.CanDownload(canRequestGD, order))
            {
                return DownloadIconStatus.DownloadNot;
            }
            else
            {
                return DownloadPageUtil.GetDownloadIconByTaskInfo(status);
            }
        }
        #endregion

        #region callbacks
        /// <summary>
        /// Stores the task list for later corner lookups without notifying the widget.
        /// </summary>
        public void GetTaskDownloadCallback(VideoDownloadService.VideoDownloadTask[] tasks, object obj)
        {
            mDownloadTasks = tasks;
            LOG("===============download task retrieve: " + tasks.Length);
        }

        /// <summary>
        /// The reply is deferred to a late-update event. The lambda reads mDownloadTasks through
        /// this when it runs, so it sends whatever list is current then.
        /// </summary>
        public void GetTaskDownloadCallbackUpdateDownloadStatus(VideoDownloadService.VideoDownloadTask[] tasks, object obj)
        {
            mDownloadTasks = tasks;
            VRServiceManager.GetGameObjectService().RegisterEventAction(
            (int)GameObjectService.EventType.EVENT_ON_LATE_UPDATE,
            (param) =>
            {
                if (WidgetCtrlManager.GetInstance().GetWidgetStatus(this.mRequsetDataInfo.reqWidget) == WidgetStatus.Destroy)
                {
                    return;
                }
                this.RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                    DownloadRequestType.RetrieveDownloadTasksUpdateDownlodStatus,
                    mDownloadTasks,
                    null));
            }, null, false);
        }
        /// <summary>
        /// A no-network code and any other non-success code each send a fixed message under their
        /// own request type; a success code sends nothing.
        /// </summary>
        private void RequestDataDoneNetworkIssue(int status)
        {
            if (status == (int)WELLALIA_NETWORK_STATUS_CODE.TASK_RETURN_NO_NETWORK)
            {
                RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                    DownloadRequestType.RetrieveNetworkUnreachable,
                "Oops, 当前无网络连接请检查",
                    null));
            }
            else if (status != (int)TVApi.SEError.SUC)
            {
                RequestDataDone(new WellaliaTuple<DownloadRequestType, object, object>(
                    DownloadRequestType.RetrieveNetworkError,
                "Oops, 网络异常请重试",
                    null));
            }
        }

        /// <summary>
        /// Carries one variety-show count request; count stays 0 from the constructor until
        /// GetZongyiEpisodeCountByYearMonth fills it in.
        /// </summary>
        public class ZonyiEpisodeRequestData
        {
            public uint year;
            public uint month;
            public ulong qpid;
            public uint count;

            public ZonyiEpisodeRequestData(uint y, uint m, ulong id)
            {
                year = y;
                month = m;
                qpid = id;
            }
        }

        /// <summary>
        /// Each value doubles as a bit position in the album's bsRate: value N for availability and
        /// 32 + N for the VIP flag. GetSupportedDefinitions depends on these numbers staying as
        /// they are.
        /// </summary>
        public enum DownloadDefinition
        {
            P_LC = 1,
            P_GQ = 2,
            P_720 = 4,
            P_1080 = 5,
            P_4K = 10
        }
        #endregion

        /// <summary>
        /// DownloadFinish through DownloadClickable are used for "corner1" and VIP through Prevue
        /// for "corner2"; NONE is only GetStatusByTaskInfo's initial value.
        /// </summary>
        public enum EpisodeCornerValues
        {
            DownloadFinish,
            Downloading,
            DownloadNot,
            DownloadClickable,
            VIP,
            Pay,
            NotVipPay,
            Prevue,
            NONE
        }
    }
}
