/*
 * Plugin play sources: Online 0, OfflineDownloaded 1, OfflineDownloading 2.
 */
namespace ValleTra
{
    public enum PluginPlayType
    {
        Online = 0,
        OfflineDownloaded = 1,
        OfflineDownloading = 2,
    }
}
