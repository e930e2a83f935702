/*
 * Of the lifecycle overrides, only OnCreate and OnHide have bodies, and OnHide just calls the
 * empty OnDereferenceTeture. Each selection handler ignores its argument and calls one of three
 * private wrappers, which forward the value unchanged. The panel's lazy getters do the child
 * lookups when OnCreate first reads each button.
 */
namespace ValleTra
{
    using ValleTra.ThreeD.BottomNavBar;
    using ValleTra.ThreeD;

    /// <summary>
    /// Hosts the DebugPanel asset. Its handlers pass fixed codes to BackDoorUtil; OnCreate connects
    /// them to the panel's buttons.
    /// </summary>
    public class DebugPanelWidget : BaseWidgetCtrl
    {
        public override string StatisticsWidgetName
        {
            get
            {
                return string.Empty;
            }
        }

        public override string AbName
        {
            get
            {
                return "DebugUI";
            }
        }

        public override string AssetName
        {
            get
            {
                return "DebugPanel";
            }
        }

        private DebugPanel mViewer = null;
        /// <summary>
        /// If the loaded object lacks a DebugPanel component, the method returns before wiring
        /// anything, and no button reacts. Otherwise each first property read below resolves and
        /// caches that button. A missing child throws partway through, which leaves the later
        /// buttons unwired.
        /// </summary>
        public override void OnCreate(Navigator nav)
        {
            mViewer = mWidgetObj.GetComponent<DebugPanel>();
            if (mViewer == null)
            {
                return;
            }
            mViewer.BackendSwitchRelease.SetOnSelected(null, OnSelectReleaseBackend);
            mViewer.BackendSwitchTest.SetOnSelected(null, OnSelectTestBackend);
            mViewer.StatisticSwitchRelease.SetOnSelected(null, OnSelectReleaseStatistic);
            mViewer.StatisticSwitchTest.SetOnSelected(null, OnSelectTestStatistic);
            mViewer.LogLevelSwitchDebug.SetOnSelected(null, OnSelectLogLevelDebug);
            mViewer.LogLevelSwitchInfo.SetOnSelected(null, OnSelectLogLevelInfo);
            mViewer.LogLevelSwitchKeyInfo.SetOnSelected(null, OnSelectLogLevelKeyInfo);
            mViewer.LogLevelSwitchWarning.SetOnSelected(null, OnSelectLogLevelWarning);
            mViewer.LogLevelSwitchError.SetOnSelected(null, OnSelectLogLevelError);
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
        }

        public override void OnDestroy(Navigator nav)
        {
        }

        public override void OnFreeze(Navigator nav)
        {
        }

        public override void OnHide(Navigator nav)
        {
            OnDereferenceTeture(nav);
        }

        public override void OnDereferenceTeture(Navigator nav)
        {
        }

        public override void OnShow(Navigator nav)
        {
        }

        public override void OnUnFreeze(Navigator nav)
        {
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
        }

        /// <summary>
        /// The value is passed through unchanged: the release button sends 0 and the test button
        /// sends 1.
        /// </summary>
        private void SwitchBackend(uint btest)
        {
            BackDoorUtil.SwitchServer(btest);
        }

        /// <summary>
        /// Takes a string rather than a number: the release button sends "1" and the test button
        /// sends "4".
        /// </summary>
        private void SwitchStatistic(string btest)
        {
            BackDoorUtil.SetPingbackMode(btest);
        }

        /// <summary>
        /// Levels are plain ints that rise in the button order wired below: Debug 2, Info 3,
        /// KeyInfo 4, Warning 5, Error 6.
        /// </summary>
        private void SwitchLogLevel(int level)
        {
            BackDoorUtil.SetLogLevel(level);
        }

        private void OnSelectReleaseBackend(object param)
        {
            SwitchBackend(0);
        }

        private void OnSelectTestBackend(object param)
        {
            SwitchBackend(1);
        }

        private void OnSelectReleaseStatistic(object param)
        {
            SwitchStatistic("1");
        }

        private void OnSelectTestStatistic(object param)
        {
            SwitchStatistic("4");
        }

        private void OnSelectLogLevelDebug(object param)
        {
            SwitchLogLevel(2); 
        }

        private void OnSelectLogLevelInfo(object param)
        {
            SwitchLogLevel(3);
        }

        private void OnSelectLogLevelKeyInfo(object param)
        {
            SwitchLogLevel(4); 
        }

        private void OnSelectLogLevelWarning(object param)
        {
            SwitchLogLevel(5);
        }

        private void OnSelectLogLevelError(object param)
        {
            SwitchLogLevel(6); 
        }
    }
}
