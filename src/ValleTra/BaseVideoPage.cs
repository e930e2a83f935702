using System.Collections.Generic;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// A play page: runs its controllers through the page's life cycle, entering them when the
    /// page opens and leaving them when it closes.
    /// </summary>
    public abstract class BaseVideoPage : MonoBehaviour
    {
        public enum PlayerStatus
        {
            Idle,
            Playing,
            Paused,
            Finished,
        }

        protected readonly List<VideoPageController> mControllers = new List<VideoPageController>();
        protected PlayerStatus mPlayerStatus = PlayerStatus.Idle;
        private bool mIsOn;

        public PlayerStatus Status { get { return mPlayerStatus; } }

        public bool IsOn()
        {
            return mIsOn;
        }

        protected void AddController(VideoPageController controller)
        {
            mControllers.Add(controller);
            // A controller is awakened as soon as it is added, before the page is entered.
            controller.OnAwake(this);
        }

        protected void EnterPage()
        {
            mIsOn = true;
            foreach (var controller in mControllers)
            {
                // Only controllers enabled at this moment are entered.
                if (controller.IsEnabled)
                {
                    controller.OnEnter();
                }
            }
        }

        public void ExitPage()
        {
            // Returns when already off, so OnDestroy after an explicit exit does not exit twice.
            if (!mIsOn)
            {
                return;
            }
            mIsOn = false;
            // Controllers leave in the reverse of the order they were added, and only those that
            // report being entered.
            for (int i = mControllers.Count - 1; i >= 0; --i)
            {
                if (mControllers[i].IsEntered)
                {
                    mControllers[i].OnExit();
                }
            }
        }

        protected virtual void Update()
        {
            foreach (var controller in mControllers)
            {
                // Every controller is updated, enabled or not and whether the page is on or not.
                controller.OnUpdate(this);
            }
        }

        protected virtual void OnApplicationQuit()
        {
            foreach (var controller in mControllers)
            {
                controller.OnApplicationQuit(this);
            }
        }

        protected virtual void OnDestroy()
        {
            ExitPage();
        }
    }
}
