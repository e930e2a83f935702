/*
 * Internal value struct tracking one main hall: its ID, download URL, background colours, download
 * flag, byte progress, unpacked bundle name and retry count.
 */
namespace ValleTra
{
    struct MovieHallInfo
    {
        public string strID;                                             // 唯一ID，比如专辑ID
        public string strHallDownloadURL;                                // 主会场下载地址 

        public string openMainColor;                                     // 开场背景色
        public string closeMainColor;                                    // 关场背景色

        public bool   bDownloaded;                                       // 主会场是否已下载
        /// <summary>
        /// As a struct, a copy read from a collection must be written back for counter updates to
        /// last.
        /// </summary>
        public long   lBytesReceived;                                    // receive数据量
        public long   lBytesToRecieve;                                   // 总数据量
        public string fileName;                                          // 解压缩后的生成的AB包名
        public int    iDownloadRetry;                                    // 当前已重试次数
    }
}
