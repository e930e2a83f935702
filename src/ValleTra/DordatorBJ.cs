/*
 * Defines two holders of string tags used as report fields. VR_CJ names the scene the user entered
 * from, and RPAGE names the pages. The constants are fixed, but VR_CJ.Current_CJ and the RPAGE
 * page statics are shared mutable state. SceneDurationManager.Reset writes Current_CJ.
 * IOSStatisticService and ActionClickStatisticEntity read it when they fill in a scene tag.
 * ActionShowStatisticEntity.isSwitchScene compares pages against these RPAGE values.
 */
using ValleTra;
using UnityEngine;



namespace ValleTra
{
    /// <summary>
    /// 自创应用进入页面标识
    /// </summary>
    class VR_CJ
    {
        public const string HOME = "home";		//首页 首页进入视频播放page
		public const string CINEMA = "cinema";		//播放页 列表页
        public const string BEAUTY_LIVE = "Beauty_Live";	//真人相亲 暂时废弃
        /// <summary>
        /// This and VR_User_Guide equal HOME, and VR_Play_Film equals CINEMA. String comparisons
        /// cannot tell these pairs apart.
        /// </summary>
        public const string VR_Select_Film = "home";	//精选大片
		public const string VR_Play_Film = "cinema";	//播放大片
        public const string VR_UFO = "ufo";	//歪脖屏蔽
        public const string VR_User_Guide = "home";//新手引导 防止引导页点击引起的数据统计偏差   进入视频播放页也需要上报
        public static string Previous_CJ = string.Empty;
		/// <summary>
		/// A public static with no locking. Whoever wrote it last decides the tag in later click
		/// and stream-switch reports.
		/// </summary>
		public static string Current_CJ = "home"; //default home
    }

	class RPAGE
    {
		/// <summary>
		/// isSwitchScene compares against this value, VR_VIDEOPLAY, VR_VIDEODETAIL, VR_HISTORY and
		/// the two local-play pages. Changing any of them changes which page pairs carry a scene
		/// duration.
		/// </summary>
		public const string VR_HMPG = "vr_hmpg";
		public const string VR_LIST_FULLVIEW = "vr_list_fullview";
		public const string VR_LIST_3D = "vr_list_3d";
		public const string VR_LIST_MOVIE = "vr_list_movie";
		public const string VR_LIST_BEAUTYLIVE = "vr_list_beautylive";
		public const string VR_LIST_TVPLAY = "vr_list_tvplay";
		public const string VR_LIST_CARTOON = "vr_list_cartoon";
		public const string VR_LIST_VARIETY = "vr_list_variety";
		public const string VR_LIST_SPORTS = "vr_list_sports";
		public const string VR_LIST_DOCUMENTARY = "vr_list_documentary";
		public const string VR_LIST_WEIDIANYING = "vr_list_weidianying";
		public const string VR_LIST_AUTO = "vr_list_auto";
		public const string VR_LIST_TECH = "vr_list_tech";
		public const string VR_HISTORY = "vr_history";
		public const string VR_VIDEODETAIL = "vr_videodetail";
		public const string VR_VIDEOPLAY = "vr_videoplay";
		public const string VR_LOCALPLAY_TYPE_PG = "vr_localplay_type_pg";
		public const string VR_LOCALPLAY_PG = "vr_localplay_pg";
		public const string VR_LOCALVIDEO_PG = "vr_localvideo_pg";
		public const string VR_DOWNLOAD_PG = "vr_download_pg";
		public const string VR_PLUGIN_DOWNLOAD_PG = "vr_plugin_download_pg";
		public const string VR_FPLOGIN_PG = "vr_fplogin_pg";
		public const string VR_FPSEARCH_PG = "vr_fpsearch_pg";
		public const string VR_FPSEARCH_RESULT_PG = "vr_fpsearch_result_pg";
        public const string IQIYIAPP = "iqiyiapp";

		/// <summary>
		/// These share values with VR_HMPG and VR_VIDEOPLAY, so either name matches the same page.
		/// </summary>
		public const string VR_Home_Page = "vr_hmpg";
		public const string VR_Video_Play_Page = "vr_videoplay";
        /// <summary>
        /// These values also start with "vr_list", so isSwitchScene treats them as list pages.
        /// </summary>
        public const string VR_List_Nav2_Page = "vr_list_Nav2";
        public const string VR_List_Nav3_Page = "vr_list_Nav3";
        public const string VR_List_Nav4_Page = "vr_list_Nav4";
        public const string VR_List_Nav5_Page = "vr_list_Nav5";
		public const string VR_Loacl_Play_Page = "vr_localplay_pg";
		/// <summary>
		/// This differs from VR_HISTORY ("vr_history"), and isSwitchScene checks only VR_HISTORY.
		/// </summary>
		public const string VR_History_Page = "vr_history_pg";
		public const string VR_Tutorial_Page = "vr_tutorial";
		public const string VR_Health_Page = "vr_health";
		public const string VR_GAMELIST_PG = "vr_gamelist_pg";
		public const string VR_LOGIN_PG = "vr_login_pg";
		public const string VR_REGISTER_PG = "vr_register_pg";
		public const string VR_SETTING_PG = "vr_setting_pg";
		public const string VR_RECOMMEND_PG = "vr_recommend_pg";
		public const string VR_GAME_PG = "vr_game_pg";
		public const string VR_GAMEDETAIL_PG = "vr_gamedetail_pg";
		public const string VR_CONTROL_PG = "vr_control_pg";
		public const string VR_EQUIPMENT_PG = "vr_equipment_pg";
		public const string VR_SEARCH_PG = "vr_search_pg";
		public const string VR_CON_SETTING_PG = "vr_con_setting_pg";
		public const string VR_CONSETTING_FULFIL_PG = "vr_con_setting_fulfil_pg";
		public const string VR_BOOTPOSTER = "vr_bootposter";
		public const string VR_PREVIEW = "vr_preview";
		public const string VR_FEEDBACK_PG = "vr_feedback_pg";
		public const string VR_EVALUATE_DLG = "vr_review_pu";
		/// <summary>
		/// Equal to VR_PREVIEW, so the two cannot be told apart once reported.
		/// </summary>
		public const string VR_ATMOSPHERE = "vr_preview";
		public const string VR_TOPICDETAIL_PAGE = "_topicdetail";
		public const string VR_HARDWARE_CHECKRESULT_PAGE = "vr_inspection";
		public const string VR_VIDEO_PG = "vr_video_pg";

		public const string VR_IAP_VIP = "vr_IAP_VIP";
		public const string VR_IAP_QIDIAN = "vr_IAP_qiandian";

		public const string VR_PUSHLIVE_ALERT = "vr_pushlive_alert";

		public const string VR_2DTo3D = "vr_2Dto3D";
		public const string VR_2DTo3DPlugin = "vr_plugin_loading_pg";

		public static string Previous_RPAGE = string.Empty;
		public static string Current_RPAGE = "vr_hmpg"; //default home
		public static string Next_List_PAGE = string.Empty;

		//脚本化测试
		public static string AUTOMATION = "automation";
    }
}
