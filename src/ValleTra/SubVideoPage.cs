using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The normal play page: a video controller, the page's UI layer and its dialogs. A failed
    /// play offers a retry; an ended video is reported to the owner so it can go on to the next.
    /// </summary>
    public class SubVideoPage : BaseVideoPage, DialogController.DialogCallback
    {
        protected VideoController mVideoController;
        protected UILayerController mUILayerController;
        protected DialogController mDialogController;
        private Action mOnCompleted;
        private Action mOnExit;

        public VideoController VideoCtrl { get { return mVideoController; } }

        /// <summary>
        /// pageObjs are the loader's slots; the first one holds the page's plane, the last one its UI layer.
        /// </summary>
        public virtual void Play(VideoPlayData playData, GameObject[] pageObjs, Action onCompleted, Action onExit)
        {
            mOnCompleted = onCompleted;
            mOnExit = onExit;
            mVideoController = new VideoController(playData, pageObjs != null && pageObjs.Length > 0 ? pageObjs[0] : null, OnVideoStatusChanged);
            mUILayerController = new UILayerController(pageObjs != null && pageObjs.Length > 0 ? pageObjs[pageObjs.Length - 1] : null);
            mDialogController = new DialogController(true, this);
            AddController(mVideoController);
            AddController(mUILayerController);
            AddController(mDialogController);
            AddPageControllers(pageObjs);
            EnterPage();
        }

        protected virtual void AddPageControllers(GameObject[] pageObjs)
        {
        }

        /// <summary>
        /// The controller's menu key shows or hides the operation panel.
        /// </summary>
        public void ValleTraControllerMenuClick()
        {
            if (mUILayerController != null)
            {
                mUILayerController.SetVisible(!mUILayerController.IsVisible);
            }
        }

        private void OnVideoStatusChanged(VideoController.VideoStatus status)
        {
            switch (status)
            {
                case VideoController.VideoStatus.Playing:
                    mPlayerStatus = PlayerStatus.Playing;
                    break;
                case VideoController.VideoStatus.Paused:
                    mPlayerStatus = PlayerStatus.Paused;
                    break;
                case VideoController.VideoStatus.Completed:
                    mPlayerStatus = PlayerStatus.Finished;
                    if (mOnCompleted != null)
                    {
                        mOnCompleted();
                    }
                    break;
                case VideoController.VideoStatus.Error:
                    mPlayerStatus = PlayerStatus.Idle;
                    mDialogController.ShowDialog(DialogController.DialogType.VideoRetry, () => mVideoController.Prepare(), OnExitClicked, null);
                    break;
            }
        }

        private void OnExitClicked()
        {
            if (mOnExit != null)
            {
                mOnExit();
            }
        }

        public void OnAllDialogClosed()
        {
        }

        public void ShowBackBtnForDialog(bool isShow)
        {
            if (mUILayerController != null && mUILayerController.IsEntered)
            {
                mUILayerController.SetVisible(isShow);
            }
        }
    }
}
