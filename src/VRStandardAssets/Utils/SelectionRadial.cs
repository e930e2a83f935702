/*
 * Runs gaze-to-select. When the pointer enters an object, a circle grows in, then a bar fills over
 * the object's OverDuration, and on completion the registered callback fires. Enter and Leave
 * drive mStatus through None → Enter → TickerStart → Selected, with Leaving while the circle
 * shrinks out. StopAnimator stops every coroutine on the component, so each new Enter or Leave
 * cancels the step that was running. The static OnSelectEvent, when set, receives the selected
 * object just before the callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

namespace VRStandardAssets.Utils
{
    public class SelectionRadial : MonoBehaviour
    {
        public const float DefaultSelectionAnimTime = 1.0f;
        public const float SpecialSelectionAnimTime = 1.5f;
        /// <summary>
        /// Static, so one handler is shared by all instances and hears about each completed
        /// selection.
        /// </summary>
        public static Action<GameObject> OnSelectEvent = null;
        private Action mSelectedCallback;           // Called when the gaze is complete or when the screen is clicked
        private ValleTra.AbstractCameraView mCameraView;
        private const float mTimeBeforeTickerStart = 0.5f;      //选中时间，超过这个时间认为选中了
        private const float mScaleDuration = 0.2f;
        /// <summary>
        /// Each Enter with a non-null object replaces this with the button's OverDuration, or with
        /// 1 second when the object has no MenuButton.
        /// </summary>
        private float mVerifyingDuration = 2;
        private Image mSelectionImg;                                // The image that is filled to show the gaze progress.
        private Transform mActiveCircleTrans;
        private SelectStatus mStatus;
        public GameObject mOverObj = null;		//最后一次鼠标滑过的按钮

        private bool mHideOnStart = true;

        void Awake()
        {
            mCameraView = ValleTra.ScriptManager.GetInstance().CameraController.CameraView;
            mSelectionImg = mCameraView.UiSelectionBar.GetComponent<Image>();
            mActiveCircleTrans = mCameraView.UIActiveReticle.transform;
        }

        void Start()
        {
            // Make sure we have all the components we need and that the reticle is set to the correct scale.
            mSelectionImg.fillAmount = 0;
            mActiveCircleTrans.localScale = Vector3.zero;
            mStatus = SelectStatus.None;

            // This stops the radial filling on first playing.
            if (mHideOnStart)
                StopAnimator();
        }

        public void Hide()
        {
            StopAnimator();
            mActiveCircleTrans.localScale = Vector3.zero;
            // Hide deactivates the center point and Show only reactivates it; the circle stays
            // collapsed until the next Enter.
            mCameraView.UiCenterPoint.SetActive(false);
        }

        public void SetVisible(bool visible)
        {
            var transGroup = mActiveCircleTrans.GetComponent<CanvasGroup>();
            if (transGroup == null)
                transGroup = mActiveCircleTrans.gameObject.AddComponent<CanvasGroup>();

            var imageGroup = mCameraView.UiCenterPoint.GetComponent<CanvasGroup>();
            if (imageGroup == null)
                imageGroup = mCameraView.UiCenterPoint.AddComponent<CanvasGroup>();
            
            if(visible)
            {
                transGroup.alpha = 255f;
                imageGroup.alpha = 255f;
            }else
            {
                transGroup.alpha = 0f;
                imageGroup.alpha = 0f;
                StopAnimator();
            }
        }
        public void Show()
        {
            mCameraView.UiCenterPoint.SetActive(true);
        }

        public void SetTransparent(bool isTransparent)
        {
            Color color = mSelectionImg.color;
            mSelectionImg.color = new Color(color.r, color.g, color.b, (isTransparent ? 0 : 1));
        }

        //! 设置选中时回调函数
        public void SetCompleteEvent(Action selectedCallback)
        {
            mSelectedCallback = selectedCallback;
        }

        public void RemoveSelectedEvent()
        {
            mSelectedCallback = null;
        }

        // Controlling the UI

        public void Enter(GameObject Param)
        {
            mOverObj = Param;
            // A null object keeps the previous duration; PlayAnimator later exits because mOverObj
            // is null.
            if (mOverObj)
            {
                VRStandardAssets.Menu.MenuButton btn = mOverObj.GetComponent<VRStandardAssets.Menu.MenuButton>();
                if (btn != null)
                    mVerifyingDuration = btn.OverDuration;
                else
                    mVerifyingDuration = 1;
            }

            // Step 1 Enter
            mStatus = SelectStatus.Enter;
            StopAnimator();
            StartCoroutine(OnEnter());
        }

        public void Leave(GameObject Param)
        {
            // A Leave from an object other than the current one is ignored, so a late out from a
            // previous button cannot cancel a newer hover.
            if (mOverObj != Param)
            {
                return;
            }
            mOverObj = null;
            // Step 99 Leave
            StopAnimator();
            // Step 99 Leave -> None
            StartCoroutine(OnLeave());
        }

        public void DoneBecauseOfClickScreen()
        {
            // Clearing the callback first means the gaze fill cannot complete this selection, and
            // later Enters fire nothing until SetCompleteEvent is called again.
            RemoveSelectedEvent();
            Leave(mOverObj);
        }

        // The radial fills during the activation time.  Once complete set active.
        private IEnumerator OnEnter()
        {
            // Step 1 Enter -> Before Ticker Start
            mCameraView.UIActiveReticle.SetActive(true);
            mCameraView.UiCenterPoint.SetActive(false);
            float deltaScale = 1f / mScaleDuration;
            float beginTime = Time.realtimeSinceStartup;
            // The circle grows at 1/0.2 = 5 units per second, so from zero it reaches scale 1 in
            // about 0.2 s and is clamped so it does not overshoot.
            while (mActiveCircleTrans.localScale.x < Vector3.one.x)
            {
                mActiveCircleTrans.localScale += Vector3.one * deltaScale * Time.deltaTime;
                if (mActiveCircleTrans.localScale.x > Vector3.one.x)
                {
                    mActiveCircleTrans.localScale = Vector3.one;
                    break;
                }
                yield return null;
            }
            // With reticle interaction off, the circle stays grown but the fill never starts.
            if (!ValleTra.ScriptManager.GetInstance().AbstractPlatformVRInput.EnableReticleInteract)
            {
                yield break;
            }
            // Step Before Ticker Start -> Ticker Start
            float usedTime = Time.realtimeSinceStartup - beginTime;
            // Waits out the rest of the 0.5 s counted from when growth began: if growing took 0.2
            // s, this waits 0.3 s more.
            yield return new WaitForSeconds(mTimeBeforeTickerStart - usedTime);
            if (mStatus != SelectStatus.Enter)
            {
                yield break;
            }
            mStatus = SelectStatus.TickerStart;
            // Step 2 Ticker Start
            StartCoroutine(PlayAnimator());
        }

        private IEnumerator OnLeave()
        {
            mStatus = SelectStatus.Leaving;
            float deltaScale = 1f / mScaleDuration;
            while (mActiveCircleTrans.localScale.x > Vector3.zero.x)
            {
                mActiveCircleTrans.localScale -= Vector3.one * deltaScale * Time.deltaTime;
                if (mActiveCircleTrans.localScale.x < Vector3.zero.x)
                {
                    mActiveCircleTrans.localScale = Vector3.zero;
                    break;
                }
                yield return null;
            }
            mCameraView.UIActiveReticle.SetActive(false);
            // The center point comes back only when eye-raycaster input is enabled.
            mCameraView.UiCenterPoint.SetActive(ValleTra.ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput);
            mStatus = SelectStatus.None;
        }

        // Update the progress of the selection radial while it is filling
        private IEnumerator PlayAnimator()
        {
            // Exits if a Leave happened during the wait or the target is null.
            if (mStatus != SelectStatus.TickerStart || mOverObj == null)
            {
                yield break;
            }
            float timer = 0;
			mSelectionImg.fillAmount = 0;
            while (timer < mVerifyingDuration)
            {
				// Fill equals elapsed time over duration: with a 2 s duration, the bar is half
				// full after one second.
				mSelectionImg.fillAmount = timer / mVerifyingDuration;
                timer += Time.deltaTime;
                yield return null;
            }
			// The state becomes Selected even when no callback is set or eye-raycaster input is
			// off; in that case the full bar and circle are left as they are.
			mSelectionImg.fillAmount = 1;
            // Step 3 Animator End
            mStatus = SelectStatus.Selected;
            // Do the completed callback.
            if (mSelectedCallback != null && ValleTra.ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput)
            {
                // Resets the visuals at once, without the shrink that OnLeave plays, before
                // notifying listeners.
                mCameraView.UiCenterPoint.SetActive(true);
                mCameraView.UIActiveReticle.SetActive(false);
                mActiveCircleTrans.localScale = Vector3.zero;
				mSelectionImg.fillAmount = 0;
                if (OnSelectEvent != null)
                {
                    OnSelectEvent(mOverObj);
                }
                mSelectedCallback();
            }
        }

        private void StopAnimator()
        {
            StopAllCoroutines();
			mSelectionImg.fillAmount = 0;
        }

        public void RestartAnim()
        {
            // Enter's StopAnimator cancels the shrink that Leave just started, so the circle keeps
            // its size and only the fill restarts from zero.
            var overObj = mOverObj;
            Leave(overObj);
            Enter(overObj);
        }

        void OnApplicationPause(bool pause)
        {
            // Collapses the indicator on pause or resume; any exception is swallowed, so this
            // callback does not throw.
            try
            {
                mCameraView.UIActiveReticle.SetActive(false);
                mActiveCircleTrans.localScale = Vector3.zero;
                mSelectionImg.fillAmount = 0;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
