/*
 * Refreshes registered DynamicPage objects on a schedule through a lazily created singleton.
 * Initialize, called from the private constructor, registers a TimerInterval that calls OnUpdate.
 * OnUpdate adds the elapsed TimerService timestamp difference into mInterval. Once that total
 * reaches mRefreshCheckInterval, it adds the total to every page's curTime and calls StartUpdate
 * on each active page whose curTime has reached its refreshInterval. The other public methods
 * register, reset, hide or remove a page's entry, matched by reference.
 */
using System.Collections.Generic;

namespace ValleTra
{
    /// <summary>
    /// Per-page refresh state. curTime counts time since the last refresh or reset, in
    /// TimerService.GetTimeStamp units, and isActive decides whether a due page is refreshed.
    /// </summary>
    public class PageRefreshParam 
    {
        public DynamicPage page;
        public float refreshInterval;
        public float curTime;
        public bool isActive;

        public PageRefreshParam(DynamicPage page, float refreshInterval)
        {
            this.page = page;
            this.refreshInterval = refreshInterval;
            curTime = 0;
            isActive = true;
        }

        public void SetCurTime(float time) 
        {
            curTime = time;
        }

        public void SetActive(bool active)
        {
            isActive = active;
        }
    }

    public class PageRefreshService : VRService 
    {

        private List<PageRefreshParam> mRefreshingPages = new List<PageRefreshParam>();

        /// <summary>
        /// Pages are checked only once this much time has accumulated, so curTime grows in steps at
        /// least this large. A page refreshes at the first check after its interval is reached.
        /// </summary>
        private long mRefreshCheckInterval = 5*1000; //每x刷新所有page
        private static PageRefreshService mInstance;
        
		
		private long mLastCheckTime;
		private long mInterval;
        private TimerInterval mTimer;

		private PageRefreshService()
        {
            Initialize(null);
        }

		public static PageRefreshService GetInstance()
		{
			if(mInstance == null)
			{
				mInstance = new PageRefreshService();
			}
			return mInstance;
		}


        private void OnUpdate()
        {
            if (!mIsInitialized)
            {
                return;
            }

            // The difference since the last call is accumulated instead of assuming the timer's
            // period. With ticks 1000 apart, mInterval reaches 5000 on the fifth tick.
            mInterval = mInterval + TimerService.GetTimeStamp() - mLastCheckTime;
            mLastCheckTime = TimerService.GetTimeStamp();

            // 大于刷新延时时，刷新当前页面
            if (mInterval >= mRefreshCheckInterval)
            {
                if (mRefreshingPages != null && mRefreshingPages.Count > 0)
                {
                    for (int i = mRefreshingPages.Count - 1; i >= 0; i--)
                    {
                        // Hidden pages keep accumulating time, so an overdue page refreshes at the
                        // next check after it is shown again.
                        mRefreshingPages[i].curTime += mInterval;
                        if (mRefreshingPages[i].isActive)
                        {
                            if (mRefreshingPages[i].curTime >= mRefreshingPages[i].refreshInterval)
                            {
                                // Resetting before StartUpdate restarts the countdown from this
                                // check.
                                mRefreshingPages[i].curTime = 0;
                                mRefreshingPages[i].page.StartUpdate();
                            }
                        }
                    }
                }

                mInterval = 0;
            }
        }

        public bool HasCurPage(DynamicPage curPage)
        {
            for (int i = 0; i < mRefreshingPages.Count; i++)
            {
                if (mRefreshingPages[i].page == curPage)
                {
                    return true;
                }
            }
            return false;
        }

        public void RegisterPageRefresh(DynamicPage page)
        {
			// Default interval. At 5000 per check, curTime reaches 600000 after 120 checks.
			long intervalMs = 600000;
            RegisterPageRefresh(page, intervalMs);
        }
        public void RegisterPageRefresh(DynamicPage page, long intervalMs)
        {
            // A page already registered keeps its original interval; registering it again only
            // restarts its countdown.
            if (HasCurPage(page) == false)
            {
                mRefreshingPages.Add(new PageRefreshParam(page, intervalMs));
            }
            else
            {
                for (int i = 0; i < mRefreshingPages.Count; i++)
                {
                    if (mRefreshingPages[i].page == page)
                    {
                        mRefreshingPages[i].curTime = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the page's countdown without changing its active flag.
        /// </summary>
        public void DoActive(DynamicPage curPage)
        {
            for (int i = 0; i < mRefreshingPages.Count; i++)
            {
                if (mRefreshingPages[i].page == curPage)
                {
                    DordatorLog.LogDebugInfo("DoActive page=============" + curPage);
                    mRefreshingPages[i].curTime = 0;
                }
            }
        }

        public void ExitPage(DynamicPage curPage)
        {
            for (int i = 0; i < mRefreshingPages.Count; i++)
            {
                if (mRefreshingPages[i].page == curPage)
                {
                    DordatorLog.LogDebugInfo("ExitPage page=============" + curPage);
                    mRefreshingPages.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Hiding only stops refreshes; the page stays registered and its curTime keeps growing.
        /// </summary>
        public void HidePage(DynamicPage curPage, bool bHide)
        {
            for (int i = 0; i < mRefreshingPages.Count; i++)
            {
                if (mRefreshingPages[i].page == curPage)
                {
                    DordatorLog.LogDebugInfo("hide page=============" + bHide + " curPage = " + curPage);
                    mRefreshingPages[i].SetActive(!bHide);
                }
            }
        }


        /// <summary>
        /// Records the starting timestamp so the first OnUpdate measures from here, then registers
        /// the timer that drives OnUpdate.
        /// </summary>
        public override int Initialize(object param)
        {
            mLastCheckTime = TimerService.GetTimeStamp();
            mTimer = new TimerInterval(OnUpdate, 1000);
            VRServiceManager.GetTimerService().RegisterTimer(mTimer);
            mIsInitialized = true;
            return 0;
        }

        /// <summary>
        /// Removes the timer, and OnUpdate also returns early while mIsInitialized is false.
        /// </summary>
        public override int Uninitialize()
        {
            VRServiceManager.GetTimerService().UnregisterTimer(mTimer);
            mIsInitialized = false;
            return 0;
        }
    }
}
