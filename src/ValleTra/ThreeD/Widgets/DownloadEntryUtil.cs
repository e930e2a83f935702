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
                callback(task == null ? DownloadIconStatus.DownloadClickable : GetIconStatus(task.GetTaskInfo().status));
            }, null);
        }

        public static void GetDownloadStatus(DataItem item, Action<DownloadIconStatus> callback)
        {
            GetDownloadStatus(item.AlbumAbstract, callback);
        }

        private static DownloadIconStatus GetIconStatus(VideoDownloadService.VideoDownloadTaskStatus status)
        {
            switch (status)
            {
                case VideoDownloadService.VideoDownloadTaskStatus.Complete:
                    return DownloadIconStatus.DownloadFinish;
                case VideoDownloadService.VideoDownloadTaskStatus.Idle:
                case VideoDownloadService.VideoDownloadTaskStatus.Started:
                case VideoDownloadService.VideoDownloadTaskStatus.Paused:
                case VideoDownloadService.VideoDownloadTaskStatus.Waiting:
                case VideoDownloadService.VideoDownloadTaskStatus.Checking:
                    return DownloadIconStatus.Downloading;
                default:
                    return DownloadIconStatus.DownloadClickable;
            }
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
