/*
 * Controls a bottom bar that is shared between pages and whose only button leads back to the 2D
 * scene. OnCreate adds the view component, which finds the button, and hooks up the quit handler.
 * Show and hide toggle the widget object, and freeze and unfreeze turn the button's BoxCollider
 * off and on.
 */
using UnityEngine;

namespace ValleTra.ThreeD.BottomNavBar
{
    public class BottomNavBarWidgetCtrl : BaseWidgetCtrl
    {
        private BottomNavBarWidgetView mWidgetView = null;

        public override void OnCreate(Navigator nav)
        {
            // When the object is active, AddComponent runs the view's Awake at once, so QuitButton
            // is already filled on the next line.
            mWidgetView = mWidgetObj.AddComponent<BottomNavBarWidgetView>();
            mWidgetView.QuitButton.SetOnSelected(null, OnClickQuit);
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
        }

        public override void OnHide(Navigator nav)
        {
            mWidgetObj.SetActive(false);
        }

        public override void OnFreeze(Navigator nav)
        {
            mWidgetView.QuitButtonBoxCollider.enabled = false;
        }

        public override void OnUnFreeze(Navigator nav)
        {
            mWidgetView.QuitButtonBoxCollider.enabled = true;
        }

        #region 对退出按钮的响应
        private void OnClickQuit(object param)
        {
            // Quitting acts only from the film selection view, and elsewhere the click is ignored.
            // The handler first reports the click to statistics, then starts the delayed switch to
            // the 2D scene.
            if (ViewMgr.CurrentView == ViewType.SelectFilm)
            {
                VRServiceManager.GetStatisticService().OnRseatClick(CurrentPageBaesCtrl.StatisticsPageName, StatisticsWidgetName, "vr_exit", ViewMgr.CurrentViewCtrl.StatisticsViewName, string.Empty, string.Empty);
                ViewMgr.SwitchTo2DSceneWithDelayDialog();
            }
        }
        #endregion

        public override void OnDestroy(Navigator nav)
        {
            mWidgetView = null;
        }

        public override string AbName
        {
            get
            {
                return BottomNavBarConfig.AssetBundlebName;
            }
        }

        public override string AssetName
        {
            get
            {
                return BottomNavBarConfig.AssetName;
            }
        }

        public override bool IsSharedStatusWidgetBetweenPage
        {
            get { return true; }
        }
        public override string StatisticsWidgetName
        {
            get
            {
                return "vr_auxiarea";
            }
        }
    }
}
