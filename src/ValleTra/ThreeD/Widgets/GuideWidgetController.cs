using UnityEngine;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The play tutorial of the user-guide page: gaze the play button to open the cinema player,
    /// then its quit button to finish. Finishing stores the guide as done and goes back.
    /// </summary>
    public class GuideWidgetController : BaseWidgetCtrl
    {
        private VideoPlayGuideView mView;

        public override string AbName { get { return UserGuideConfig.VideoPlayGuideAssetBundle; } }
        public override string AssetName { get { return UserGuideConfig.VideoPlayGuidePrefab; } }
        public override string StatisticsWidgetName { get { return BLOCK.VR_UserGuide_Widget; } }

        /// <summary>
        /// The stored value falls back to VideoPlayGuideState while the key is unset, so the guide
        /// counts as done only when that fallback or a stored value equals StateOK.
        /// </summary>
        public static bool IsGuideDone()
        {
            return PlayerPrefs.GetInt(UserGuideConfig.VideoPlayGuideKey, UserGuideConfig.VideoPlayGuideState) == UserGuideConfig.StateOK;
        }

        public override void OnCreate(Navigator nav)
        {
            mView = mWidgetObj.GetComponent<VideoPlayGuideView>() ?? mWidgetObj.AddComponent<VideoPlayGuideView>();
            SetOnClick(mView.PlayBtn, OnClickPlay);
            SetOnClick(mView.GuideQuitBtn, OnClickQuit);
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
            // Every show starts again at the play step, even if an earlier show reached the quit
            // step.
            ShowStep(false);
        }

        private void ShowStep(bool isPlaying)
        {
            mView.GuidePlay.SetActive(!isPlaying);
            mView.VideoGuideTips.SetActive(!isPlaying);
            mView.GuidePlayImage.SetActive(isPlaying);
            mView.QuitTips.SetActive(isPlaying);
        }

        private void OnClickPlay(object param)
        {
            LOG("OnClickPlay");
            ShowStep(true);
        }

        private void OnClickQuit(object param)
        {
            LOG("OnClickQuit");
            // The done state is stored before going back, so IsGuideDone already returns true when
            // the previous page shows.
            PlayerPrefs.SetInt(UserGuideConfig.VideoPlayGuideKey, UserGuideConfig.StateOK);
            ViewMgr.AutoBack();
        }

        /// <summary>
        /// The collider and VRInteractiveItem are added only when missing, so repeated calls never
        /// stack duplicates. A gaze raycast can only hit an object that has a collider.
        /// </summary>
        private static void SetOnClick(GameObject obj, MenuButton.HandleCallBack onClick)
        {
            if (obj.GetComponent<BoxCollider>() == null)
            {
                obj.AddComponent<BoxCollider>();
            }
            if (obj.GetComponent<VRInteractiveItem>() == null)
            {
                obj.AddComponent<VRInteractiveItem>();
            }
            (obj.GetComponent<MenuButton>() ?? obj.AddComponent<MenuButton>()).SetOnSelected(obj, onClick);
        }
    }
}
