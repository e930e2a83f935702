namespace ValleTra
{
    /// <summary>
    /// Reports how long the page's checked steps take (start and finish of one type).
    /// </summary>
    public class PerformanceController : VideoPageController
    {
        public enum PerformanceType
        {
            PageLoad,
            VideoPrepare,
        }

        private readonly System.Diagnostics.Stopwatch[] mWatches = new System.Diagnostics.Stopwatch[2];

        public PerformanceController() : base(true)
        {
        }

        protected override string LogTag()
        {
            return "PerformanceController";
        }

        public void OnCheckStart(PerformanceType type)
        {
            mWatches[(int)type] = System.Diagnostics.Stopwatch.StartNew();
        }

        public void OnCheckFinish(PerformanceType type)
        {
            var watch = mWatches[(int)type];
            if (watch != null)
            {
                Log(type + " : " + watch.ElapsedMilliseconds + " ms");
                mWatches[(int)type] = null;
            }
        }
    }
}
