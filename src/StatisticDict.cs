/*
 * Holds the names and lookup tables the statistics code reports with: error and event identifiers,
 * control ids, page ids and category numbers. The home and list page tables are built by
 * Initialize and indexed by category. ChannelId2CategoryId maps a channel to one of those indexes,
 * so a channel id can lead straight to a page name.
 */
using UnityEngine;
using ValleTra;

public class StatisticDict
{
	/// <summary>
	/// GetVideoSourceL1Str reports these members by their numeric value, so the numbers, not the
	/// names, are what reach the report.
	/// </summary>
	public enum VideoSourceL1 {
		    Plugin = 1,
			TwoD = 2,
			ThreeD = 3
	}

	public enum VideoSourceL2
	{
		    Default = 0,
		    ver_home_recommend = 1,
		    ver_channel_list = 2,
		    ver_topicdetail = 3,
		    ver_search_list = 4,
		    home_recommend = 5,
		    home_channel_list = 6,
		    split_history_list = 7,
		    search_list = 8,
		    split_download_list = 9,
		    split_play_episodes = 10,
		    split_play_suggests = 11,
			autoplay = 12
	}

	/// <summary>
	/// StatisticEntity.GetErrorCode switches on these four strings; any other id maps to error code
	/// 0.
	/// </summary>
	public const string ErrorCrashCSharp = "Internal_ErrorCrashCSharp";
	public const string ErrorRegister = "TVApi_Register_Fail";
	public const string ErrorRecommend2D = "TVApi_Recommend2D_Fail";
	public const string TechDuration = "Tech_Duration";

	/// <summary>
	/// StatisticEntity.GetPingbackType switches on these four strings; any other id maps to -1.
	/// </summary>
	public const string EventAppStartupBegin = "Internal_EventAppStartupBegin";
	public const string EventAppStartupEnd = "Internal_EventAppStartupEnd";
	public const string EventAppDuration = "Internal_EventAppDuration";
	public const string VideoPlayDuration = "Internal_VideoPlayDuration";

	/// <summary>
	/// These numbers are both category ids and indexes into PageHome and PageList, so each must
	/// stay below CategoryCount.
	/// </summary>
	public const int CategoryFirstPage = 0;
	public const int CategoryPanorama = 1;
	public const int CategoryTV = 2;
	public const int CategoryMovie = 3;
	public const int CategoryCartoon = 4;
	public const int CategoryVariety = 5;
	public const int Category3D = 6;
	/// <summary>
	/// Fills the last slot, which always holds an empty page name, so an unmapped channel still
	/// indexes the arrays without going out of range.
	/// </summary>
	private const int CategoryUnknown = 7;
	private const int CategoryCount = 8;
	/// <summary>
	/// These arrays stay null until Initialize runs, so any lookup before that throws a
	/// NullReferenceException.
	/// </summary>
	public static string[] PageHome;
	public static string[] PageList;

	public static string PageHistory = "vr_history";
	public static string PageDescription = "vr_videodetail";
	public static string PageVideo = "vr_videoplay";

	public const string CtrlBackVirtualBtn = "vrbtn_backv";
	public const string CtrlBackBtn = "vrbtn_backr";

	public const string CtrlPlayButton = "vr_playpg_play";
	public const string CtrlPauseButton = "vr_playpg_pause";
	public const string CtrlProgressBar = "vr_playpg_drag";
	public const string CtrlVideoStream = "vr_clarity_change";
	public const string CtrlVideoEpisode = "vr_playpg_album";
	public static string[] CtrlRelated;
	public const string CtrlUpdate = "vr_updt_bgn";

	/// <summary>
	/// Calling Initialize again replaces the arrays with new ones holding the same values.
	/// </summary>
	public static void Initialize()
	{
		// Slots are assigned by constant, so their order in the code does not matter. For example,
		// CategoryMovie (3) makes PageHome[3] "vr_hmpg_movie".
		PageHome = new string[CategoryCount];
		PageHome[CategoryPanorama] = "vr_hmpg_fullview";
		PageHome[CategoryFirstPage] = "vr_hmpg_firstpage";
		PageHome[CategoryTV] = "vr_hmpg_tvplay";
		PageHome[CategoryMovie] = "vr_hmpg_movie";
		PageHome[CategoryCartoon] = "vr_hmpg_cartoon";
		PageHome[CategoryVariety] = "vr_hmpg_variety";
		PageHome[Category3D] = "vr_hmpg_3d";
		PageHome[CategoryUnknown] = string.Empty;

		PageList = new string[CategoryCount];
		PageList[CategoryPanorama] = "vr_list_fullview";
		PageList[CategoryFirstPage] = "vr_list_firstpage";
		PageList[CategoryTV] = "vr_list_tvplay";
		PageList[CategoryMovie] = "vr_list_movie";
		PageList[CategoryCartoon] = "vr_list_cartoon";
		PageList[CategoryVariety] = "vr_list_variety";
		PageList[Category3D] = "vr_list_3d";
		PageList[CategoryUnknown] = string.Empty;

		CtrlRelated = new string[3];
		CtrlRelated[0] = "vr_playpg_bnnr3";
		CtrlRelated[1] = "vr_playpg_bnnr2";
		CtrlRelated[2] = "vr_palypg_bnnr1";
	}

	/// <summary>
	/// The home page index is returned unchanged, which works only while home pages are ordered the
	/// same way as the category numbers.
	/// </summary>
	public static int HomePageIdx2CategoryId(int homePageIdx)
	{
		return homePageIdx;
	}

	/// <summary>
	/// Only six channel types are mapped. Anything else becomes CategoryUnknown (7), whose page
	/// slots are empty strings. For example, a Movie channel gives 3, and PageList[3] is
	/// "vr_list_movie".
	/// </summary>
	public static int ChannelId2CategoryId(uint channelId)
	{
		TVApiUtil.ChannelType channelType = TVApiUtil.GetChannelType (channelId);

		int categoryId = CategoryUnknown;

		switch (channelType) {
		case TVApiUtil.ChannelType.Panorama:
			categoryId = CategoryPanorama;
			break;
		case TVApiUtil.ChannelType.ThreeDimension:
			categoryId = Category3D;
			break;
		case TVApiUtil.ChannelType.TvSeries:
			categoryId = CategoryTV;
			break;
		case TVApiUtil.ChannelType.Movie:
			categoryId = CategoryMovie;
			break;
		case TVApiUtil.ChannelType.Cartoon:
			categoryId = CategoryCartoon;
			break;
		case TVApiUtil.ChannelType.Variety:
			categoryId = CategoryVariety;
			break;
		default:
			categoryId = CategoryUnknown;
			break;
		}

		return categoryId;
	}

	/// <summary>
	/// Reports the enum's number as text, e.g. ThreeD gives "3".
	/// </summary>
	public static string GetVideoSourceL1Str (VideoSourceL1 videoSourceL1)
	{
		return ((int)videoSourceL1).ToString ();
	}

	/// <summary>
	/// The level-2 source is already a string, so it is returned as given.
	/// </summary>
	public static string GetVideoSourceL2Str (string videoSourceL2)
	{
		return videoSourceL2;
	}
}
