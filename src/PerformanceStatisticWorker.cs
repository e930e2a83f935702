/// <summary>
/// Statistic worker of type "perf", which names its cache file and address path.
/// </summary>
public class PerformanceStatisticWorker : StatisticWorker
{
    public PerformanceStatisticWorker() : base("perf")
    {
    }
}
