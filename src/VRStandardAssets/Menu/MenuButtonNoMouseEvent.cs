/*
 * Forwards click, over and out from the VRInteractiveItem on the same object to one
 * caller-supplied callback each, called with the object stored by the matching Set method. Unlike
 * MenuButton it has no Enabled gate, selection radial, reticle reset, sound or long-click events,
 * and its handlers are private, attached in OnEnable and removed in OnDisable. Focus statistics
 * work the same way but also pass the extra vr_cj value given to EnableStatisticFocused.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using System;
using UnityEngine.UI;
using ValleTra;

namespace VRStandardAssets.Menu
{
    public class MenuButtonNoMouseEvent : BaseController
    {
        public delegate void HandleCallBack(object param);

        public HandleCallBack mOnHandleSelected = null;
        public HandleCallBack mOnHandleOver = null;
        public HandleCallBack mOnHandleOut = null;

        private VRInteractiveItem m_InteractiveItem;
        private System.Object mHandleSelectedParam = null;
        private System.Object mHandleOverParam = null;
        private System.Object mHandleOutParam = null;

        protected bool mIsStatisticFocused = false;
        protected string mStatisticCtrlId;
        protected string mStatisticPageId;
        protected string mStatisticVrCj;
        private StatisticService.StatisticTimer mStatisticTimer = new StatisticService.StatisticTimer();

        private static System.Object lockGazeOver = new System.Object();

        public void SetOnSelected(System.Object param, HandleCallBack OnHandleActive)
        {
            mHandleSelectedParam = param;
            mOnHandleSelected = OnHandleActive;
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

        private void OnEnable()
        {
			if (m_InteractiveItem == null)
			{
				m_InteractiveItem = this.gameObject.GetComponent<VRInteractiveItem>();
			}

			// Unlike MenuButton, a missing interactive item is tolerated: nothing is attached and
			// the button stays silent.
			if (m_InteractiveItem != null)
			{
				m_InteractiveItem.OnClick += HandleSelected;
				m_InteractiveItem.OnOver += HandleOver;
				m_InteractiveItem.OnOut += HandleOut;
			}
        }

        private void OnDisable()
        {
            if (m_InteractiveItem != null)
            {
                m_InteractiveItem.OnClick -= HandleSelected;
                m_InteractiveItem.OnOver -= HandleOver;
                m_InteractiveItem.OnOut -= HandleOut;
            }
        }

        private void HandleSelected()
        {
            if (mOnHandleSelected != null)
            {
                mOnHandleSelected(mHandleSelectedParam);
            }
        }

        private void HandleOver()
        {
            if (mOnHandleOver != null)
            {
                mOnHandleOver(mHandleOverParam);
            }

            // Restarting the timer on each over limits the measured duration to the latest gaze.
            if (mIsStatisticFocused)
            {
                mStatisticTimer.Reset();
            }
        }

        private void HandleOut()
        {
            if (mOnHandleOut != null)
            {
                mOnHandleOut(mHandleOutParam);
            }

            if (mIsStatisticFocused)
            {
                long duration = mStatisticTimer.GetDuration();
                // Focus lasting under 300 in the timer's units is not reported; the reset below
                // runs either way, so the next gaze starts from zero.
                if (duration >= 300)
                {
                    VRServiceManager.GetStatisticService().OnActionFocuse(mStatisticCtrlId, mStatisticPageId, duration, mStatisticVrCj, string.Empty);
                }
                mStatisticTimer.Reset();
            }
        }

        /// <summary>
        /// Only click is detached; over, out and statistics continue, and a disable-enable cycle
        /// attaches click again.
        /// </summary>
        public void DisableClick()
        {
            m_InteractiveItem.OnClick -= HandleSelected;
        }

        /// <summary>
        /// vr_cj is passed as it stands as the fourth argument of OnActionFocuse on each qualifying
        /// out; the timer reset makes timing start at this call.
        /// </summary>
        public void EnableStatisticFocused(string statisticCtrlId, string statisticPageId, string vr_cj)
        {
            mIsStatisticFocused = true;
            mStatisticTimer.Reset();
            mStatisticCtrlId = statisticCtrlId;
            mStatisticPageId = statisticPageId;
            mStatisticVrCj = vr_cj;
        }

        public void DisableStatisticFocused()
        {
            mIsStatisticFocused = false;
            mStatisticTimer.Reset();
        }
    } 
}
