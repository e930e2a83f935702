/// <summary>
/// Statistic event keys; the string values, not the names, identify events.
/// </summary>
public static class CommonStatisticKeys
{
    public const string StatisticEntryAwake = "entry_awake";
    public const string StatisitcTvapiCreated = "tvapi_created";
    public const string StatisitcTvapiInitialized = "tvapi_initialized";
}
