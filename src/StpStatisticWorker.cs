public class StpStatisticWorker : StatisticWorker
{
    public StpStatisticWorker() : base("stp")
    {
    }
}
