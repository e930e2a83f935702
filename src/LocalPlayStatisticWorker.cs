/// <summary>
/// Statistic worker of type "localplay", which names its cache file and address path.
/// </summary>
public class LocalPlayStatisticWorker : StatisticWorker
{
    public LocalPlayStatisticWorker() : base("localplay")
    {
    }
}
