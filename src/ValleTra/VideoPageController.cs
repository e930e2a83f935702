using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// One part of the video page, driven by the page's life cycle: awake, update and quit from
    /// its MonoBehaviour, then enter, exit, freeze and unfreeze as the page changes.
    /// </summary>
    public abstract class VideoPageController
    {
        protected bool mIsEnabled;
        protected bool mIsEntered;
        protected bool mIsFrozen;

        protected VideoPageController(bool isEnabled)
        {
            mIsEnabled = isEnabled;
        }

        public bool IsEnabled { get { return mIsEnabled; } }
        public bool IsEntered { get { return mIsEntered; } }

        public virtual void OnAwake(MonoBehaviour monoBehaviour) { }
        public virtual void OnUpdate(MonoBehaviour monoBehaviour) { }
        public virtual void OnApplicationQuit(MonoBehaviour monoBehaviour) { }

        public virtual void OnEnter() { mIsEntered = true; }
        public virtual void OnExit() { mIsEntered = false; }
        public virtual void OnFreeze() { mIsFrozen = true; }
        public virtual void OnUnfreeze() { mIsFrozen = false; }

        protected abstract string LogTag();

        protected void Log(string msg)
        {
            DordatorLog.Log(LogTag() + " : " + msg);
        }

        protected void Assert(bool condition)
        {
            if (!condition)
            {
                DordatorLog.LogError(LogTag() + " : assertion failed\n" + System.Environment.StackTrace);
            }
        }
    }
}
