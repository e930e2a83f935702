using System;
using System.Text;
using ValleTra;

public class CommonStatisticService : StatisticService {
    /// <summary>
    /// Shared by all instances and cleared before each message, so every log line is built in the
    /// same buffer.
    /// </summary>
    static StringBuilder mLogSB = new StringBuilder();

    StatisticWorker[] mStatistics;

    /// <summary>
    /// Slot indexes into mStatistics; the values must stay 0..Performance with no gaps, because
    /// Count derives the array size from the last one.
    /// </summary>
    private class StatisticType {
        public const int Act = 0;
        public const int Stp = 1;
        public const int Ply = 2;
        public const int Err = 3;
        public const int LocalPlay = 4;
        public const int Performance = 5;

        /// <summary>
        /// Performance is 5, so this returns 6; a new type added after Performance must also
        /// replace it here.
        /// </summary>
        public static int Count() {
            return Performance + 1;
        }

        /// <summary>
        /// For example 5 is valid and 6 or -1 are not.
        /// </summary>
        public static bool IsValid(int statisticType) {
            return statisticType >= 0 && statisticType < Count();
        }
    }

    public CommonStatisticService() {
        // Every slot is filled below, so the loops over mStatistics never meet a null worker.
        mStatistics = new StatisticWorker[StatisticType.Count()];
        mStatistics[StatisticType.Act] = new ActStatisticWorker();
        mStatistics[StatisticType.Stp] = new StpStatisticWorker();
        mStatistics[StatisticType.Ply] = new PlyStatisticWorker();
        mStatistics[StatisticType.Err] = new ErrStatisticWorker();
        mStatistics[StatisticType.LocalPlay] = new LocalPlayStatisticWorker();
        mStatistics[StatisticType.Performance] = new PerformanceStatisticWorker();
    }

    public override int Initialize(object param) {
        int ret = base.Initialize(param);
        // Callbacks and worker setup happen only when the base service reports success; any other
        // status is returned unchanged with nothing registered.
        if (ret == VRService.Status.Succeeded) {
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_PAUSE, OnApplicationPause, null, true);
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.VRAPP_QUIT, OnApplicationQuit, null, true);

            foreach (StatisticWorker statisticWorker in mStatistics) {
                statisticWorker.EnableCheckTimer(true);
                statisticWorker.LoadStatistic();
            }
        }
        return ret;
    }

    public override int Uninitialize() {
        // Unregisters the same two handlers that Initialize added, so the service can be
        // initialized again without duplicate callbacks.
        int ret = base.Uninitialize();
        if (ret == VRService.Status.Succeeded) {
            VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.EVENT_ON_PAUSE, OnApplicationPause);
            VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.VRAPP_QUIT, OnApplicationQuit);

            foreach (StatisticWorker statisticWorker in mStatistics) {
                statisticWorker.EnableCheckTimer(false);
            }
        }
        return ret;
    }

    private void OnCheckStatisticTimer() {
        PrintLog("OnCheckStatisticTimer");
        foreach (StatisticWorker statisticWorker in mStatistics) {
            statisticWorker.CheckSendStatistic();
        }
    }

    private void OnApplicationPause(object param) {
        PrintLog("OnApplicationPause");
        // Each worker saves before it sends, in slot order from Act to Performance.
        foreach (StatisticWorker statisticWorker in mStatistics) {
            statisticWorker.SaveStatistic();
            statisticWorker.InvokeSendStatistic();
        }
    }

    private void OnApplicationQuit(object param) {
        PrintLog("OnApplicationQuit");
        // Thread.Start returns at once, so the quit callback does not wait for the workers to
        // finish saving.
        new System.Threading.Thread(delegate() {
            foreach (StatisticWorker statisticWorker in mStatistics) {
                statisticWorker.SaveStatisticTask(null);
            }
        }).Start();
    }

    public override void OnError(string errorId, string errorTitle, string errorContent) {
        PrintLog("OnError : {0}, {1}", errorTitle, errorContent);
        // The error id string is turned into a code by StatisticEntity.GetErrorCode before it is
        // cached in the Err worker.
        mStatistics[StatisticType.Err].AddToCache(new ErrorStatisticEntity(StatisticEntity.GetErrorCode(errorId), errorTitle, errorContent));
    }

    public override void RecordTechParams(string errorId, string performance, string tm_performance, string errorTitle, string errorContent) {
        PrintLog("RecordTechParams : {0}, {1}={2}, {3}, {4}", errorId, performance, tm_performance, errorTitle, errorContent);
        mStatistics[StatisticType.Performance].AddToCache(new PerformanceStatisticEntity(StatisticEntity.GetErrorCode(errorId), performance, tm_performance, errorTitle, errorContent));
    }

    public override void OnEventStartup(string eventId, int continueStartupDays) {
        PrintLog("OnEvent : {0}, {1}", eventId, continueStartupDays);
        // A negative pingback type means the event id did not map to a type, and the event is
        // dropped without being cached.
        int itype = StatisticEntity.GetPingbackType(eventId);
        if (itype >= 0) {
            mStatistics[StatisticType.Stp].AddToCache(new EventStartupStatisticEntity(itype, continueStartupDays));
        }
    }
    public override void OnEventQuit(string eventId, long duration) {
        PrintLog("OnEvent : {0}, {1}", eventId, duration);
        int itype = StatisticEntity.GetPingbackType(eventId);
        if (itype >= 0) {
            // Quit events are cached in the same Stp worker as startup events.
            mStatistics[StatisticType.Stp].AddToCache(new EventQuitStatisticEntity(itype, duration, "2"));
        }
    }

    public override void OnActionClick(string ctrlId, string pageId) {
        PrintLog("OnActionClick : {0}, {1}", ctrlId, pageId);
        mStatistics[StatisticType.Act].AddToCache(new ActionClickStatisticEntity(ctrlId, pageId));
    }

    public override void OnActionClick(string ctrlId, string block, string pageId, int curVideoStream, int targetVideoStream) {
        PrintLog("OnActionClick : {0}, {1}, {2}, {3}, {4}", ctrlId, block, pageId, curVideoStream, targetVideoStream);
        mStatistics[StatisticType.Act].AddToCache(new ActionClickStatisticEntity(ctrlId, block, pageId, curVideoStream, targetVideoStream));
    }

    public override void OnRseatClick(string rpage, string block, string rseat, string vr_cj, string qpid, string s_token) {
        PrintLog("OnRseatClick : rpage={0}, block={1}, rseat={2}, vr_cj={3}", rpage, block, rseat, vr_cj);
        // 无论何种情况，rseat点击都更新当前点击的rseat,block,rpage,vr_cj
        UpdateStatisticValue(rpage, block, rseat, vr_cj);
        // This overload passes true and keeps the caller's s_token, while OnRseatPositionClick
        // passes a position and an empty token instead.
        mStatistics[StatisticType.Act].AddToCache(new ActionClickStatisticEntity(rpage, block, rseat, true, vr_cj, qpid, s_token));
    }

    public override void OnRseatPositionClick(string rpage, string block, string rseat, string position, string vr_cj, string qpid) {
        PrintLog("OnRseatPositionClick : rpage={0}, block={1}, rseat={2}, position={3}, vr_cj={4}", rpage, block, rseat, position, vr_cj);
        // 无论何种情况，rseat点击都更新当前点击的rseat,block,rpage,vr_cj
        UpdateStatisticValue(rpage, block, rseat, vr_cj);
        mStatistics[StatisticType.Act].AddToCache(new ActionClickStatisticEntity(rpage, block, rseat, position, vr_cj, qpid, string.Empty));
    }

    public override void OnActionShow(string rpage, string parentRpage, string parentBlock, string parentRseat, string vr_cj) {
        PrintLog("OnActionShow : {0}, parentRpage={1}, parentBlock={2}, parentRseat={3}, vr_cj={4}", rpage, parentRpage, parentBlock, parentRseat, vr_cj);
        mStatistics[StatisticType.Act].AddToCache(new ActionShowStatisticEntity(rpage, parentRpage, parentBlock, parentRseat, vr_cj));
    }

    public override void OnActionFocuse(string ctrlId, string pageId, long duration, string vr_cj, string block) {
        PrintLog("OnActionFocuse : {0}, {1}, {2}", ctrlId, pageId, duration);
        // The entity takes block as its second argument, ahead of pageId, which is not the order
        // of this method's parameters; the log line leaves out vr_cj and block.
        mStatistics[StatisticType.Act].AddToCache(new ActionFocuseStatisticEntity(ctrlId, block, pageId, duration, vr_cj));
    }

    public override void OnLocalPlayDuration(string name, string size, string ext, string height, string width, string vra, string pv, string ptp, string vtm, string ptm, string vs, string video, string audio) {
        PrintLog("OnLocalPlayDuration : name={0}, size={1}, ext={2}, height={3}, width={4}, vra={5}, pv={6}, ptp={7}, vtm={8}, ptm={9}, vs={10}, video={11}, audio={12}", name, size, ext, height, width, vra, pv, ptp, vtm, ptm, vs, video, audio);
        // All thirteen strings are passed through unchanged and in the same order as the
        // parameters.
        mStatistics[StatisticType.LocalPlay].AddToCache(new LocalPlayStatisticEntiry(name, size, ext, height, width, vra, pv, ptp, vtm, ptm, vs, video, audio));
    }
    public override void OnVideoPlayDuration(string eventId, TVApiUtil.ChannelType videoType, ulong originChnId, ulong qpId, ulong tvId, long duration, int endType) {
        PrintLog("OnVideoPlayDuration : {0}, qpId={1}, tvId={2}, duration={3}, endType={4}", eventId, qpId, tvId, duration, endType);
        // The pingback type from GetPingbackType is passed to the entity as it is.
        mStatistics[StatisticType.Ply].AddToCache(new VideoStatisticEntity(StatisticEntity.GetPingbackType(eventId), videoType, originChnId, qpId, tvId, duration, endType));
    }

    /// <summary>
    /// Overwrites the Previous_ fields on RPAGE, BLOCK, RSEAT and VR_CJ, so they hold the values
    /// from the latest rseat click.
    /// </summary>
    private void UpdateStatisticValue(string rpage, string block, string rseat, string vr_cj) {
        RPAGE.Previous_RPAGE = rpage;
        BLOCK.Previous_BLOCK = block;
        RSEAT.Previous_RSEAT = rseat;
        VR_CJ.Previous_CJ = vr_cj;
    }

    /// <summary>
    /// For example, PrintLog("OnError : {0}, {1}", "T", "C") logs "StatisticService.OnError : T,
    /// C".
    /// </summary>
    private void PrintLog(string format, params object[] args) {
        mLogSB.Length = 0;
        mLogSB.Append("StatisticService.");
        ValleTra.DordatorLog.Log(mLogSB.AppendFormat(format, args).ToString());
    }

    public override void OnAppLaunch() {
        // Launch pingbacks go through AppLaunchStatisticWorker.SharedInstance and not through any
        // worker in mStatistics.
        AppLaunchStatisticWorker.SharedInstance.SendAppLaunchPinkback();
    }
}
