/*
 * Builds statistics records as ordered lists of key/value string pairs. The default constructor
 * stamps each record with the time and adds the common device and app fields. Each subclass
 * constructor runs after it and appends the fields of one event kind, so the common fields always
 * come first. The one exception is AppLaunchStatisticEntity, which swaps in a fresh list. Records
 * can also be rebuilt from a stored list, and their timestamp is then recovered lazily from the
 * "stime" entry. CompareTo orders records by that timestamp, and static helpers map event ids,
 * error ids and network names to numeric codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValleTra;

internal class StatisticEntity : IComparable<StatisticEntity>
{
    /// <summary>
    /// A list, not a dictionary, so the insertion order is kept and a key may appear more than
    /// once.
    /// </summary>
    protected List<KeyValuePair<string, string>> mPropertyList;
    /// <summary>
    /// -1 means "not known yet": the Timestamp getter then looks for the "stime" entry.
    /// </summary>
    protected long mTimestamp = -1;
    public const string StatisticKeyTimestamp = "stime";

    /// <summary>
    /// The field order is fixed: v, de, stime, nu, net_work and rn always appear; adplt and adcrid
    /// follow only when non-empty. Every subclass constructor runs this first unless it calls the
    /// list constructor.
    /// </summary>
    public StatisticEntity()
    {
        mPropertyList = new List<KeyValuePair<string, string>>();
        mTimestamp = ValleTra.TimerService.GetTimeStamp();
        AddProperties("v", GetAppVersion());
        AddProperties("de", ValleTra.VRServiceManager.GetSystemInfoService().StatisticGUID);
        AddProperties(StatisticKeyTimestamp, mTimestamp.ToString());
        AddProperties("nu", GetNu());
        AddProperties("net_work", GetNetworkInfoProperty().ToString());
        // rn is a random int below int.MaxValue, as chosen by Util.GetRandomInt.
        AddProperties("rn", Util.GetRandomInt(int.MaxValue).ToString());
        string adplt = GetAdPlt();
        if (!ValleTra.StringUtil.IsEmpty(adplt))
        {
            AddProperties("adplt", GetAdPlt());
        }
        string adCrid = GetAdCrid();
        if (!ValleTra.StringUtil.IsEmpty(adCrid))
        {
            AddProperties("adcrid", GetAdCrid());
        }
    }

    /// <summary>
    /// The given list is kept by reference, so later changes to it show in this record. The
    /// timestamp stays -1 until Timestamp parses it from the list.
    /// </summary>
    public StatisticEntity(List<KeyValuePair<string, string>> propertyList)
    {
        mPropertyList = propertyList;
    }

    public KeyValuePair<string, string>[] Properties
    {
        get { return mPropertyList.ToArray(); }
    }

    /// <summary>
    /// Looks for the first "stime" entry and caches its value. If there is none, -1 is returned and
    /// the list is searched again on every access. A non-numeric value makes long.Parse throw.
    /// </summary>
    public long Timestamp
    {
        get
        {
            if (mTimestamp < 0)
            {
                foreach (KeyValuePair<string, string> property in mPropertyList)
                {
                    if (property.Key == StatisticKeyTimestamp)
                    {
                        mTimestamp = long.Parse(property.Value);
                        break;
                    }
                }
            }

            return mTimestamp;
        }
    }

    /// <summary>
    /// Sorts records by ascending timestamp. A null other counts as smaller, so nulls sort first.
    /// </summary>
    public int CompareTo(StatisticEntity other)
    {
        if (other != null)
        {
            return (int)(Timestamp - other.Timestamp);
        }

        return 1;
    }

    /// <summary>
    /// Null and empty values are both stored as string.Empty, so a property value in the list is
    /// never null.
    /// </summary>
    protected void AddProperties(string propertyName, string propertyValue)
    {
        if (string.IsNullOrEmpty(propertyValue))
        {
            propertyValue = string.Empty;
        }

        mPropertyList.Add(new KeyValuePair<string, string>(propertyName, propertyValue));
    }

    /// <summary>
    /// Unknown event ids give -1, which callers must treat as "no pingback type".
    /// </summary>
    public static int GetPingbackType(string eventId)
    {
        int pingbackType = -1;
        switch (eventId)
        {
            case StatisticDict.EventAppStartupBegin:
                pingbackType = ((int)Pingback.Type.AppStartupBegin);
                break;
            case StatisticDict.EventAppStartupEnd:
                pingbackType = ((int)Pingback.Type.AppStartupEnd);
                break;
            case StatisticDict.EventAppDuration:
                pingbackType = ((int)Pingback.Type.AppQuit);
                break;
            case StatisticDict.VideoPlayDuration:
                pingbackType = ((int)Pingback.Type.VideoDuration);
                break;
        }

        return pingbackType;
    }
    /// <summary>
    /// Unknown error ids give 0. The enum values pass through int before being widened to long.
    /// </summary>
    public static long GetErrorCode(string errorId)
    {
        long errorCode = 0L;
        switch (errorId)
        {
            case StatisticDict.ErrorCrashCSharp:
                errorCode = ((int)Pingback.Error.CrashCSharp);
                break;
            case StatisticDict.ErrorRegister:
                errorCode = ((int)Pingback.Error.Register);
                break;
            case StatisticDict.ErrorRecommend2D:
                errorCode = ((int)Pingback.Error.Recommend2D);
                break;
            case StatisticDict.TechDuration:
                errorCode = ((int)Pingback.Error.TechDuration);
                break;
        }

        return errorCode;
    }

    /// <summary>
    /// Turns the system's network name into a Pingback.Net code. "IOS 3G" and "UMTS" share the Umts
    /// code, and any name not listed, null included, falls to Unknown.
    /// </summary>
    protected static int GetNetworkInfoProperty()
    {
        string networkInfo = ValleTra.VRServiceManager.GetSystemInfoService().NetworkInfo;

        int networkInfoProperty = -1;

        switch (networkInfo)
        {
            case "WIFI":
                networkInfoProperty = ((int)Pingback.Net.Wifi);
                break;
            case "GPRS":
                networkInfoProperty = ((int)Pingback.Net.Gprs);
                break;
            case "EDGE":
                networkInfoProperty = ((int)Pingback.Net.Edge);
                break;
            case "IOS 3G":
            case "UMTS":
                networkInfoProperty = ((int)Pingback.Net.Umts);
                break;
            case "HSDPA":
                networkInfoProperty = ((int)Pingback.Net.Hsdpa);
                break;
            case "HSUPA":
                networkInfoProperty = ((int)Pingback.Net.Hsupa);
                break;
            case "HSPA":
                networkInfoProperty = ((int)Pingback.Net.Hspa);
                break;
            case "CDMA":
                networkInfoProperty = ((int)Pingback.Net.Cdma);
                break;
            case "EVDO_0":
                networkInfoProperty = ((int)Pingback.Net.Evdo_0);
                break;
            case "EVDO_A":
                networkInfoProperty = ((int)Pingback.Net.Evdo_A);
                break;
            case "1xRTT":
                networkInfoProperty = ((int)Pingback.Net.OneXRTT);
                break;
            case "HSPAP":
                networkInfoProperty = ((int)Pingback.Net.Hspap);
                break;
            case "Ethernet":
                networkInfoProperty = ((int)Pingback.Net.Ethernet);
                break;
            case "LTE":
                networkInfoProperty = ((int)Pingback.Net.Lte);
                break;
            case "Unknown":
            default:
                networkInfoProperty = ((int)Pingback.Net.Unknown);
                break;
        }

        return networkInfoProperty;
    }

    public static string GetAppVersion()
    {
        return ValleTra.VRServiceManager.GetSystemInfoService().AppVersionNameWithoutSuffix;

    }

    /// <summary>
    /// "1" on first launch and "0" otherwise.
    /// </summary>
    public static string GetNu()
    {
        return ValleTra.VRServiceManager.GetSystemInfoService().IsFirstLaunch ? "1" : "0";

    }

    public static string GetAdPlt()
    {
        return ValleTra.VRServiceManager.GetSystemInfoService().GetAdPlt();
    }

    public static string GetAdCrid()
    {
        return ValleTra.VRServiceManager.GetSystemInfoService().GetAdCrid();
    }
}

/// <summary>
/// Adds ec, excptnnm and errers after the common fields.
/// </summary>
internal class ErrorStatisticEntity : StatisticEntity
{
    public ErrorStatisticEntity(long errorCode, string errorTitle, string errorContent)
    {
        AddProperties("ec", errorCode.ToString());
        AddProperties("excptnnm", errorTitle);
        AddProperties("errers", errorContent);
    }
}
/// <summary>
/// Uses the same error keys as ErrorStatisticEntity and adds the two performance values after them.
/// </summary>
internal class PerformanceStatisticEntity : StatisticEntity
{
    public PerformanceStatisticEntity(long errorCode, string performance, string tm_performance, string errorTitle, string errorCodeContent)
    {
        AddProperties("ec", errorCode.ToString());
        AddProperties("excptnnm", errorTitle);
        AddProperties("errers", errorCodeContent);
        AddProperties("perfor", performance);
        AddProperties("tm_perfor", tm_performance);
    }
}

internal class EventStatisticEntity : StatisticEntity
{
    public EventStatisticEntity(int pingbackType)
    {
        AddProperties("t", pingbackType.ToString());
    }
}

internal class EventStartupStatisticEntity : StatisticEntity
{
    public EventStartupStatisticEntity(int pingbackType, int continueStartupDays)
    {
        AddProperties("t", pingbackType.ToString());
        // The streak count is written as decimal text, e.g. 5 gives "5".
        AddProperties("days", continueStartupDays.ToString());
    }
}


internal class EventQuitStatisticEntity : StatisticEntity
{
    /// <summary>
    /// checkHardwareResult goes in as given; a null or empty value becomes an empty string.
    /// </summary>
    public EventQuitStatisticEntity(int pingbackType, long duration, string checkHardwareResult)
    {
        AddProperties("t", pingbackType.ToString());
        AddProperties("tm", duration.ToString());
        AddProperties("is_spt", checkHardwareResult);
    }
}

internal class VideoStatisticEntity : StatisticEntity
{
    public VideoStatisticEntity(int pingbackType, ValleTra.TVApiUtil.ChannelType videoType, ulong originChnId, ulong qpId, ulong tvId, long duration, int endType)
    {
        // Only Panorama and ThreeDimension get a specific video type; any other channel type
        // reports 0.
        int apiVideoType = 0;
        switch (videoType)
        {
            case ValleTra.TVApiUtil.ChannelType.Panorama:
                apiVideoType = ((int)Pingback.VideoType.Panorama);
                break;
            case ValleTra.TVApiUtil.ChannelType.ThreeDimension:
                apiVideoType = ((int)Pingback.VideoType.TwoEidPersion);
                break;
        }

        AddProperties("c1", originChnId.ToString());
        AddProperties("r", tvId.ToString());
        AddProperties("aid", qpId.ToString());
        AddProperties("t", pingbackType.ToString());
        AddProperties("tm", duration.ToString());
        AddProperties("videotp", apiVideoType.ToString());
        AddProperties("endtp", endType.ToString());
    }
}

internal class ActionShowStatisticEntity : StatisticEntity
{

    /// <summary>
    /// The record type "22" marks a show event. c_fcstm (the scene duration text) is added only
    /// when the page pair is a scene switch.
    /// </summary>
    public ActionShowStatisticEntity(string rpage, string parentRpage, string parentBlock, string parentRseat, string vr_cj)
    {
        AddProperties("t", "22");

        AddProperties("rpage", rpage);
        AddProperties("s2", parentRpage);
        AddProperties("s3", parentBlock);
        AddProperties("s4", parentRseat);
        AddProperties("vr_cj", vr_cj);

        //验证业务切换页面组进行上报
        if (isSwitchScene(rpage,parentRpage))
        {
            string duration = ValleTra.SceneDurationManager.GetInstance().GetDuration();
            AddProperties("c_fcstm", duration);
        }
    }

    /// <summary>
    /// True only for these listed page-to-parent pairs; a null parentRpage matches none of them.
    /// </summary>
    public static bool isSwitchScene(string rpage, string parentRpage)
    {
        // The constants are the receivers of Equals, so a null rpage simply fails every test. The
        // "vr_list" prefix covers every list page at once, e.g. "vr_list_movie" or "vr_list_Nav2".
        if ((RPAGE.VR_RECOMMEND_PG.Equals(rpage) && RPAGE.VR_HMPG.Equals(parentRpage))             //推荐页->首页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && RPAGE.VR_HMPG.Equals(parentRpage))             //视频播放页->首页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && RPAGE.VR_VIDEODETAIL.Equals(parentRpage))      //视频播放页->视频描述页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && RPAGE.VR_HISTORY.Equals(parentRpage))          //视频播放页->历史页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && RPAGE.VR_LOCALPLAY_PG.Equals(parentRpage))     //视频播放页->本地缓存页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && RPAGE.VR_LOCALPLAY_TYPE_PG.Equals(parentRpage))//视频播放页->本地缓存详情页
            || (RPAGE.VR_VIDEOPLAY.Equals(rpage) && parentRpage != null && parentRpage.StartsWith("vr_list"))             //视频播放页->列表页
            || (RPAGE.VR_HMPG.Equals(rpage) && RPAGE.VR_VIDEOPLAY.Equals(parentRpage)))            //首页->视频播放页
        {
            return true;
        }

        return false;
    }

}

internal class ActionClickStatisticEntity : StatisticEntity
{
    /// <summary>
    /// Chooses which of the rseat and position keys AddItems writes: one, the other, or both.
    /// </summary>
    public enum Pingback_Type
    {
        RSEAT = 0,
        POSITION = 1,
        RSEAT_POSTION = 2
    }
    //具体事件上报的方法

    //不带stoken
    public ActionClickStatisticEntity(string ctrlId, string pageId)
    {
        AddProperties("t", "20");
        AddProperties("rseat", ctrlId);
        AddProperties("rpage", pageId);
    }

    //用于点击码流切换
    //有区域间距
    public ActionClickStatisticEntity(string ctrlId, string block, string pageId, int curVideoStream, int targetVideoStream)
    {
        // Added before AddItems, so c_raswch comes ahead of t. For example, streams 2 and 4 give
        // "2,4".
        AddProperties("c_raswch", curVideoStream + "," + targetVideoStream);
        // The scene tag is the shared VR_CJ.Current_CJ, and qpid and token are empty, so AddItems
        // leaves those keys out.
        AddItems(pageId, block, ctrlId, string.Empty, Pingback_Type.RSEAT, VR_CJ.Current_CJ, string.Empty, string.Empty);
    }

    //带stoken      //用于其他btn样式的点击事件
    //有区域间距  Rseat
    public ActionClickStatisticEntity(string rpage, string block, string rseat, bool useRseat, string vr_cj, string qpid, string s_token)
    {
        // On the video play page a "cinema" tag is swapped for the current scene tag; on any other
        // page the tag is kept.
        vr_cj = (RPAGE.VR_VIDEOPLAY.Equals (rpage) && VR_CJ.CINEMA.Equals (vr_cj)) ? VR_CJ.Current_CJ : vr_cj;
        // rseat is passed as the position too, so with useRseat false the record carries position
        // equal to the rseat value.
        AddItems(rpage, block, rseat, rseat, (useRseat? Pingback_Type.RSEAT: Pingback_Type.POSITION), vr_cj, qpid, s_token);
    }

    //带stoken       
    //有区域间距  Rseat和Position
    public ActionClickStatisticEntity(string rpage, string block, string rseat, string postion, string vr_cj, string qpid, string s_token)
    {
        AddItems(rpage, block, rseat, postion, Pingback_Type.RSEAT_POSTION, vr_cj, qpid, s_token);
    }

    /// <summary>
    /// Unlike AddProperties, which would store an empty value, this method drops vr_cj, qpid and
    /// s_token entirely when they are null or empty.
    /// </summary>
    private void AddItems(string rpage, string block, string rseat, string position, Pingback_Type type, string vr_cj,string qpid, string s_token)
    {
        AddProperties("t", "20");
        AddProperties("rpage", rpage);
        AddProperties("block", block);
        switch (type)
        {
            case Pingback_Type.RSEAT:
                AddProperties("rseat", rseat);
                break;
            case Pingback_Type.POSITION:
                AddProperties("position", position);
                break;
            case Pingback_Type.RSEAT_POSTION:
                AddProperties("rseat", rseat);
                AddProperties("position", position);
                break;
        }
        if (!string.IsNullOrEmpty(vr_cj))
        {
            AddProperties("vr_cj", vr_cj);
        }
        if (!string.IsNullOrEmpty(qpid))
        {
            AddProperties("qpid", qpid);
        }
        if (!string.IsNullOrEmpty(s_token))
        {
            AddProperties("s_token", s_token);
        }

    }
}

internal class ActionFocuseStatisticEntity : StatisticEntity
{
    /// <summary>
    /// Record type "23". The duration is written as given, so -1 would appear as "-1".
    /// </summary>
    public ActionFocuseStatisticEntity(string ctrlId, string block, string pageId, long duration, string vr_cj)
    {
        AddProperties("t", "23");
        AddProperties("rseat", ctrlId);
        AddProperties("block", block);
        AddProperties("rpage", pageId);
        AddProperties("c_fcstm", duration.ToString());
        AddProperties("vr_cj", vr_cj);
    }

    /// <summary>
    /// This short form carries only the scene tag and duration, with no control, block or page.
    /// </summary>
    public ActionFocuseStatisticEntity(string vr_cj, long duration)
    {
        AddProperties("t", "23");
        AddProperties("vr_cj", vr_cj);
        AddProperties("c_fcstm", duration.ToString());
    }
}


internal class DurationStatisticEntity : StatisticEntity
{
    public DurationStatisticEntity(string pageId, long duration)
    {
    }
}

internal class LocalPlayStatisticEntiry : StatisticEntity
{
    public LocalPlayStatisticEntiry(string name, string size, string ext, string height, string width, string vra
        , string pv, string ptp, string vtm, string ptm, string vs, string video, string audio)
    {
        // Record type "13". The thirteen values are stored as given, in the order of the
        // parameters.
        AddProperties("t", "13");
        AddProperties("name", name);
        AddProperties("size", size);
        AddProperties("ext", ext);
        AddProperties("height", height);
        AddProperties("width", width);
        AddProperties("vra", vra);
        AddProperties("pv", pv);
        AddProperties("ptp", ptp);
        AddProperties("vtm", vtm);
        AddProperties("ptm", ptm);
        AddProperties("vs", vs);
        AddProperties("video", video);
        AddProperties("audio", audio);
    }
}

internal class AppLaunchStatisticEntity : StatisticEntity
{
    /// <summary>
    /// The base constructor has already filled the common fields and set mTimestamp. Replacing the
    /// list here drops those fields, so this record carries only the keys below; the Timestamp
    /// getter still returns the base value.
    /// </summary>
    public AppLaunchStatisticEntity()
    {
        mPropertyList = new List<KeyValuePair<string, string>>();
        // "422" is the platform code unless the device type is one of the two all-in-one kinds.
        string platformCode = "422";
        switch(ValleTra.PlatformManager.GetDeviceType())
        {
            case ValleTra.PlatformManager.DeviceType.AllInOneDeviceMobile:
                platformCode = "423";
                break;
            case ValleTra.PlatformManager.DeviceType.AllInOneDevicePC:
                platformCode = "424";
                break;
            case ValleTra.PlatformManager.DeviceType.CardboardDevice:
            case ValleTra.PlatformManager.DeviceType.GearVRDevice:
            default:
                platformCode = "422";
                break;
        }
        // pu stays empty unless the user is logged in and PlayerService.IsVipUser accepts the user
        // info.
        string uid = string.Empty;
        if (ValleTra.VRServiceManager.GetLoginService().IsLogin() && ValleTra.PlayerService.IsVipUser (ValleTra.VRServiceManager.GetLoginService ().GetUserInfo ()))
        {
            uid = ValleTra.StringUtil.GetString (ValleTra.VRServiceManager.GetLoginService ().GetUserInfo ().uid);
        }
        AddProperties ("pf", "4");
        AddProperties ("p", "42");
        AddProperties("p1", platformCode);
        AddProperties ("u", ValleTra.VRServiceManager.GetSystemInfoService ().MobileDeviceId);
        AddProperties("pu", uid);
        // mkey is what Util.GetUUID returns for the key from VrApi.
        AddProperties("mkey", Util.GetUUID(ValleTra.VrApi.GetVrApi().GetDecrypKey()));
        AddProperties("v", ValleTra.VRServiceManager.GetSystemInfoService().AppVersionNameWithoutSuffix);
        AddProperties("os", StatisticWorker.GetOSVersion());
        AddProperties("brand", ValleTra.VRServiceManager.GetSystemInfoService().Brand);
        AddProperties("ua", StatisticWorker.GetUA());
        // This record names the network field "net", while the base fields call it "net_work".
        AddProperties ("net", GetNetworkInfoProperty ().ToString ());	
        AddProperties ("t", "50318_1");
        AddProperties ("tm3", "1000");
        AddProperties ("tt", "0");
    }
}
