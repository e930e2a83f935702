/*
 * Holds the string names used as message keys with MessageService. A sender and its receivers must
 * use the same string value, because dispatch looks keys up in a Dictionary with the default
 * ordinal, case-sensitive string comparison; the field names are only a convenience. Every entry
 * except MessageKeyOnWebviewClosed is a mutable static field rather than a constant.
 */
namespace ValleTra
{
    /// <summary>
    /// MessageService转发的的信息的名字
    /// </summary>
    public class MessageServiceKeys
    {
        /// <summary>
        /// Static fields are read at each use, so assigning a new value at runtime changes the key
        /// used by later registrations and sends. Earlier registrations keep the old string.
        /// </summary>
        public static string OnEnterSelecFilmView = "OnEnterSelecFilmView";
        public static string OnEnterPlayFilmView = "OnEnterPlayFilmView";
        public static string OnFirstEnterSelecFilmView = "OnFirstEnterSelecFilmView";
        public static string OnCDNResDownLoadCompleted = "OnCDNResDownLoadCompleted";
        public static string OnStartDownLoadResources = "OnStartDownLoadResources";
        public static string OnExit3DScene = "OnExit3DScene";
        public static string OnExitTo2Scene = "OnExitTo2Scene";
        public static string OnEnter3DScene = "OnEnter3DScene";

        public static string OnCommonResourcesReady = "OnCommonResourcesReady";
        public static string LoginSucceeded = "LoginSucceeded";
        public static string UserRegisterSucceeded = "UserRegisterSucceeded";
        public static string OnMovieHallTexDownloaded = "OnMovieHallTexDownloaded";
        public static string OnMovieHallSwitchStart = "OnMovieHallSwitchStart";
        public static string OnPanoramaTexDownloaded = "OnPanoramaTexDownloaded";
        public static string OnClickPosterListTab = "OnClickPosterListTab";
        public static string OnStartLoadHomeBox = "OnStartLoadHomeBox";
        public static string OnSetUFOVisible = "OnSetUFOVisible";
        public static string On3DDialogShowing = "On3DDialogShowing";
        public static string On3DDialogDismissing = "On3DDialogDismissing";

        /// <summary>
        /// The value differs from the field name, so a receiver registered under the literal
        /// "OnVideoStarted" would never get this message.
        /// </summary>
        public static string OnVideoStarted = "VideoPage_OnVideoStarted";

        /// <summary>
        /// Likewise, this value is "Detailed_OnPageExit", not the field name.
        /// </summary>
        public static string OnDetailPageExit = "Detailed_OnPageExit";


        /// <summary>
        /// Field name and value differ here: the value is "OnClickUpSelectors", without the
        /// Anthology suffix.
        /// </summary>
        public static string OnClickUpSelectorsAnthology = "OnClickUpSelectors";
        public static string OnClickUpSelectorsIndex = "OnClickUpSelectorsIndex";
        public static string OnClickUpSelectorsPlay = "OnClickUpSelectorsPlay";


        /// <summary>
        /// The value uses underscores, "Click_PageSwitch_Button", unlike the field name.
        /// </summary>
        public static string OnClickPageSwitchButton = "Click_PageSwitch_Button";
        public static string OnPageSwitchButtonUpToEnd = "OnPageSwitchButtonUpToEnd";
        public static string OnPageSwitchButtonDownToEnd = "OnPageSwitchButtonDownToEnd";

        public static string OnDefinitionClick = "OnDefinitionClick";
        public static string OnCurrentDefinitionOver = "OnCurrentDefinitionOver";
        public static string OnThreeDSceneReady = "OnThreeDSceneReady";
        public static string OnAutoRotateItem = "OnAutoRotateItem";
        /// <summary>
        /// The value "IAP_Buy_Closed" also differs from the field name.
        /// </summary>
        public static string OnIAPBuyUIClosed = "IAP_Buy_Closed";
        /// <summary>
        /// This is the only const entry: its value is compiled into each referencing assembly, and
        /// it can appear in switch cases and attribute arguments.
        /// </summary>
        public const string MessageKeyOnWebviewClosed = "MessageKeyOnWebviewClosed";

        public static string OnLoadResetView = "OnLoadResetView";
        public static string OnDownloadTriged= "OnDownloadTriged";

        public static string OnPlayVideoType = "OnPlayVideoType";

        public static string OnGlobalClicked = "OnGlobalClicked";

        public static string OnGlobalSwipe = "OnGlobalSwipe";

        public static string LoginOptionOnDownloadPanel = "LoginOptionOnDownloadPanel";

        public static string OnShowPlayVideoPanel = "OnShowPlayVideoPanel";
        public static string OnExitLoginPanel = "OnExitLoginPanel";

        public static string OnCountdownDialogPause = "OnCountdownDialogPause";

        public static string OnOpenSettingPanel = "OnOpenSettingPanel";
        public static string OnCloseSettingPanel = "OnCloseSettingPanel";
        public static string OnEnterStarActiveMode = "OnEnterStarActiveMode";
        public static string OnExitStarActiveMode = "OnExitStarActiveMode";
        public static string OnClickSearchFilterTab = "OnClickSearchFilterTab";

        public static string OnVRInputTypeChanged = "OnVRInputTypeChanged";

        public static string OnAlertDialogDataHasChanged = "OnAlertDialogDataHasChanged";

        /// <summary>
        /// The value is "OnCBControllerStatusChanged", not a name ending in Enabled; match on the
        /// value when subscribing.
        /// </summary>
        public static string OnCBControllerEnabled = "OnCBControllerStatusChanged";

        public static string OnBackBarClicked = "OnBackBarClicked";
        public static string OnPolymerizationBackbarClicked = "OnPolymerizationBackbarClicked";
        public static string OnReticleShow = "OnReticleShow";
        public static string OnProgressPanelShow = "OnProgressPanelShow";
        public static string OnShowHomeBox = "OnShowHomeBox";

        public static string OnShowReticle = "OnShowReticle";
        public static string OnRightRecommendShow = "OnRightRecommendShow";

        /// <summary>
        /// Unlike most entries, this field name has no On prefix; the value equals the name.
        /// </summary>
        public static string MediaFileDone = "MediaFileDone";
    }
}
