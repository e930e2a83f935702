/*
 * Runs the dwell-to-activate indicator on the camera's active bar. Enter shows the bar and starts
 * a timer; if the pointer is still in after half a second, the registered callback fires and the
 * bar pulses until Leave. mStatus moves None → Enter → Active → Animate, and Leave or a new Enter
 * resets it through StopAnimator. Awake registers the instance as the script manager's
 * CameraActiveRadial, which is where TextureButton finds it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

namespace VRStandardAssets.Utils
{

    public class ActiveRadial : MonoBehaviour
    {
        private Action mActiveCallback;
        private Image mImage;
        private ValleTra.AbstractCameraView mCameraView;
        private RectTransform mActiveImgRectTrans;
        private RectTransform mCenterPointReactTrans;
        private float mAnimatorDuration = 0.5f; // How long the animation lasts
        private ActiveStatus mStatus;

        public GameObject mEnterObj = null;   //被激活的物体

        private const float mBeforeActivedTime = 0.5f;

        /// <summary>
        /// OnDestroy sets this so that StopAnimator stops touching coroutines and transforms once
        /// the object is being torn down.
        /// </summary>
        private bool mIsDestroy = false;

        void Awake()
        {
            this.mIsDestroy = false;
            ValleTra.ScriptManager.GetInstance().CameraActiveRadial = this;
            mCameraView = ValleTra.ScriptManager.GetInstance().CameraController.CameraView;
            mImage = mCameraView.UiActtiveBar.GetComponent<Image>();
            mActiveImgRectTrans = mImage.GetComponent<RectTransform>();
            mCenterPointReactTrans = mCameraView.UiCenterPoint.GetComponent<RectTransform>();
        }

        void Start()
        {
            mStatus = ActiveStatus.None;
            // Hide active radial when starting.
            Hide();
        }

        public void Hide()
        {
            // The this test uses Unity's destroyed-object check, so calls that arrive after
            // destruction do nothing.
            if (this && mImage)
            {
                mImage.enabled = false;
            }
        }

        public void Show()
        {
            if (this && mImage)
            {
                mImage.enabled = true;
            }
        }

        public void SetTransparent( bool isTransparent )
        {
            if (this && mImage)
            {
                Color color = mImage.color;
                // Keeps the tint's color channels and switches alpha between zero and a fixed
                // partial opacity, so any earlier alpha is not restored.
                mImage.color = new Color(color.r, color.g, color.b, (isTransparent ? 0.0f : 0.698f));
            }
        }

        //! 设置ActiveStatus.Active状态执行的函数
        public void SetActiveEvent(Action activeCallback)
        {
            mActiveCallback = activeCallback;
        }

        public void RemoveActiveEvent(Action avtiveCallback = null)
        {
            mActiveCallback = null;
        }

        // Controlling the UI

        public void Enter(GameObject EnterObj)
        {
            mEnterObj = EnterObj;
            Show();
            mStatus = ActiveStatus.Enter;            
            if (mCenterPointReactTrans)
            {
                // The center point takes the enlarged scale while the radial is entered; Leave
                // sets it back to one.
                mCenterPointReactTrans.localScale = ValleTra.ReticleConfig.ScaleWhenEnter;
            }
            StopAnimator();
            // Started by name so that StopCoroutine with the same name in StopAnimator can stop
            // it.
            StartCoroutine("OnEnter");
        }

        public void Leave()
        {
            mEnterObj = null;
            mStatus = ActiveStatus.None;
            if (mCenterPointReactTrans)
            {
                mCenterPointReactTrans.localScale = Vector3.one;
            }
            StopAnimator();
            Hide();
        }

        // Waits for the activation time.  Once complete set active.
        private IEnumerator OnEnter()
        {
            yield return new WaitForSeconds(mBeforeActivedTime);
            // Leave or a later Enter may have changed the state during the wait; only an
            // uninterrupted dwell activates.
            if (mStatus != ActiveStatus.Enter)
            {
                yield break;
            }
            // The state still becomes Active and the pulse still plays when no callback is set or
            // eye-raycaster input is disabled; only the callback is skipped.
            mStatus = ActiveStatus.Active;
            // Do the completed callback.
            if (mActiveCallback != null && ValleTra.ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput)
            {
                mActiveCallback();
            }
            StartCoroutine("PlayAnimator");
        }

        private IEnumerator PlayAnimator()
        {
            if (mStatus != ActiveStatus.Active)
            {
                yield break;
            }
            mActiveImgRectTrans.localScale = ValleTra.ReticleConfig.ScaleWhenEnter;
            mStatus = ActiveStatus.Animate;
            // Nothing inside this loop changes mStatus, so the pulse repeats until StopAnimator or
            // Leave ends it.
            while (mStatus == ActiveStatus.Animate)
            {
                float timer = 0;
                while (timer < mAnimatorDuration)
                {
                    // Positive to negative interpolation
                    float scale = (timer / mAnimatorDuration) * ValleTra.ReticleConfig.ScaleWhenEnter.x;
                    // Each axis grows by up to ScaleWhenEnter.x. With ScaleWhenEnter at (0.5, 0.5,
                    // 0.5), the scale climbs from 0.5 to 1.0 over 0.5 s and snaps to twice the
                    // base; the second loop then shrinks it by the same amount back to 0.5.
                    mActiveImgRectTrans.localScale = new Vector3(scale, scale, scale) + ValleTra.ReticleConfig.ScaleWhenEnter; 
                    timer += Time.deltaTime;
                    yield return null;
                }
                mActiveImgRectTrans.localScale = ValleTra.ReticleConfig.ScaleWhenEnter * 2;
                yield return null;
                timer = 0;
                var maxScale = mActiveImgRectTrans.localScale;
                while (timer < mAnimatorDuration)
                {
                    // Positive to negative interpolation
                    float scale = (timer / mAnimatorDuration) * ValleTra.ReticleConfig.ScaleWhenEnter.x; 
                    mActiveImgRectTrans.localScale = maxScale - new Vector3(scale, scale, scale);
                    timer += Time.deltaTime;
                    yield return null;
                }
                mActiveImgRectTrans.localScale = ValleTra.ReticleConfig.ScaleWhenEnter;
                yield return null;
            }
        }

        private void StopAnimator()
        {
            if (mIsDestroy)
            {
                return;
            }
            StopCoroutine("OnEnter");
            StopCoroutine("PlayAnimator");
            // Resets the bar to its base scale, so a stopped pulse never leaves it mid-size.
            mActiveImgRectTrans.localScale = ValleTra.ReticleConfig.ScaleWhenEnter;
        }

        private void OnDestroy()
        {
            mIsDestroy = true;
        }
    }
}
