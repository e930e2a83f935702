using System.Diagnostics;

public abstract class StatisticService : VRService
{
    /// <summary>
    /// The timer runs from creation. Pause and Resume keep the total, while Reset restarts from
    /// zero and leaves it running.
    /// </summary>
    public class StatisticTimer
    {
        private Stopwatch mStopwatch = Stopwatch.StartNew();

        public void Reset() { mStopwatch.Restart(); }

        public void Pause() { mStopwatch.Stop(); }

        public void Resume() { mStopwatch.Start(); }

        /// <summary>
        /// Whole milliseconds, with paused spans left out.
        /// </summary>
        public long GetDuration() { return mStopwatch.ElapsedMilliseconds; }
    }

    /// <summary>
    /// The parameter is ignored, and both Initialize and Uninitialize always succeed.
    /// </summary>
    public override int Initialize(object param)
    {
        mIsInitialized = true;
        return Status.Succeeded;
    }

    public override int Uninitialize()
    {
        mIsInitialized = false;
        return Status.Succeeded;
    }

    public abstract void OnError(string errorId, string errorTitle, string errorContent);
    public abstract void RecordTechParams(string errorId, string performance, string tm_performance, string errorTitle, string errorContent);
    public abstract void OnEventStartup(string eventId, int continueStartupDays);
    public abstract void OnEventQuit(string eventId, long duration);
    public abstract void OnActionClick(string ctrlId, string pageId);
    public abstract void OnActionClick(string ctrlId, string block, string pageId, int curVideoStream, int targetVideoStream);
    public abstract void OnRseatClick(string rpage, string block, string rseat, string vr_cj, string qpid, string s_token);
    public abstract void OnRseatPositionClick(string rpage, string block, string rseat, string position, string vr_cj, string qpid);
    public abstract void OnActionShow(string rpage, string parentRpage, string parentBlock, string parentRseat, string vr_cj);
    public abstract void OnActionFocuse(string ctrlId, string pageId, long duration, string vr_cj, string block);
    public abstract void OnLocalPlayDuration(string name, string size, string ext, string height, string width, string vra, string pv, string ptp, string vtm, string ptm, string vs, string video, string audio);
    public abstract void OnAppLaunch();

    /// <summary>
    /// The play record of an online video; platforms whose statistics carry none keep this.
    /// </summary>
    public virtual void OnVideoPlayDuration(string eventId, ValleTra.TVApiUtil.ChannelType videoType, ulong originChnId, ulong qpId, ulong tvId, long duration, int endType) { }
}
