namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Ordinals are implicit; inserting a member renumbers every later request type.
    /// </summary>
    public enum DownloadRequestType
    {
        /// <summary>
        /// 获取TV总影片集数
        /// </summary>
        RetrieveTotalTVCount,
        /// <summary>
        /// 获取详情页指定影片的集数
        /// </summary>
        RetrieveDetailAlbumInfo,
        /// <summary>
        /// 获取综艺年月信息
        /// </summary>
        RetrieveZongyiYearAndMonth,
        /// <summary>
        /// 获取播单可下载的清晰度列表
        /// </summary>
        RetrieveDefinitions,
        /// <summary>
        /// 获取卡通总影片集数
        /// </summary>
        RetrieveCartonTVCount,
        /// <summary>
        /// 获取下线路请求的失败响应
        /// </summary>
        RetrieveNetworkUnreachable,
        /// <summary>
        /// 获取服务器的失败响应
        /// </summary>
        RetrieveNetworkError,
        /// <summary>
        /// 获取TV选集下载信息
        /// </summary>
        RetrieveTVEpisodeDownloadInfo,
        /// <summary>
        /// 获取卡通选集下载信息
        /// </summary>
        RetrieveCartonEpisodeDownloadInfo,
        /// <summary>
        /// 获取下载队列
        /// </summary>
        RetrieveDownloadTasks,
        /// <summary>
        /// 获取下载队列并更新Index表单下载状态
        /// </summary>
        RetrieveDownloadTasksUpdateDownlodStatus,
        /// <summary>
        /// 获取指定影片的下载列表
        /// </summary>
        RetrieveEpisodeInfoToDownload,
        /// <summary>
        /// 根据指定影片以及年月信息请求下载列表
        /// </summary>
        RetrieveZongyiEpisodeCountByYearMonth,
        /// <summary>
        /// 获取综艺选集下载信息
        /// </summary>
        RetrieveZongyiEpisodeInfo,
        /// <summary>
        /// 通过分片加载获取卡通列表
        /// </summary>
        RetrieveCartonEpisodeInBatch
    }
}
