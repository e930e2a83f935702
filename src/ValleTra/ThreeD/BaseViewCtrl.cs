using System;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// A 3D view: showing it shows the navigator's page, hiding it hides its current page, and
    /// destroying it closes every page it showed.
    /// </summary>
    public class BaseViewCtrl : IViewCtrl
    {
        protected ViewType mViewType;
        private readonly string mStatisticsViewName;

        public BaseViewCtrl(ViewType viewType, string statisticsViewName)
        {
            mViewType = viewType;
            mStatisticsViewName = statisticsViewName;
        }

        public ViewType ViewType { get { return mViewType; } }
        public virtual string StatisticsViewName { get { return mStatisticsViewName; } }

        public virtual void OnShow(Navigator nav, Action showDone)
        {
            // Pages shown by a view are always shown with isDirectly false.
            PageCtrlManager.GetInstance().ShowPage(nav, false);
            // The callback is optional and runs synchronously once the page work is done.
            if (showDone != null)
            {
                showDone();
            }
        }

        public virtual void OnHide(Navigator nav, Action hideDone)
        {
            // HidePage acts only if the current page was shown in this view.
            PageCtrlManager.GetInstance().HidePage(mViewType, nav);
            if (hideDone != null)
            {
                hideDone();
            }
        }

        public virtual void OnDestroy(Navigator nav, Action destroyDone)
        {
            // Closes every page created for this view, current or not.
            PageCtrlManager.GetInstance().ClosePages(mViewType, nav);
            if (destroyDone != null)
            {
                destroyDone();
            }
        }
    }
}
