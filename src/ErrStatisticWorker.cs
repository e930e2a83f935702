/// <summary>
/// Statistic worker of type "err", which names its cache file and address path.
/// </summary>
public class ErrStatisticWorker : StatisticWorker
{
    public ErrStatisticWorker() : base("err")
    {
    }
}
