/// <summary>
/// Statistic worker of type "ply", which names its cache file and address path.
/// </summary>
public class PlyStatisticWorker : StatisticWorker
{
    public PlyStatisticWorker() : base("ply")
    {
    }
}
