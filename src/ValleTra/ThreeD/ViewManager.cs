using System;
using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Creates the 3D views by ViewType and switches between them. Every forward step pushes the
    /// step back onto one history that AutoBack walks (page steps and view steps alike).
    /// </summary>
    public class ViewManager
    {
        // ViewType -> view. View classes written later replace their entry here.
        private static readonly Dictionary<ViewType, Func<IViewCtrl>> sViewTable = new Dictionary<ViewType, Func<IViewCtrl>>
        {
            { ViewType.SelectFilm, () => new BaseViewCtrl(ViewType.SelectFilm, VR_CJ.VR_Select_Film) },
            { ViewType.UFO, () => new BaseViewCtrl(ViewType.UFO, VR_CJ.VR_UFO) },
            { ViewType.UFOPlayFilm, () => new BaseViewCtrl(ViewType.UFOPlayFilm, VR_CJ.VR_UFO) },
            { ViewType.PlayFilm, () => new BaseViewCtrl(ViewType.PlayFilm, VR_CJ.VR_Play_Film) },
            { ViewType.UserGuide, () => new BaseViewCtrl(ViewType.UserGuide, VR_CJ.VR_User_Guide) },
        };

        /// <summary>
        /// Created on the first GetInstance call and kept for the rest of the run.
        /// </summary>
        private static ViewManager mInstance;
        /// <summary>
        /// A view is created the first time it is navigated to and is kept until DestroyAllView.
        /// </summary>
        private readonly Dictionary<ViewType, IViewCtrl> mViews = new Dictionary<ViewType, IViewCtrl>();
        private readonly Stack<Navigator> mBackRecords = new Stack<Navigator>();
        /// <summary>
        /// None means no view is shown yet. In that state SwithchToView pushes no back record, so
        /// the first view has no step back.
        /// </summary>
        private ViewType mCurrentView = ViewType.None;

        public static ViewManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ViewManager();
            }
            return mInstance;
        }

        public ViewType CurrentView { get { return mCurrentView; } }

        public IViewCtrl CurrentViewCtrl
        {
            get
            {
                IViewCtrl view;
                return mViews.TryGetValue(mCurrentView, out view) ? view : null;
            }
        }

        public void SwithchToView(ViewType viewType, PageType pageType, WidgetType fromWidget, object param)
        {
            PageType curPage = PageCtrlManager.GetInstance().CurrentPage;
            if (mCurrentView != ViewType.None)
            {
                // The back record swaps source and destination, so popping it returns to the
                // current view and page. It carries no param and is marked as a back step.
                mBackRecords.Push(new Navigator(viewType, pageType, mCurrentView, curPage, fromWidget, null, true));
            }
            // Only the forward step carries param. A step taken back from the history reaches the
            // view with a null param.
            Navigate(new Navigator(mCurrentView, curPage, viewType, pageType, fromWidget, param, false));
        }

        /// <summary>
        /// Takes the last step back; with no history left on the film-select view it leaves 3D.
        /// </summary>
        public void AutoBack()
        {
            // With the history empty on any view other than SelectFilm, nothing happens.
            if (mBackRecords.Count > 0)
            {
                Navigate(mBackRecords.Pop());
            }
            else if (mCurrentView == ViewType.SelectFilm)
            {
                SwitchTo2DSceneWithDelayDialog();
            }
        }

        public void BackToHome()
        {
            // The history is cleared even when already on the Recommend page of SelectFilm, in
            // which case nothing is shown.
            mBackRecords.Clear();
            PageType curPage = PageCtrlManager.GetInstance().CurrentPage;
            if (mCurrentView != ViewType.SelectFilm || curPage != PageType.Recommend)
            {
                Navigate(new Navigator(mCurrentView, curPage, ViewType.SelectFilm, PageType.Recommend, WidgetType.None, null, true));
            }
        }

        public void DestroyAllView()
        {
            // Every view and widget is torn down with a step towards None.
            Navigator nav = new Navigator(mCurrentView, PageCtrlManager.GetInstance().CurrentPage, ViewType.None, PageType.None, WidgetType.None, null, false);
            // The values are copied, so OnDestroy may change mViews without breaking the loop.
            foreach (IViewCtrl view in new List<IViewCtrl>(mViews.Values))
            {
                view.OnDestroy(nav, null);
            }
            WidgetCtrlManager.GetInstance().DestroyAllWidgets(nav);
            mViews.Clear();
            mBackRecords.Clear();
            // Back to None, so the next SwithchToView pushes no back record.
            mCurrentView = ViewType.None;
        }

        public void SwitchTo2DSceneWithDelayDialog()
        {
            ScriptManager.GetInstance().SceneMgr.SwithchToScene(SceneType.TwoDScene, SceneEntryPoint.TwoD, null);
        }

        public void PushBackRecord(Navigator backRecord)
        {
            // The record is always flagged as a back step, whatever the caller set.
            backRecord.isBackPreviousView = true;
            mBackRecords.Push(backRecord);
        }

        private void Navigate(Navigator nav)
        {
            // A type missing from sViewTable only logs. The current view and the history stay as
            // they are.
            IViewCtrl dest = GetView(nav.destView);
            if (dest == null)
            {
                DordatorLog.LogWarning("ViewManager: no view for " + nav);
                return;
            }
            // Within the same view only the page changes. The view gets no OnHide or OnShow.
            if (nav.destView == mCurrentView)
            {
                PageCtrlManager.GetInstance().ShowPage(nav, true);
                return;
            }
            IViewCtrl current = CurrentViewCtrl;
            // mCurrentView changes only when this action runs. The outgoing view's OnHide is given
            // this action, and until it runs, CurrentView still names the old view.
            Action show = () =>
            {
                mCurrentView = nav.destView;
                dest.OnShow(nav, null);
            };
            if (current != null)
            {
                current.OnHide(nav, show);
            }
            else
            {
                show();
            }
        }

        /// <summary>
        /// Looks up the cached view, or creates one from sViewTable on first use. Returns null for
        /// a type the table lacks.
        /// </summary>
        private IViewCtrl GetView(ViewType viewType)
        {
            IViewCtrl view;
            if (!mViews.TryGetValue(viewType, out view))
            {
                Func<IViewCtrl> create;
                if (!sViewTable.TryGetValue(viewType, out create))
                {
                    return null;
                }
                view = create();
                mViews.Add(viewType, view);
            }
            return view;
        }
    }
}
