using UnityEngine;
using ValleTra.ThreeD;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Helpers of the download pages.
    /// </summary>
    public static class DownloadPageUtil
    {
        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA" as a colour; anything unreadable gives white.
        /// </summary>
        public static Color TryParseHtmlString(string html)
        {
            Color color;
            return ColorUtility.TryParseHtmlString(html, out color) ? color : Color.white;
        }

        /// <summary>
        /// False, with the no-network toast on the page, when the device is offline.
        /// </summary>
        public static bool CheckIfNetworkReachable(BasePageCtrl page)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                return true;
            }
            if (page != null)
            {
                page.Toast.Show("Oops, 当前无网络连接请检查");
            }
            return false;
        }

        /// <summary>
        /// A finished task shows as downloaded, a queued one as downloading; a failed one may be
        /// downloaded again.
        /// </summary>
        public static DownloadIconStatus GetDownloadIconByTaskInfo(VideoDownloadService.VideoDownloadTaskStatus status)
        {
            switch (status)
            {
                case VideoDownloadService.VideoDownloadTaskStatus.Complete:
                    return DownloadIconStatus.DownloadFinish;
                case VideoDownloadService.VideoDownloadTaskStatus.Error:
                    return DownloadIconStatus.DownloadClickable;
                default:
                    return DownloadIconStatus.Downloading;
            }
        }
    }
}
