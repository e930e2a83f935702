/*
 * Caches references to the guide overlay's child objects so that other code can show or hide the
 * individual steps of the guide. Awake looks up every reference once, using fixed hierarchy paths
 * under two roots: GuideIndex holds the home-page steps and guideWelcome holds the player and
 * panorama steps. One further object sits directly under this transform. The public properties
 * only read these cached fields, so they return null until Awake has run. A private helper
 * switches an object's active state and skips null references.
 */
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Must sit on the guide's root object, because every lookup in Awake is relative to this
    /// transform. The component works only on a hierarchy whose child names match the paths
    /// exactly.
    /// </summary>
    public class VideoPlayGuideView : MonoBehaviour
    {
        // 播放界面(视频引导至播放器)
        private GameObject mGuidePlay; // guidePlay
        /// <summary>
        /// Each property reads the m-prefixed field just above it. The setter is private, and Awake
        /// assigns the fields directly, so outside code can read these references but never replace
        /// them.
        /// </summary>
        public GameObject GuidePlay { get { return mGuidePlay; } private set { mGuidePlay = value; } }
        private GameObject mPlayBtn; // RawImage
        /// <summary>
        /// Resolves to the RawImage child of guidePlay. GuidePlayBtn holds a different RawImage,
        /// the one under guidePlayCross.
        /// </summary>
        public GameObject PlayBtn { get { return mPlayBtn; } private set { mPlayBtn = value; } }
        private GameObject mScreenCollider; // background
        /// <summary>
        /// background and playerBgCollider (VideoControlCollider) are siblings under
        /// guideWelcome/ScreenCollider, so each can be switched on or off independently.
        /// </summary>
        public GameObject ScreenCollider { get { return mScreenCollider; } private set { mScreenCollider = value; } }
        private GameObject mVideoControlCollider; // playerBgCollider
        public GameObject VideoControlCollider { get { return mVideoControlCollider; } private set { mVideoControlCollider = value; } }
        private GameObject mVideoGuideTips; // guidePlayTips
        public GameObject VideoGuideTips { get { return mVideoGuideTips; } private set { mVideoGuideTips = value; } }
        private GameObject mGuidePlayImage; // guideCinemaPlayer
        public GameObject GuidePlayImage { get { return mGuidePlayImage; } private set { mGuidePlayImage = value; } }
        private GameObject mQuitTips; // quittips
        public GameObject QuitTips { get { return mQuitTips; } private set { mQuitTips = value; } }
        private GameObject mGuideQuitBtn; // quitbtn
        /// <summary>
        /// The quit button is a child of guideCinemaPlayer (GuidePlayImage). While GuidePlayImage
        /// is inactive, the button stays hidden in the hierarchy whatever its own active flag says.
        /// </summary>
        public GameObject GuideQuitBtn { get { return mGuideQuitBtn; } private set { mGuideQuitBtn = value; } }

        // 播放界面(播放器至2D全景播放器)
        private GameObject mGuideCross; // guidePlayCross
        public GameObject GuideCross { get { return mGuideCross; } private set { mGuideCross = value; } }
        private GameObject mGuidePlayBtn; // RawImage
        public GameObject GuidePlayBtn { get { return mGuidePlayBtn; } private set { mGuidePlayBtn = value; } }
        private GameObject mLookDownText; // lookDownText
        /// <summary>
        /// Grouped with the cross-over step, but the object actually lives under
        /// guideWelcome/guidepanorama. Hiding GuidePanorama therefore hides it too.
        /// </summary>
        public GameObject LookDownText { get { return mLookDownText; } private set { mLookDownText = value; } }

        // 所属于GuideVR的2D全景引导界面(start)
        private GameObject mGuidePanoramaPlayer; // guidePanoramaPlayer
        /// <summary>
        /// Resolves to the same path as PanoramicGuideControlPanel, so both properties return the
        /// same GameObject. Toggling either one toggles both.
        /// </summary>
        public GameObject GuidePanoramaPlayer { get { return mGuidePanoramaPlayer; } private set { mGuidePanoramaPlayer = value; } }
        private GameObject mGuidePanoramaControl; // guidePanoramicControl
        public GameObject GuidePanoramaControl { get { return mGuidePanoramaControl; } private set { mGuidePanoramaControl = value; } }
        private GameObject mGuidePanoramaControlLight; // highlight
        /// <summary>
        /// This and the other two highlight objects below are children of their buttons, found by
        /// the shared child name highlight. Activating a highlight only shows it while its button
        /// is active.
        /// </summary>
        public GameObject GuidePanoramaControlLight { get { return mGuidePanoramaControlLight; } private set { mGuidePanoramaControlLight = value; } }
        private GameObject mGuidePanoramaClose; // guidePanoramicClose
        public GameObject GuidePanoramaClose { get { return mGuidePanoramaClose; } private set { mGuidePanoramaClose = value; } }
        private GameObject mGuidePanoramaCloseLight; // guidePanoramicCloseLight
        public GameObject GuidePanoramaCloseLight { get { return mGuidePanoramaCloseLight; } private set { mGuidePanoramaCloseLight = value; } }
        private GameObject mGuidePanoramaLeave; // playerPanoramicleave
        public GameObject GuidePanoramaLeave { get { return mGuidePanoramaLeave; } private set { mGuidePanoramaLeave = value; } }
        private GameObject mGuidePanoramaLeaveLight; // playerPanoramicleaveLight
        public GameObject GuidePanoramaLeaveLight { get { return mGuidePanoramaLeaveLight; } private set { mGuidePanoramaLeaveLight = value; } }
        private GameObject mGuideControlTips; // guidePlayControl360Text
        /// <summary>
        /// Like the other panorama texts, this sits directly under guidepanorama. It is not nested
        /// inside any button, so it can be shown on its own.
        /// </summary>
        public GameObject GuideControlTips { get { return mGuideControlTips; } private set { mGuideControlTips = value; } }
        private GameObject mPanoramicGuideControlPanel; // guidePanoramaPlayer
        public GameObject PanoramicGuideControlPanel { get { return mPanoramicGuideControlPanel; } private set { mPanoramicGuideControlPanel = value; } }
        private GameObject mAutoHideText; // autohideText
        public GameObject AutoHideText { get { return mAutoHideText; } private set { mAutoHideText = value; } }
        private GameObject mExitText; // exitText
        public GameObject ExitText { get { return mExitText; } private set { mExitText = value; } }
        private GameObject mWelcomeGet; // welcomeGet
        public GameObject WelcomeGet { get { return mWelcomeGet; } private set { mWelcomeGet = value; } }

        /// <summary>
        /// Both colliders sit directly under guideWelcome rather than inside guidepanorama.
        /// Deactivating GuidePanorama leaves them active, so they must be switched separately.
        /// </summary>
        private GameObject mPanoramicGuideCollider; // panoramicCollider
        public GameObject PanoramicGuideCollider { get { return mPanoramicGuideCollider; } private set { mPanoramicGuideCollider = value; } }
        private GameObject mPanoramicControlCollider; // panoramicControlCollider
        public GameObject PanoramicControlCollider { get { return mPanoramicControlCollider; } private set { mPanoramicControlCollider = value; } }
        // 所属于GuideVR的2D全景引导界面(end)

        // 所属于GuideWidgetController的GuidePanorama(2D全景引导界面)的引导灯
        private GameObject mGuidePanorama; // guidePanorama
        /// <summary>
        /// The guidepanorama parent of every panorama object found above. Deactivating it hides all
        /// of them at once, but not the colliders.
        /// </summary>
        public GameObject GuidePanorama { get { return mGuidePanorama; } private set { mGuidePanorama = value; } }
        private GameObject mGuideLight; // guidePanoramicControlLight
        /// <summary>
        /// Found directly under this transform, outside both GuideIndex and guideWelcome. Hiding
        /// either root never affects it.
        /// </summary>
        public GameObject GuideLight { get { return mGuideLight; } private set { mGuideLight = value; } }

        // 所属于GuideVR的Home首页引导界面(start)
        private GameObject mWelcomeTips; // guideTextHome1
        public GameObject WelcomeTips { get { return mWelcomeTips; } private set { mWelcomeTips = value; } }
        private GameObject mGuideStartTips; // guideTextHomeStart
        /// <summary>
        /// A child of WelcomeTips (guideTextHome1), so it is visible only while the welcome text is
        /// active.
        /// </summary>
        public GameObject GuideStartTips { get { return mGuideStartTips; } private set { mGuideStartTips = value; } }
        private GameObject mGuideHomeAll; // guideHomeAll
        public GameObject GuideHomeAll { get { return mGuideHomeAll; } private set { mGuideHomeAll = value; } }
        private GameObject mGuide3DLight; // guideHomeLight
        /// <summary>
        /// Guide3DLight, GuideArrowLight and TargetPosterLight are all children named
        /// guideHomeLight. Their parents differ, so they are three distinct objects.
        /// </summary>
        public GameObject Guide3DLight { get { return mGuide3DLight; } private set { mGuide3DLight = value; } }
        private GameObject mGuideExit; // guideExitFocused
        public GameObject GuideExit { get { return mGuideExit; } private set { mGuideExit = value; } }

        private GameObject mHomeTab; // guideHomeTab
        public GameObject HomeTab { get { return mHomeTab; } private set { mHomeTab = value; } }
        private GameObject mHomePage; // guideHomePage1
        /// <summary>
        /// HomePage is guideHomePage1 and HomePage1 is guideHomePage2. The two are siblings under
        /// guideHomePage.
        /// </summary>
        public GameObject HomePage { get { return mHomePage; } private set { mHomePage = value; } }
        private GameObject mHomePage1; // guideHomePage2
        public GameObject HomePage1 { get { return mHomePage1; } private set { mHomePage1 = value; } }
        private GameObject mPageTurn1; // pageTurn1
        /// <summary>
        /// pageTurn1 and pageTurn2 sit directly under GuideIndex. The target poster and its buttons
        /// are nested inside pageTurn2.
        /// </summary>
        public GameObject PageTurn1 { get { return mPageTurn1; } private set { mPageTurn1 = value; } }
        private GameObject mPageTurn2; // pageTurn2
        public GameObject PageTurn2 { get { return mPageTurn2; } private set { mPageTurn2 = value; } }
        private GameObject mTurnPageTips; // guideTextHome3
        public GameObject TurnPageTips { get { return mTurnPageTips; } private set { mTurnPageTips = value; } }
        private GameObject mPlayVideoTips; // guideTextHome4
        public GameObject PlayVideoTips { get { return mPlayVideoTips; } private set { mPlayVideoTips = value; } }
        private GameObject mGuideArrow; // guideHomeArrow
        /// <summary>
        /// Nested inside guideHomePage1 (HomePage), so hiding HomePage also hides the arrow and its
        /// light.
        /// </summary>
        public GameObject GuideArrow { get { return mGuideArrow; } private set { mGuideArrow = value; } }
        private GameObject mGuideArrowLight; // guideArrowHomeLight
        public GameObject GuideArrowLight { get { return mGuideArrowLight; } private set { mGuideArrowLight = value; } }

        private GameObject mTargetPoster; // guideTextHomePost3
        /// <summary>
        /// The poster, its light, and its play and download buttons all sit under pageTurn2. They
        /// can appear only while PageTurn2 is active.
        /// </summary>
        public GameObject TargetPoster { get { return mTargetPoster; } private set { mTargetPoster = value; } }
        private GameObject mTargetPosterLight; // guideHomeLight
        public GameObject TargetPosterLight { get { return mTargetPosterLight; } private set { mTargetPosterLight = value; } }
        private GameObject mTargetPosterPlayBtn; // guideHomePlay
        public GameObject TargetPosterPlayBtn { get { return mTargetPosterPlayBtn; } private set { mTargetPosterPlayBtn = value; } }
        private GameObject mTargetPosterPlayBtnLight; // highlight
        /// <summary>
        /// A child of the poster's play button. Visible only when TargetPosterPlayBtn and every
        /// ancestor up to pageTurn2 are active.
        /// </summary>
        public GameObject TargetPosterPlayBtnLight { get { return mTargetPosterPlayBtnLight; } private set { mTargetPosterPlayBtnLight = value; } }
        private GameObject mTargetPosterDownloadBtn; // guideHomeDownload
        public GameObject TargetPosterDownloadBtn { get { return mTargetPosterDownloadBtn; } private set { mTargetPosterDownloadBtn = value; } }
        private GameObject mGuideHomeSelected; // guideHomeSelected
        public GameObject GuideHomeSelected { get { return mGuideHomeSelected; } private set { mGuideHomeSelected = value; } }
        // 所属于GuideVR的Home首页引导界面(end)

        void Awake()
        {
            // Transform.Find walks the slash-separated path down from this transform and also
            // finds inactive children, so guide steps can start hidden in the scene. If a path is
            // absent, Find returns null and reading .gameObject throws. Awake then stops at that
            // line and every later field stays null.
            mWelcomeTips = transform.Find("GuideIndex/guideTextHome1").gameObject;
            mGuideStartTips = transform.Find("GuideIndex/guideTextHome1/guideTextHomeStart").gameObject;
            mGuideExit = transform.Find("GuideIndex/guideExitFocused").gameObject;

            mGuideHomeAll = transform.Find("GuideIndex/guideHomeAll").gameObject;
            mGuide3DLight = transform.Find("GuideIndex/guideHomeAll/guideHomeLight").gameObject;
            mHomeTab = transform.Find("GuideIndex/guideHomeTab").gameObject;
            // Both home pages come from the shared guideHomePage parent. That parent itself is not
            // cached, so the two pages are only ever switched one by one.
            mHomePage = transform.Find("GuideIndex/guideHomePage/guideHomePage1").gameObject;
            mHomePage1 = transform.Find("GuideIndex/guideHomePage/guideHomePage2").gameObject;
            mPageTurn1 = transform.Find("GuideIndex/pageTurn1").gameObject;
            mPageTurn2 = transform.Find("GuideIndex/pageTurn2").gameObject;
            mTurnPageTips = transform.Find("GuideIndex/guideTextHome3").gameObject;
            mPlayVideoTips = transform.Find("GuideIndex/guideTextHome4").gameObject;
            mGuideArrow = transform.Find("GuideIndex/guideHomePage/guideHomePage1/guideHomeArrow").gameObject;
            mGuideArrowLight = transform.Find("GuideIndex/guideHomePage/guideHomePage1/guideHomeArrow/guideHomeLight").gameObject;

            // The poster lookups pass through pageTurn2, so renaming or moving that object breaks
            // all five lookups at once.
            mTargetPoster = transform.Find("GuideIndex/pageTurn2/guideTextHomePost3").gameObject;
            mTargetPosterLight = transform.Find("GuideIndex/pageTurn2/guideTextHomePost3/guideHomeLight").gameObject;
            mTargetPosterPlayBtn = transform.Find("GuideIndex/pageTurn2/guideTextHomePost3/guideHomePlay").gameObject;
            mTargetPosterPlayBtnLight = transform.Find("GuideIndex/pageTurn2/guideTextHomePost3/guideHomePlay/highlight").gameObject;
            mTargetPosterDownloadBtn = transform.Find("GuideIndex/pageTurn2/guideTextHomePost3/guideHomeDownload").gameObject;
            mGuideHomeSelected = transform.Find("GuideIndex/guideHomeSelected").gameObject;

            // From here on the lookups use the guideWelcome root, for the player and panorama
            // guide steps.
            mGuidePlay = transform.Find("guideWelcome/guidePlay").gameObject;
            mPlayBtn = transform.Find("guideWelcome/guidePlay/RawImage").gameObject;
            mScreenCollider = transform.Find("guideWelcome/ScreenCollider/background").gameObject;
            mVideoControlCollider = transform.Find("guideWelcome/ScreenCollider/playerBgCollider").gameObject;
            mVideoGuideTips = transform.Find("guideWelcome/guidePlayTips").gameObject;
            mGuidePlayImage = transform.Find("guideWelcome/guideCinemaPlayer").gameObject;

            mQuitTips = transform.Find("guideWelcome/quittips").gameObject;
            mGuideQuitBtn = transform.Find("guideWelcome/guideCinemaPlayer/quitbtn").gameObject;

            mGuideCross = transform.Find("guideWelcome/guidePlayCross").gameObject;
            mGuidePlayBtn = transform.Find("guideWelcome/guidePlayCross/RawImage").gameObject;
            // The lookups below reach into guideWelcome/guidepanorama for the panorama step.
            mLookDownText = transform.Find("guideWelcome/guidepanorama/lookDownText").gameObject;

            mGuidePanoramaPlayer = transform.Find("guideWelcome/guidepanorama/guidePanoramaPlayer").gameObject;
            mGuidePanoramaControl = transform.Find("guideWelcome/guidepanorama/guidePanoramicControl").gameObject;
            mGuidePanoramaClose = transform.Find("guideWelcome/guidepanorama/guidePanoramicClose").gameObject;
            mGuidePanoramaLeave = transform.Find("guideWelcome/guidepanorama/playerPanoramicleave").gameObject;
            mGuidePanoramaControlLight = transform.Find("guideWelcome/guidepanorama/guidePanoramicControl/highlight").gameObject;
            mGuidePanoramaCloseLight = transform.Find("guideWelcome/guidepanorama/guidePanoramicClose/highlight").gameObject;
            mGuidePanoramaLeaveLight = transform.Find("guideWelcome/guidepanorama/playerPanoramicleave/highlight").gameObject;
            mGuideControlTips = transform.Find("guideWelcome/guidepanorama/guidePlayControl360Text").gameObject;
            // Same path as mGuidePanoramaPlayer, so both fields end up holding the identical
            // object.
            mPanoramicGuideControlPanel = transform.Find("guideWelcome/guidepanorama/guidePanoramaPlayer").gameObject;
            mAutoHideText = transform.Find("guideWelcome/guidepanorama/autohideText").gameObject;
            mExitText = transform.Find("guideWelcome/guidepanorama/exitText").gameObject;
            // The parent of the panorama objects above. It is found after them, but order does not
            // matter, because each Find starts again from this transform.
            mGuidePanorama = transform.Find("guideWelcome/guidepanorama").gameObject;
            mWelcomeGet = transform.Find("guideWelcome/welcomeGet").gameObject;
            mPanoramicGuideCollider = transform.Find("guideWelcome/panoramicCollider").gameObject;
            mPanoramicControlCollider = transform.Find("guideWelcome/panoramicControlCollider").gameObject;
            // The only lookup at the top level of this transform, outside both guide roots.
            mGuideLight = transform.Find("guidePanoramicControlLight").gameObject;
        }

        void OnDestroy()
        {
        }

        private void SetGameObjectVisibility(GameObject obj, bool visible)
        {
            // Unity overloads == so that a destroyed object also compares equal to null. A
            // reference whose object has been destroyed is therefore skipped instead of throwing.
            if (obj == null)
            {
                return;
            }

            // SetActive(true) on a child whose parent is inactive still leaves it invisible. For
            // example, showing TargetPosterPlayBtnLight has no visible effect while PageTurn2 is
            // inactive.
            obj.SetActive(visible);
        }
    }
}
