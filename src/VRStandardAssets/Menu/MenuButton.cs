/*
 * Turns gaze events from the VRInteractiveItem on the same object into caller-supplied callbacks,
 * each called with the object stored beside it by the matching Set method. OnEnable attaches the
 * five handlers and OnDisable removes them, and the public Enabled flag, set by both, makes every
 * handler return early when false. On gaze over, the button hands HandleSelected to the camera's
 * shared selection radial and enters it; on gaze out it leaves the radial only if the radial still
 * points at this object. When statistics are on, the time from over to out is reported once it
 * reaches 300.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using VRStandardAssets.Utils;
using ValleTra;

namespace VRStandardAssets.Menu
{
    public class MenuButton : BaseController
    {
        public delegate void HandleCallBack(object param);

        /// <summary>
        /// Each slot holds one callback; a Set call replaces it rather than adding to it, and null
        /// means that event does only the button's own work.
        /// </summary>
        public HandleCallBack mOnHandleSelected = null;
        public HandleCallBack mOnHandleOver = null;
        public HandleCallBack mOnHandleOut = null;
        public HandleCallBack mOnHandleLongClickEnter = null;
        public HandleCallBack mOnHandleLongClickEnd = null;

        protected SelectionRadial mSelectionRadial;
        protected VRInteractiveItem m_InteractiveItem;
        protected System.Object mHandleSelectedParam = null;
        protected System.Object mHandleOverParam = null;
        protected System.Object mHandleOutParam = null;
        protected System.Object mHandleLongClickEnterParam = null;
        protected System.Object mHandleLongClickEndParam = null;
        public bool Enabled = true;

        protected bool mIsStatisticFocused = false;
        protected string mStatisticCtrlId;
        protected string mStatisticPageId;
        private StatisticService.StatisticTimer mStatisticTimer = new StatisticService.StatisticTimer();

        protected float mOverDuration = 1f;

        /// <summary>
        /// Static, so a single lock is shared by every MenuButton and guards the
        /// register-then-Enter and check-then-Leave pairs on the shared radial.
        /// </summary>
        protected static System.Object lockGazeOver = new System.Object();

        /// <summary>
        /// Fetched from mScriptMgr on first use and cached; if that lookup gives null it repeats on
        /// the next access.
        /// </summary>
        protected SelectionRadial mProSelectionRadial
        {
            get
            {
                if (mSelectionRadial == null)
                {
                    mSelectionRadial = mScriptMgr.CameraSelectionRadial;
                }
                return mSelectionRadial;
            }
        }

        public float OverDuration
        {
            get
            {
                return mOverDuration;
            }
            set
            {
                mOverDuration = value;
            }
        }

        public void SetOnSelected(System.Object param, HandleCallBack OnHandleActive)
        {
            mHandleSelectedParam = param;
            mOnHandleSelected =  OnHandleActive;
        }
        public void SetOnOver(System.Object param, HandleCallBack OnHandleOver)
        {
            mHandleOverParam = param;
            mOnHandleOver = OnHandleOver;
        }

        public void SetOnOut(System.Object param, HandleCallBack OnHandleOut)
        {
            mHandleOutParam = param;
            mOnHandleOut = OnHandleOut;
        }

        public void SetLongClickEnter(System.Object param,HandleCallBack mOnHandleLongClickEnter)
        {
            this.mOnHandleLongClickEnter = mOnHandleLongClickEnter;
            mHandleLongClickEnterParam = param;
        }

        public void SetLongClickEnd(System.Object param,HandleCallBack mOnHandleLongClickEnd)
        {
            this.mOnHandleLongClickEnd = mOnHandleLongClickEnd;
            mHandleLongClickEndParam = param;
        }

        /// <summary>
        /// The interactive item is looked up once and cached; attaching here and detaching in
        /// OnDisable keeps each handler attached once across enable and disable cycles.
        /// </summary>
        protected virtual void OnEnable()
        {
			if (m_InteractiveItem == null)
			{
				m_InteractiveItem = this.gameObject.GetComponent<VRInteractiveItem>();
			}

            Enabled = true;
			m_InteractiveItem.OnClick += HandleSelected;  
			m_InteractiveItem.OnOver += HandleOver;
			m_InteractiveItem.OnOut += HandleOut;

			m_InteractiveItem.OnLongClickStart += HandleLongClickEnter;
			m_InteractiveItem.OnLongClickEnd += HandleLongClickEnd;
        }

        protected virtual void OnDisable()
        {
            Enabled = false;
            if (m_InteractiveItem != null)
            {
                m_InteractiveItem.OnClick -= HandleSelected;
                m_InteractiveItem.OnOver -= HandleOver;
                m_InteractiveItem.OnOut -= HandleOut;

                m_InteractiveItem.OnLongClickStart -= HandleLongClickEnter;
                m_InteractiveItem.OnLongClickEnd -= HandleLongClickEnd;
            }
        }

        /// <summary>
        /// Runs on click and also when handed to the radial in HandleOver; with no selected
        /// callback it does nothing, not even the reticle reset.
        /// </summary>
        protected virtual void HandleSelected()
        {
            if (!Enabled)
            {
                return;
            }
            if (mOnHandleSelected != null)
            {
                // Puts the camera reticle back to its idle look: centre point shown, active
                // reticle hidden and shrunk to zero, selection bar emptied. Any exception here is
                // swallowed so the callback below still runs.
                try
                {
                    var cameraView = ScriptManager.GetInstance().CameraController.CameraView;
                    cameraView.UiCenterPoint.SetActive(true);
                    cameraView.UIActiveReticle.SetActive(false);
                    cameraView.UIActiveReticle.transform.localScale = Vector3.zero;
                    cameraView.UiSelectionBar.GetComponent<Image>().fillAmount = 0f;
                }
                catch (Exception)
                {
                    
                }
                mOnHandleSelected(mHandleSelectedParam);
            }
        }

        public virtual void HandleOver()
        {
            if (!Enabled)
            {
                return;
            }

            // Doing both calls under the shared lock keeps another button from registering between
            // this button's register and Enter.
            lock (lockGazeOver)
            {
                mProSelectionRadial.SetCompleteEvent(HandleSelected);
                mProSelectionRadial.Enter(gameObject);
            }

            if (mOnHandleOver != null)
            {
                mOnHandleOver(mHandleOverParam);
            }


            
            AudioManager.Instance().PlayOnOver();

            // Restarting the timer on each over makes the duration read in HandleOut cover only
            // the latest gaze.
            if (mIsStatisticFocused)
            {
                mStatisticTimer.Reset();
            }
        }

        public virtual void HandleOut()
        {
            if (!Enabled)
            {
                return;
            }

            lock (lockGazeOver)
            {
                // Leaves only if the radial still tracks this object, so a late out from this
                // button does not clear the radial for another button now under gaze.
                if (gameObject == mProSelectionRadial.mOverObj)
                {
                    mProSelectionRadial.RemoveSelectedEvent();
                    mProSelectionRadial.Leave(gameObject);
                }
            }

            if (mOnHandleOut != null)
            {
                mOnHandleOut(mHandleOutParam);
            }

            if (mIsStatisticFocused)
            {
                long duration = mStatisticTimer.GetDuration();
                // A duration of 250 is not reported, but the timer is still reset below.
                if (duration >= 300)
                {
                    VRServiceManager.GetStatisticService().OnActionFocuse(mStatisticCtrlId, mStatisticPageId, duration, string.Empty, string.Empty);
                }
                mStatisticTimer.Reset();
            }

            
        }

        public virtual void HandleLongClickEnter()
        {
            if (!Enabled)
            {
                return;
            }
            if (mOnHandleLongClickEnter != null)
            {
                mOnHandleLongClickEnter(mHandleLongClickEnterParam);
            }
        }

        public virtual void HandleLongClickEnd()
        {
            if (!Enabled)
            {
                return;
            }
            if (mOnHandleLongClickEnd != null)
            {
                mOnHandleLongClickEnd(mHandleLongClickEndParam);
            }
        }

        /// <summary>
        /// Detaches only click; over and out keep working, and the next OnEnable attaches click
        /// again.
        /// </summary>
        public void DisableClick()
        {
            m_InteractiveItem.OnClick -= HandleSelected;
        }

        /// <summary>
        /// Resetting here means an out arriving before any over measures from this call.
        /// </summary>
        public void EnableStatisticFocused(string statisticCtrlId, string statisticPageId)
        {
            mIsStatisticFocused = true;
            mStatisticTimer.Reset();
            mStatisticCtrlId = statisticCtrlId;
            mStatisticPageId = statisticPageId;
        }

        public void DisableStatisticFocused()
        {
            mIsStatisticFocused = false;
            mStatisticTimer.Reset();
        }
    }


}
