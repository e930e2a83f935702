/// <summary>
/// Sends the app-launch record; it is not one of CommonStatisticService's workers, so it loads its
/// saved records and starts its check timer on the first launch record.
/// </summary>
public class AppLaunchStatisticWorker : StatisticWorker
{
    public static readonly AppLaunchStatisticWorker SharedInstance = new AppLaunchStatisticWorker();

    private AppLaunchStatisticWorker() : base("launch")
    {
    }

    public void SendAppLaunchPinkback()
    {
        LoadStatistic();
        EnableCheckTimer(true);
        AddToCache(new AppLaunchStatisticEntity());
        InvokeSendStatistic();
    }
}
