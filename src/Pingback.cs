/// <summary>
/// Pingback code tables. Codes start at 1, because StatisticEntity sends 0 for "none".
/// </summary>
public static class Pingback
{
    /// <summary>
    /// Members number on from the first in order, so inserting or reordering one changes the codes
    /// of all that follow.
    /// </summary>
    public enum Type
    {
        AppStartupBegin = 1,
        AppStartupEnd,
        AppQuit,
        VideoDuration,
    }

    public enum Error
    {
        CrashCSharp = 1,
        Register,
        Recommend2D,
        TechDuration,
    }

    public enum Net
    {
        Wifi = 1,
        Gprs,
        Edge,
        Umts,
        Hsdpa,
        Hsupa,
        Hspa,
        Cdma,
        Evdo_0,
        Evdo_A,
        OneXRTT,
        Hspap,
        Ethernet,
        Lte,
        Unknown,
    }

    public enum VideoType
    {
        Panorama = 1,
        TwoEidPersion,
    }
}
