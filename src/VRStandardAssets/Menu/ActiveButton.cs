/*
 * Turns gaze hover into activation and cancel callbacks. Enabling subscribes to the
 * VRInteractiveItem's over and out events. Gaze-over shows the camera's activation bar and hands
 * HandleActive to the shared ActiveRadial. Gaze-out clears the radial and fires the cancel
 * callback. Each callback receives the parameter stored with it.
 */
using System;
using UnityEngine;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using ValleTra;

namespace VRStandardAssets.Menu
{
    /// <summary>
    /// Used over a button, this determines that enough time has been spent in
    /// the hover and then triggers the relevant event.
    /// </summary>
    public class ActiveButton : ValleTra.BaseController
    {
        /// <summary>
        /// Callback signature; the object passed is the parameter registered alongside it in
        /// SetHandleActive or SetHandleCancel.
        /// </summary>
        public delegate void HandleCallBack(object param);
        private HandleCallBack mOnHandleActive;
        private HandleCallBack mOnHandleCanel;

        private VRStandardAssets.Utils.ActiveRadial mActiveRadial;
        private VRInteractiveItem m_InteractiveItem;
        /// <summary>
        /// Static, so every ActiveButton instance serializes its over and out handling on this one
        /// lock.
        /// </summary>
        private static System.Object lockGazeOver = new System.Object();

        private object mHandleActiveParam;
        private object mHandleCancelParam;

        public bool IsActive  // Check whether the user is gazing at the VRInteractiveItem currently.
        {
            get { return mIsActive; }
        }
        private bool mIsActive;

        public void SetHandleActive(object param, HandleCallBack OnHandleActive)
        {
            mHandleActiveParam = param;
            mOnHandleActive = OnHandleActive;
        }

        public void SetHandleCancel(object param, HandleCallBack OnHandleCancel)
        {
            mHandleCancelParam = param;
            mOnHandleCanel = OnHandleCancel;
        }

        private void OnEnable()
        {
            if (m_InteractiveItem == null)
            {
                m_InteractiveItem = gameObject.GetComponent<VRInteractiveItem>();
            }

            if (mActiveRadial == null)
            {
                // Taken from mScriptMgr only on the first enable, then reused.
                mActiveRadial = mScriptMgr.CameraActiveRadial;
            }
            m_InteractiveItem.OnOver += HandleOver;
            m_InteractiveItem.OnOut += HandleOut;
        }

        private void OnDisable()
        {
            m_InteractiveItem.OnOver -= HandleOver;
            m_InteractiveItem.OnOut -= HandleOut;
            // Runs the full gaze-out path, so the cancel callback fires on every disable, even
            // when the button was not gazed at.
            HandleOut();
        }

        private void HandleActive()
        {
            if (mOnHandleActive != null)
            {
                mOnHandleActive(mHandleActiveParam);
            }
        }

        private void HandleCancel()
        {
            if (mOnHandleCanel != null)
            {
                mOnHandleCanel(mHandleCancelParam);
            }
        }


        private void HandleOver()
        {
            lock (lockGazeOver)
            {
                ScriptManager.GetInstance().CameraController.CameraView.UiActtiveBar.SetActive(true);
                mActiveRadial.SetActiveEvent(HandleActive);
                mActiveRadial.Enter(gameObject);
                mIsActive = true;
            }
        }


        private void HandleOut()
        {
            lock (lockGazeOver)
            {
                // Clears the radial's activation event before Leave, so that leaving no longer
                // triggers this button's HandleActive.
                mActiveRadial.RemoveActiveEvent(null);
                mActiveRadial.Leave();
                HandleCancel();
                mIsActive = false;
            }
        }

    }
}
