/*
 * Loads the recommended albums of the current card in steps, where the step is picked by a tuple
 * the caller passes in. TV API calls run on a thread pool, and each finished step is reported
 * through RequestDataDone. Later steps read state that earlier ones leave behind: the total count
 * and album data read mQueryCount, and live labels compare against the fetched server time.
 * Results for each GameObject are kept in dictionaries keyed by that object: its DataItem, a
 * JsonData of display fields, textures, and download icon state. Completion callbacks drop their
 * results once the PrimaryRecommend widget is destroyed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Wellalia;
using UnityEngine;
using Mono.Xml;
using LitJson;
using ValleTra.ThreeD.Widgets;

namespace ValleTra.ThreeD
{
    public class PrimaryRecommendModel : BaseWidgetModel
    {
        /// <summary>
        /// Static, so every instance shares these times. Both are in milliseconds: InitTime stores
        /// server seconds × 1000.
        /// </summary>
        static ulong mPreviousServerTime = 0;
        static ulong mCurrentServerTime = 0;
        public uint mTotalCount = 0;

        /// <summary>
        /// Field names inside each object's JsonData in mGameObjectContent. SetDataItems writes
        /// only the fields that apply to an album, so readers must check that a key is present.
        /// </summary>
        public const string Key_Paytype = "Key_Paytype";
        public const string Key_PanaramaType = "Key_PanaramaType";
        public const string Key_ContentType = "Key_ContentType";
        public const string Key_Title = "Key_Title";
        public const string Key_OneShortDesc = "Key_OneShortDesc";
        public const string Key_TopicTotal = "Key_TopicTotal";
        public const string Key_Update = "Key_Update";
        public const string Key_LiveStr = "Key_LiveStr";
        /// <summary>
        /// Page size for RetrieveQueryRecommend, which always queries from index 0.
        /// </summary>
        private static int REQUEST_COUNT = 20;

        /// <summary>
        /// True only when the PlayerPrefs key had no value when this instance was built. If there
        /// is also no network, the recommend query stops early with status 11.
        /// </summary>
        public bool mFirstTime = false;

        /// <summary>
        /// PlayerPrefs key for the first-run check. CheckIfUsed treats any stored value other than
        /// -1 as "used".
        /// </summary>
        private const string Key = "first_time_show_primary_recommend";
        private bool mIsDebug = false;
        private bool mHasNetwork = false;
        /// <summary>
        /// Filled by RetrieveQueryRecommend. RetrieveTotalCount reports its allQueriedCount, and
        /// SetDataItems uses that count as the upper bound for index, so the query has to finish
        /// before either of them.
        /// </summary>
        private qv_query_count mQueryCount;
        /// <summary>
        /// Per-GameObject caches for thumbnails, previews, album items and download icon state.
        /// ResetData clears all of them.
        /// </summary>
        public Dictionary<GameObject , Texture> mThumbnails = new Dictionary<GameObject, Texture>();
        public Dictionary<GameObject, Texture> mPreview = new Dictionary<GameObject, Texture>();
        public Dictionary<GameObject, DataItem> mDataItems = new Dictionary<GameObject, DataItem>();
        public Dictionary<GameObject, DownloadIconStatus> mDownloadStatus = new Dictionary<GameObject, DownloadIconStatus>();
        public List<uint> mAlbumIds = new List<uint>();
        public ulong mUpdateInterval = 600*1000;
        /// <summary>
        /// Live-status formats: mBeforeLiveStr takes a start time from FormatTime, mLiveStr and
        /// mReplayLiveStr take a viewer count, and mAfterLiveStr is used as is.
        /// </summary>
        private string mBeforeLiveStr = "直播未开始 ： 直播将于{0}开始";
        private string mLiveStr      = "直播中 共有 {0}人正在看";
        private string mAfterLiveStr = "直播已结束";
        private string mReplayLiveStr = "直播回放 {0}人看过";

        /// <summary>
        /// Display fields for each object, built by SetDataItems from its album data.
        /// </summary>
        public Dictionary<GameObject , JsonData> mGameObjectContent = new Dictionary<GameObject, JsonData>();

        /// <summary>
        /// Held by SetDataItems so that album fetches run one at a time, even when several thread
        /// pool tasks run at once.
        /// </summary>
        public object myLock = new object();

        public PrimaryRecommendModel() : base() {
            // Marks first use right away, so only the first instance ever built on a device sees
            // mFirstTime set.
            if (!CheckIfUsed()) {
                mFirstTime = true;
                SetUsed();
            }

            if(Debug.isDebugBuild)
                mIsDebug = true;

            // Download-service messages update mDownloadStatus for albums already loaded. This
            // registration is made in the constructor, so each instance adds its own receiver.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnDownloadTriged, DownloadTrigged);
        }

        /// <summary>
        /// Updates the icon state of every loaded object whose album id matches the task's album
        /// id, and only when that album's tvCount is 0.
        /// </summary>
        private void DownloadTrigged(object obj)
        {
            if (obj == null)
                return;

            LOG("DownloadTrigged");

            // The message payload must be a VideoDownloadTask, or this cast throws.
            var task = (VideoDownloadService.VideoDownloadTask)obj;

            // Copies the keys first, so the loop can overwrite entries in mDownloadStatus without
            // enumerating the dictionary it is changing.
            var go = mDownloadStatus.Keys.ToArray();
            foreach (var g in go) { 
                var gg = mDataItems[g];
                if (gg.AlbumAbstract.qpId.ToString().Equals(task.GetTaskInfo().albumId) && gg.AlbumAbstract.tvCount == 0)
                {
                    // Any status not listed below leaves the current icon state unchanged.
                    switch (task.GetTaskInfo().status)
                    {
                        case VideoDownloadService.VideoDownloadTaskStatus.Complete:
                            mDownloadStatus[g] = DownloadIconStatus.DownloadFinish;
                            break;
                        case VideoDownloadService.VideoDownloadTaskStatus.Idle:
                        case VideoDownloadService.VideoDownloadTaskStatus.Started:
                        case VideoDownloadService.VideoDownloadTaskStatus.Paused:
                        case VideoDownloadService.VideoDownloadTaskStatus.Waiting:
                        case VideoDownloadService.VideoDownloadTaskStatus.Checking:
                            mDownloadStatus[g] = DownloadIconStatus.Downloading;
                            break;
                    }
                }
            }
        }     

        /// <summary>
        /// PlayerPrefs returns the default -1 when the key has never been set, so a missing key
        /// means "not used yet".
        /// </summary>
        public bool CheckIfUsed()
        {
            int version = PlayerPrefs.GetInt(Key, -1);
            return version == -1 ? false : true;
        }

        protected void SetUsed() {
            PlayerPrefs.SetInt(Key, 1);
        }

        /// <summary>
        /// Clears only the per-GameObject dictionaries. mQueryCount, mAlbumIds, mTotalCount and the
        /// server times keep their values.
        /// </summary>
        public void ResetData() {
            mGameObjectContent.Clear();
            mDataItems.Clear();
            mThumbnails.Clear();
            mPreview.Clear();
            mDownloadStatus.Clear();
        }

        /// <summary>
        /// Runs on a TVAPI pool thread. mCurrentServerTime changes only on success (error code 0);
        /// on failure the previous value stays and the error code is returned.
        /// </summary>
        protected int InitTime() {
            qv_system_time time = new qv_system_time();
            int errorCode = VRServiceManager.GetTVApiService().AsyncQueryGetSystemTime(ref time);
            if (errorCode == 0) {
                // Converts seconds to milliseconds, for example a timestamp of 1,700,000,000
                // becomes 1,700,000,000,000.
                mCurrentServerTime = (ulong)time.timestamp * 1000;    
            }
            return errorCode;
        }

        public override void RequestDataDone(object responseData) {
            base.RequestDataDone(responseData);
          
        }

        /// <summary>
        /// Starts one data step. Work that calls the TV API is queued on the TVAPI thread pool, and
        /// its completion callback reports the step's result or turns a non-zero code into a
        /// network error report.
        /// </summary>
        public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam) {

            // Sampled on the calling thread when the request is made; the RetrieveQueryRecommend
            // task reads it later.
            mHasNetwork = Application.internetReachability != NetworkReachability.NotReachable;

            
            base.RequestWidgetData(nav, requestWidget, requestParam);

            // requestParam must be an WellaliaTuple<PRDataRequestType, object, object>, otherwise the
            // cast throws. Item1 selects the step, and Item2 and Item3 carry the step's arguments.
            var param = (WellaliaTuple<PRDataRequestType, object, object>)requestParam;
            base.RequestWidgetData(nav, requestWidget, requestParam);
            var type = param.Item1;
            switch (type) {
                // The work returns InitTime's error code, but the completion callback reports
                // success whatever that code is. mCurrentServerTime then holds either the new or
                // the old time.
                case PRDataRequestType.RetrieveCurrentTime:
                    {
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI
                                                                             , (object obj) => {
                                                                                 int error_code = InitTime();
                                                                                 return error_code;

                                                                             }
                                                                                     , (ch, ts, param1) => {
                                                                                         // A destroyed widget drops the result, so nothing is
                                                                                         // reported to a widget that is gone.
                                                                                         if (WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.PrimaryRecommend) == WidgetStatus.Destroy)
                                                                                             return;

                                                                                         this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveCurrentTime, null, null));
                                                                                     }
                                            , "PrimaryRecommendModel:RetrieveCurrentTime");
                    }
                    break;
                case PRDataRequestType.RetrieveQueryRecommend:
                    {
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI
                                                                             , (object obj) =>
                                                                                                {                  
                                                                                                    // Status 11 is what RequestDataDoneNetworkIssue maps
                                                                                                    // to the "network unreachable" report.
                                                                                                    if (mFirstTime && !mHasNetwork)
                                                                                                        return 11;

                                                                                                    // Replaces the shared count object on a pool thread.
                                                                                                    // Any step that reads mQueryCount before this task
                                                                                                    // finishes sees partial or old data.
                                                                                                    mQueryCount = new qv_query_count();
                                                                                                    int firstIndex = 0;
                                                                                                    int queriedCount = REQUEST_COUNT;
                                                                                                    int moduleIndex = 0;
                                                                                                    int error_code = -1;
                                                                                                    var start = DateTime.Now.Ticks;

                                                                                                    DordatorLog.LogError("cardid: " + PrimaryRecommendWidget.CurrentCard.cardID + " cardlayout: " + PrimaryRecommendWidget.CurrentCard.dataLayout);

                                                                                                    // Reads the card's first module (moduleIndex 0). The
                                                                                                    // cache is used when the TV API says it holds that
                                                                                                    // card's content; otherwise the server is queried.
                                                                                                    // Both calls fill mQueryCount.
                                                                                                    if (VRServiceManager.GetTVApiService().CheckCardContentHaveCache(PrimaryRecommendWidget.CurrentCard.dataLayout,
                                                                                                                                                                     PrimaryRecommendWidget.CurrentCard.cardID,
                                                                                                                                                                     moduleIndex))
                                                                                                    {
                                                                                                        DordatorLog.LogError("PrimaryRecommendModule: Query content from cache");
                                                                                                        error_code = VRServiceManager.GetTVApiService().QueryCardContensWithCache(PrimaryRecommendWidget.CurrentCard.dataLayout,
                                                                                                                                                                                                        PrimaryRecommendWidget.CurrentCard.cardID,
                                                                                                                                                                                                        moduleIndex,
                                                                                                                                                                                                        firstIndex,
                                                                                                                                                                                                        queriedCount,
                                                                                                                                                                                                        ref mQueryCount);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        DordatorLog.LogError("PrimaryRecommendModule: Query content from server");
                                                                                                        error_code = VRServiceManager.GetTVApiService().QueryCardContensFromServer(PrimaryRecommendWidget.CurrentCard.dataLayout,
                                                                                                                                                                                                    PrimaryRecommendWidget.CurrentCard.cardID,
                                                                                                                                                                                                    moduleIndex,
                                                                                                                                                                                                    firstIndex,
                                                                                                                                                                                                    queriedCount,
                                                                                                                                                                                                    ref mQueryCount);
                                                                                                    }
                                                                                                   
                                                                                                    // Above 4, the count is rounded down to a multiple
                                                                                                    // of 4: 18 becomes 16 and 20 stays 20. A count of 4
                                                                                                    // or less is left as is, for example 3 stays 3.
                                                                                                    var allQueriedCount = mQueryCount.allQueriedCount;
                                                                                                    if (allQueriedCount > 4)
                                                                                                        mQueryCount.allQueriedCount -= (allQueriedCount % 4);

                                                                                                    return error_code;
                           
                                                                                                }
                                                                                     , (ch, ts, param1) =>
                                                                                        {
                                                                                            if (WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.PrimaryRecommend) == WidgetStatus.Destroy)
                                                                                                return;
                                                                                            // The completion callback reads param1 as the int
                                                                                            // the work returned: 0 reports success, and anything
                                                                                            // else goes to RequestDataDoneNetworkIssue.
                                                                                            var stat = (int)param1;
                                                                                            if (stat == 0)
                                                                                                this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveQueryRecommend, null, null));
                                                                                            else 
                                                                                                RequestDataDoneNetworkIssue(stat);
                                                                                        }
                                            , "PrimaryRecommendModel:RetrieveQueryRecommend");
                    }
                    break;
                case PRDataRequestType.RetrieveTotalCount:
                    {
                        // Runs at once, with no pool task. A count of 0 is reported as a network
                        // error; otherwise the trimmed count from RetrieveQueryRecommend is passed
                        // as Item2.
                        if (mQueryCount.allQueriedCount == 0)
                            RequestDataDoneNetworkIssue(1);
                        else
                            this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveTotalCount, mQueryCount.allQueriedCount, null));                        
                    }
                    break;
                case PRDataRequestType.RetrieveOneAlbumData:
                    {
                        // Item2 must be the target GameObject and Item3 its int index into the
                        // queried list; wrong types make these casts throw.
                        var go = (GameObject)param.Item2;

                        var name = go.name;
                        int index = (int)param.Item3;

                        // The component is read here on the calling thread, because Unity
                        // component access belongs on the main thread and the pool task must not
                        // do it.
                        DataItem item = go.GetComponent<DataItem>();
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, 
                                                                             (object obj) =>
                                                                                                {
                                                                                                    // Fills mDataItems[go] and mGameObjectContent[go].
                                                                                                    // It returns non-zero when index is out of range or
                                                                                                    // an album call fails.
                                                                                                    var retValue = SetDataItems(go, index, item);
                                                                                                    DordatorLog.LogError("SetDataItems done: index: " + index);
                                                                                                    return retValue;
                                                                                                }
                                                                                     , (ch, ts, param1) =>
                                                                                        {
                                                                                            if (WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.PrimaryRecommend) == WidgetStatus.Destroy)
                                                                                                return;

                                                                                            // A null result is ignored without any report.
                                                                                            if (param1 == null)
                                                                                                return ;
                                                                                            var error = (int)param1;
                                                                                            // Every non-zero error is reported as a general
                                                                                            // network error (status 1), not as unreachable.
                                                                                            if (error != 0) {
                                                                                                RequestDataDoneNetworkIssue(1);
                                                                                            } 
                                                                                            else {
                                                                                                // The download status arrives through another
                                                                                                // callback. It is applied in a one-time update event
                                                                                                // action, on the main thread: mDownloadStatus changes and
                                                                                                // then RetrieveOneAlbumData is reported.
                                                                                                DownloadEntryUtil.GetDownloadStatus(mDataItems[go], (downloadStatus) => {
                                                                                                    VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, (obj)=>{
                                                                                                        LOG(string.Format("Retrieved Download Status:{0} - {1}", mDataItems[go].AlbumAbstract.name, downloadStatus));
                                                                                                        mDownloadStatus[go] = downloadStatus;

                                                                                                        // An album with episodes (tvCount > 0) and isDown ==
                                                                                                        // 1 always shows DownloadClickable, whatever status
                                                                                                        // was retrieved.
                                                                                                        if (mDataItems[go].AlbumAbstract.tvCount > 0 && mDataItems[go].AlbumAbstract.isDown == 1)
                                                                                                            mDownloadStatus[go] = DownloadIconStatus.DownloadClickable;

                                                                                                        this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveOneAlbumData, go, null));
                                                                                                    },
                                                                                                    null, false);
                                                                                                });
                                                                                                
                                                                                            }
                                                                                        }
                                            ,  "PrimaryRecommendModel:RetrieveOneAlbum");
                    }
                    break;
                case PRDataRequestType.RetrieveThumbnail:
                    {
                        // Item2 must be the GameObject; it is passed through as the callback's
                        // user data so PosterTextureCallback knows which object the texture
                        // belongs to.
                        var obj = (GameObject)param.Item2;

                        DataItem item = obj.GetComponent<DataItem>();
                        LOG("PRDataRequestType.RetrieveThumbnail");
						// Requires the DataItem to already hold its AlbumAbstract, so
						// RetrieveOneAlbumData should have completed for this object first.
						ScriptManager.GetInstance ().ImageMgr.GetAlbumAbsImageAsync (item.AlbumAbstract, ImageUtils.ImageType.LandscapeDefault, true, PosterTextureCallback, obj, ImageMaskType.ImageMaskType_TBLR);
					} break;
			default: break;
            }
        }



        /// <summary>
        /// Runs on a pool thread under myLock. It fetches the album at index for the current card,
        /// stores it on item and in mDataItems, and builds the JsonData display fields. It returns
        /// 0 on success and non-zero otherwise.
        /// </summary>
        private int SetDataItems(GameObject obj, int index, DataItem item)
        {
            lock (myLock)
            {
                int errorCode = 1;
                UiAlbumAbstract abs = new UiAlbumAbstract();

                // Bounds check against the trimmed count: with allQueriedCount 16, index 16 or
                // higher returns 1 without calling the TV API.
                if (mQueryCount.allQueriedCount <= index)
                    return 1;

                int cardLayout = PrimaryRecommendWidget.CurrentCard.dataLayout;
                string cardID = PrimaryRecommendWidget.CurrentCard.cardID;

                // Layout 0 fetches a normal album first and, if it is live, fetches it again with
                // the live call. Layout 1 uses GetCardContentLanlario. Any other layout keeps
                // errorCode 1 and fails.
                if(cardLayout == 0)
                {
                    errorCode = VRServiceManager.GetTVApiService().GetCardContentAlbumNormal(cardID, index, ref abs);
                    if(abs.isLive == 1)
                        errorCode = VRServiceManager.GetTVApiService().GetCardContentAlbumLive(cardID, index, ref abs);
                }
                else if(cardLayout == 1)
                    errorCode = VRServiceManager.GetTVApiService().GetCardContentLanlario(cardID, index, ref abs);

                DordatorLog.Log("SetDataItems->GetRecommendAlbumInfo: " + errorCode);

                if (errorCode != 0)
                    return errorCode;


                // mDataItems is updated here, before the live-count call below. If that call
                // fails, the item is stored but mGameObjectContent[obj] keeps its earlier value or
                // stays absent.
                item.AlbumAbstract = abs;
                mDataItems[obj] = item;

                LOG("SetDataItems ====item.AlbumAbstract.qpId:" + item.AlbumAbstract.qpId);
                JsonData data = new JsonData();
                // Pay marks map to Key_Paytype as Vip 0, Coupon 1 and Charge 2. With no mark, the
                // key is left out.
                var payMark = TVApiUtil.GetPayMarkFlag(item.AlbumAbstract.payMark);

                if (payMark != PosterMarkFlag.None)
                {
                    if(payMark == PosterMarkFlag.Vip)
                        data[Key_Paytype] = 0;
                    else if(payMark == PosterMarkFlag.Charge)
                        data[Key_Paytype] = 2;
                    else if(payMark == PosterMarkFlag.Coupon)
                        data[Key_Paytype] = 1;
                }

                DordatorLog.Log("SetDataItems-> GetPayMarkFlag: " + payMark);

                // Panorama marks map to Key_PanaramaType as ThreeD 3, Panorama 4 and
                // ThreeDPanorama 5.
                var panaramaMark = TVApiUtil.GetPanoramaMarkFlag(item.AlbumAbstract.qpId.ToString(), item.AlbumAbstract.is3D != 0, item.AlbumAbstract.videoType, item.AlbumAbstract.panoType);
                if (panaramaMark != PosterMarkFlag.None)
                {
                    if (panaramaMark == PosterMarkFlag.ThreeD)
                        data[Key_PanaramaType] = 3;
                    else if(panaramaMark == PosterMarkFlag.ThreeDPanorama)
                        data[Key_PanaramaType] = 5;
                    else if(panaramaMark == PosterMarkFlag.Panorama)
                        data[Key_PanaramaType] = 4;
                }

                DordatorLog.Log("SetDataItems-> GetPanoramaMarkFlag: " + panaramaMark);

                // When several checks match, the last one wins: an interactive live album gets 7,
                // and any id ending in "02" gets 8.
                if (item.AlbumAbstract.isLive != 0)
                    data[Key_ContentType] = 6;

                if (item.AlbumAbstract.isInteract != 0)
                    data[Key_ContentType] = 7;

                if (item.AlbumAbstract.qpId.ToString().EndsWith("02"))
                    data[Key_ContentType] = 8;

                //title
                data[Key_Title] = item.AlbumAbstract.name;

                string idStr = item.AlbumAbstract.qpId.ToString();
                if (TVApiUtil.CheckIfJiemuAlbum(idStr))
                    data[Key_OneShortDesc] = string.Empty + item.AlbumAbstract.promptDesc;
                // The topic total is written only for content type 8, that is, ids ending in "02".
                if (data.Keys.Contains(Key_ContentType) && (int)data[Key_ContentType] == 8)
                {
                    data[Key_TopicTotal] = String.Format("共 {0} 个视频", item.AlbumAbstract.tvCount);
                }

                // Only when CheckIfZhuanjiAlbum holds: source type 0 shows an episode count built
                // from tvsets, and source type 1 shows a date string from latestTime.
                if(item.AlbumAbstract.albumSourceType == 0 && TVApiUtil.CheckIfZhuanjiAlbum(item.AlbumAbstract.qpId.ToString()))
                    data[Key_Update]    = "更新到" + item.AlbumAbstract.tvsets + "集";
                if (item.AlbumAbstract.albumSourceType == 1 && TVApiUtil.CheckIfZhuanjiAlbum(item.AlbumAbstract.qpId.ToString()))
                    data[Key_Update] = PlayLikeDataUtil.getStrByDate(item.AlbumAbstract.latestTime);

                //直播
                if (item.AlbumAbstract.isLive != 0)
                {
                    var liveStr = string.Empty;
                    // Live times are compared in milliseconds with the server time. A start time
                    // still in the future shows the formatted start time.
                    if (item.AlbumAbstract.liveStartPlayTime > mCurrentServerTime)
                    {
                        // Milliseconds × 10000 gives .NET ticks (1 ms = 10,000 ticks), which is
                        // what FormatTime expects.
                        liveStr = String.Format(mBeforeLiveStr, FormatTime((long)(item.AlbumAbstract.liveStartPlayTime * 10000)));
                        data[Key_LiveStr] = liveStr;
                    }
                    else
                    {
                        var live = item.AlbumAbstract;

                        var roomid = live.roomId;
                        ulong con = 0;
                        // Reads the room's viewer count. On failure the method returns 1, and the
                        // object's content is not updated.
                        errorCode = VRServiceManager.GetTVApiService().LiveFrequency(roomid, out con);
                        if (errorCode != 0)
                            return 1;
                        // Counts above 10000 are shown in units of 10000 with integer division:
                        // 25000 becomes "2" plus the suffix, while exactly 10000 stays "10000".
                        string count = con > 10000 ? (con / 10000 + "万") : con.ToString();
                        if (live.liveStopPlayTime < mCurrentServerTime)
                        {
                            // The replay window is liveMaxPlayBackPeriod × 1000 ms after the stop
                            // time. For example, stop 1,000,000 with period 3600 allows replay
                            // while the server time is below 4,600,000, and only if
                            // ModelSwitch.IsShowLivingBack is on.
                            if(ModelSwitch.IsShowLivingBack && live.liveStopPlayTime + live.liveMaxPlayBackPeriod * 1000 > mCurrentServerTime)
                            {
                                liveStr = String.Format(mReplayLiveStr, count);
                            }
                            else    //播出结束
                                liveStr = mAfterLiveStr;
                        }
                        else
                        {
                            liveStr = String.Format(mLiveStr, count);
                        }

                        data[Key_LiveStr] = liveStr;
                    }
                }

                // Overwrites any earlier content for this object.
                mGameObjectContent[obj] = data;

                DordatorLog.Log("SetDataItems-> Data Content: "+ data.ToJson());

                return 0;
            }

        }

        public void SetPreviousTime() {
            mPreviousServerTime = mCurrentServerTime;
        }

        /// <summary>
        /// Image callback for RetrieveThumbnail: data is the GameObject passed to
        /// GetAlbumAbsImageAsync.
        /// </summary>
        void PosterTextureCallback(Texture tex, object data, PosterImageFlag imageFlag) {
            DordatorLog.Log("PrimaryRecommendModel:PosterTextureCallback");

            if (WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.PrimaryRecommend) == WidgetStatus.Destroy)
                return;


            var go = (GameObject)data;
            // The same texture is stored as both thumbnail and preview.
            mThumbnails[go] = tex;
			mPreview[go] = tex;

            this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveThumbnail, go, tex));
            // Wrap mode is set only after the widget has been notified.
            tex.wrapMode = TextureWrapMode.Clamp;
        }

        /// <summary>
        /// Status 11 reports "network unreachable", any other non-zero status reports a network
        /// error, and 0 reports nothing.
        /// </summary>
        private void RequestDataDoneNetworkIssue(int status)
        {
            if (status == 11)
            {
                this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveNetworkUnreachable, "Oops, 当前无网络连接请检查", null));
            }
            else if (status != 0)
                this.RequestDataDone(new WellaliaTuple<PRDataRequestType, object, object>(PRDataRequestType.RetrieveNetworkError, "Oops, 网络异常请重试", null));
        }

        /// <summary>
        /// Takes ticks since 1970-01-01 and starts from 08:00 that day, so the result is shifted
        /// eight hours from UTC. Ticks 0 format as month 1, day 1, 08:00.
        /// </summary>
        private string FormatTime(long time)
        {
            string formatTime = "{0}月{1}日 {2:HH}:{3:mm}";
            DateTime localTime = new DateTime(1970, 1, 1, 8, 0, 0);
            localTime = localTime.AddTicks(time);
            // The same DateTime is passed twice so that {2:HH} supplies the hour and {3:mm} the
            // minutes.
            return string.Format(formatTime, localTime.Month, localTime.Day, localTime, localTime);
        }

        /// <summary>
        /// Maps a ContentTypes value to its display label; any value not listed returns an empty
        /// string.
        /// </summary>
        public static String GetStringViaEnum(ContentTypes type) {
            string str = string.Empty;
            switch (type) {
                case ContentTypes.ContentTypeInteractive:
                    str = "互动视频";
                    break;
                case ContentTypes.ContentTypeTopic:
                    str = "专题";
                    break;
                case ContentTypes.PanaramaType3D:
                    str = "3D";
                    break;
                case ContentTypes.PanaramaTypePanarama:
                    str = "全景";
                    break;
                case ContentTypes.PanaramaTypePanarama3D:
                    str = "3D全景";
                    break;
                case ContentTypes.PaytypeCharge:
                    str = "付费";
                    break;
                case ContentTypes.PaytypeCoupon:
                    str = "用券";
                    break;
                case ContentTypes.PaytypeVIP:
                    str = "VIP";
                    break;
                case ContentTypes.ContentTypeLive:
                    str = "直播";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Prefixes each message with the runtime type name of this instance.
        /// </summary>
        private void LOG(string log) {
            DordatorLog.LogKeyInfo(string.Format("{0} -> {1}", this.GetType().Name, log));
        }
    }


}
