/*
 * Forwards statistics calls to native functions linked into the iOS app by overriding the
 * StatisticService hooks, with one extern per kind of report. Most overrides pass their arguments
 * straight through. The stream-switch click instead takes its scene tag from the shared
 * VR_CJ.Current_CJ. The show report adds a scene duration from SceneDurationManager, but only when
 * ActionShowStatisticEntity.isSwitchScene accepts the page pair. Initialize and Uninitialize defer
 * to the base class, and the startup, quit and app-launch hooks send nothing.
 */
using System.Runtime.InteropServices;
using ValleTra;
public class IOSStatisticService : StatisticService
{
	/// <summary>
	/// On iOS, Unity's "__Internal" binds these externs to native code built into the app itself,
	/// so every declaration here needs a C function with the same name and argument order in the
	/// native build.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void StatisticOnError(string errorId,string title,string content);

	[DllImport("__Internal")]
	private static extern void StatisticOnTechRecord(string techId,string performance,string duration,string title,string content);
	//点击控件
	[DllImport("__Internal")]
	private static extern void StatisticOnActionClickCtrl(string ctrlId,string pageId);
	//点击切换码流
	[DllImport("__Internal")]
	private static extern void StatisticOnActionClickSwitchStream(string ctrlId,string block,string pageId,string vrcj,int curVideoStream,int targetVideoStream);
	//点击事件
	[DllImport("__Internal")]
	private static extern void StatisticOnActionClickRseat(string rpage,string block,string rseat,string vrcj,string qpId,string stoken);
	//点击Position
	[DllImport("__Internal")]
	private static extern void StatisticOnActionClickRseatPosition(string rpage,string block,string rseat,string position,string vrcj,string qpId);
	//曝光量
	[DllImport("__Internal")]
	private static extern void StatisticOnActionShow(string rpage,string parentRpage, string parentBlock, string parentRseat, string vrcj,long duration);
	//执行动作完成
	[DllImport("__Internal")]
	private static extern void StatisticOnActionFocuse(string ctrlId,string pageId,long duration,string vrcj,string block);
	//播放完成
	[DllImport("__Internal")]
	private static extern void StatisticOnLocalVideoDuration(string name,string size, string ext, string height, string width, string vra,
		                                                      string pv, string ptp, string vtm, string ptm, string vs, string video, string audio);

	public override int Initialize(object param)
	{
		return base.Initialize(param);
	}

	public override int Uninitialize()
	{
		return base.Uninitialize();
	}

	public  override void OnError(string errorId, string errorTitle, string errorContent)
	{
		StatisticOnError (errorId, errorTitle, errorContent);
	}

	public override void RecordTechParams(string errorId, string performance, string tm_performance, string errorTitle, string errorContent)
	{
		StatisticOnTechRecord(errorId, performance, tm_performance, errorTitle, errorContent);
	}

	public override void OnEventStartup(string eventId, int continueStartupDays)
	{
	}

	public override void OnEventQuit(string eventId, long duration)
	{
	}

	//点击控件
	public override void OnActionClick(string ctrlId,string pageId){
		StatisticOnActionClickCtrl (ctrlId,pageId);
	}

	//切换码流
	public override void OnActionClick(string ctrlId, string block, string pageId, int curVideoStream,int targetVideoStream)
	{
		// The scene tag comes from the static VR_CJ.Current_CJ at call time, not from the caller.
		// It therefore holds whatever SceneDurationManager.Reset or any other code last wrote
		// there.
		StatisticOnActionClickSwitchStream (ctrlId, block, pageId, VR_CJ.Current_CJ, curVideoStream, targetVideoStream);
	}

	public override void OnRseatClick(string rpage,string block, string rseat, string vr_cj, string qpid, string s_token)
	{
		StatisticOnActionClickRseat (rpage,block,rseat,vr_cj,qpid,s_token);
	}

	public override void OnRseatPositionClick(string rpage,string block,string rseat,string position,string vr_cj,string qpid)
	{
		StatisticOnActionClickRseatPosition (rpage,block,rseat,position,vr_cj,qpid);
	}

	public override void OnActionShow(string rpage, string parentRpage, string parentBlock, string parentRseat, string vr_cj)
	{
		// -1 marks "no duration": the native side gets a real value only for the page pairs that
		// isSwitchScene lists.
		long duration = -1;
		// GetDuration returns the timer value divided by 1000 as text, and long.Parse turns it
		// back into a number. If that text were not a plain integer, long.Parse would throw here
		// and no report would be sent.
		if (ActionShowStatisticEntity.isSwitchScene (rpage,parentRpage))  //业务切换上报时间参数
			duration = long.Parse (ValleTra.SceneDurationManager.GetInstance ().GetDuration ());
		
		StatisticOnActionShow (rpage, parentRpage, parentBlock,parentRseat,vr_cj,duration);
	}

	//实际执行动作完成
	public override void OnActionFocuse(string ctrlId, string pageId, long duration, string vr_cj, string block)
	{
		StatisticOnActionFocuse (ctrlId, pageId, duration, vr_cj, block);
	}

	//播放完成
	public override void OnLocalPlayDuration(string name,string size, string ext, string height, string width, string vra, 
		string pv, string ptp, string vtm, string ptm, string vs, string video, string audio)
	{
		StatisticOnLocalVideoDuration (name,size,ext,height,width,vra,pv,ptp,vtm,ptm,vs,video,audio);
	}
	//应用启动
	public override void OnAppLaunch()
	{

	}


}
