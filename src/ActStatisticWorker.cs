/// <summary>
/// Statistic worker of type "act", which names its cache file and address path.
/// </summary>
public class ActStatisticWorker : StatisticWorker
{
    public ActStatisticWorker() : base("act")
    {
    }
}
