/*
 * Kinds of data retrieval, numbered 0 to 8 in the order listed; the last two name network failure
 * cases rather than data.
 */
namespace ValleTra.ThreeD
{
    public enum PRDataRequestType
    {
        RetrieveQueryRecommend,
        RetrieveCurrentTime,
        RetrieveTotalCount,
        RetrieveOneAlbumData,
        RetrieveThumbnail,
        RetrievePreview,
        RetrieveDownloadStatus,
        RetrieveNetworkUnreachable,
        RetrieveNetworkError,
    }
}
