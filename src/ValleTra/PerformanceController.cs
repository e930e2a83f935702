namespace ValleTra
{
    /// <summary>
    /// Names the page's checked steps, whose start and finish VideoPageControllerCallback reports.
    /// </summary>
    public class PerformanceController
    {
        public enum PerformanceType
        {
            PageLoad,
            VideoPrepare,
        }
    }
}
