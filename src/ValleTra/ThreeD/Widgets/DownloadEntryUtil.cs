using System;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Download state of an album for its poster's download icon, from the download queue.
    /// </summary>
    public static class DownloadEntryUtil
    {
        /// <summary>
        /// The callback may come on another thread. No task gives DownloadClickable.
        /// </summary>
        public static void GetDownloadStatus(UiAlbumAbstract album, Action<DownloadIconStatus> callback)
        {
            VRServiceManager.GetVideoDownloadService().GetTaskByAlbumId(album.qpId.ToString(), 0, (task, param) =>
            {
                callback(task == null ? DownloadIconStatus.DownloadClickable : DownloadPageUtil.GetDownloadIconByTaskInfo(task.GetTaskInfo().status));
            }, null);
        }

        public static void GetDownloadStatus(DataItem item, Action<DownloadIconStatus> callback)
        {
            GetDownloadStatus(item.AlbumAbstract, callback);
        }

        /// <summary>
        /// The task of that album's episode (zero-based order), or null.
        /// </summary>
        public static VideoDownloadService.VideoDownloadTask FilterDownloadTasks(VideoDownloadService.VideoDownloadTask[] tasks, string qpId, int order)
        {
            return tasks == null ? null : Array.Find(tasks, t => t.GetTaskInfo().albumId == qpId && t.GetTaskInfo().episode == order);
        }
    }
}
