/*
 * Holds string keys for named blocks as constants, plus one mutable static field, Previous_BLOCK,
 * that keeps a block key shared by all callers. Many constant names share the same value, so
 * different widget names resolve to one key. Because these are const, their values are compiled
 * into each caller.
 */
namespace ValleTra {
    internal class BLOCK {
        public BLOCK()
        {
        }

        /// <summary>
        /// Static and shared across the process with no locking. It starts empty and keeps whatever
        /// value was last assigned until it is assigned again.
        /// </summary>
        public static string Previous_BLOCK = string.Empty;

        public const string AUTOMATION = "automation";

        public const string VR_NAVBAR = "vr_navbar";

        public const string VR_CONAREA = "vr_conarea";

        public const string VR_AUXIAREA = "vr_auxiarea";

        public const string VR_CONSOLE = "vr_console";

        public const string VR_CONSOLE_SETTING = "vr_settings";

        public const string VR_PLAYER = "vr_player";

        /// <summary>
        /// The value "player" has no "vr_" prefix, so it never equals VR_PLAYER ("vr_player") in a
        /// string comparison.
        /// </summary>
        public const string VR_PLAYER_NEW = "player";

        public const string VR_UFOASSISTANT = "vr_ufoassistant";

        public const string VR_TABAREA = "vr_tabarea";

        public const string VR_ALIEN = "vr_alien";

        public const string VR_BEAUTYLIVE_3D = "vr_beautylive_3D";

        public const string VR_BEAUTYLIVE_2D = "vr_beautylive_2D";

        /// <summary>
        /// From here, many widget names repeat earlier values: this one equals VR_NAVBAR. A switch
        /// cannot use two equal constants as case labels without a duplicate-case compile error.
        /// </summary>
        public const string VR_Top_NavBar_Widget = "vr_navbar";

        public const string VR_Bottom_NavBar_Widget = "vr_auxiarea";

        public const string VR_History_Widget = "vr_history";

        public const string VR_AlienRecommend_Widget = "vr_alien";

        /// <summary>
        /// Four widget constants equal VR_CONAREA ("vr_conarea"), so a received value cannot tell
        /// them apart.
        /// </summary>
        public const string VR_PrimaryRecommend_Widget = "vr_conarea";

        public const string VR_LandscapeList_Widget = "vr_conarea";

        public const string VR_PortraitList_Widget = "vr_conarea";

        public const string VR_ListTab_Widget = "vr_tabarea";

        public const string VR_LocalVideoTab_Widget = "vr_tabarea";

        public const string VR_LocalDownLoad_Widget = "vr_conarea";

        /// <summary>
        /// This differs from VR_LocalVideoTab_Widget, which maps to "vr_tabarea".
        /// </summary>
        public const string VR_LocalVideoList_Widget = "vr_localplay_type";

        public const string VR_DownLoadPanel_Widget = "vr_download";

        public const string VR_DetailPage_Widget = "vr_detail";

        public const string VR_Video_Console_Widget = "vr_console";

        public const string VR_Play_Lick_Widget = "vr_list";

        public const string VR_UFOEntry_Widget = "vr_ufoassistant";

        public const string VR_RESULT = "vr_result";

        public const string VR_LISTENING = "vr_listening";

        public const string VR_UFOVideoEntry_Widget = "vr_ufo";

        public const string VR_UserGuide_Widget = "vr_auxiarea";

        public const string VR_HealthTip_Widget = "vr_confirm";

        public const string VR_TopicDetailList_Widget = "vr_topicdetail_list";

        /// <summary>
        /// The lowercase names match their own values exactly.
        /// </summary>
        public const string vr_fullview_list = "vr_fullview_list";

        public const string vr_3D_list = "vr_3D_list";

        public const string vr_beautylive_list = "vr_beautylive_list";

        public const string vr_movie_list = "vr_movie_list";

        public const string vr_cartoon_list = "vr_cartoon_list";

        public const string vr_tvplay_list = "vr_tvplay_list";

        public const string vr_variety_list = "vr_variety_list";

        public const string vr_emoji = "vr_emoji";

        public const string vr_top_navbar = "vr_top_navbar";

        public const string vr_focus = "vr_focus";

        public const string vr_news = "vr_news";

        public const string vr_live = "vr_live";

        public const string vr_3Dfilm = "vr_3Dfilm";

        public const string vr_PGC = "vr_PGC";

        public const string vr_topic = "vr_topic";

        public const string vr_notice_box = "vr_notice_box";

        /// <summary>
        /// VR_LIST repeats VR_Play_Lick_Widget, and VR_DETAIL repeats VR_DetailPage_Widget.
        /// </summary>
        public const string VR_LIST = "vr_list";

        public const string VR_LIVE_ALERT = "vr_live_alert";

        public const string VR_PUSH = "vr_push";

        public const string VR_DETAIL = "vr_detail";

        public const string VR_BARRAGE = "vr_barrage";
    }
}
