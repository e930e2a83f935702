using System;
using System.Globalization;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Stage labels of a poster: how far a series is (episodes so far, or the date of the latest
    /// issue of a dated show).
    /// </summary>
    public static class PlayLikeDataUtil
    {
        /// <summary>
        /// "更新到N集" for a series still running, "N集全" for a finished one, the latest issue date
        /// for a dated show (albumSourceType 1), and empty for single videos.
        /// </summary>
        public static string GetStageStr(UiAlbumAbstract album)
        {
            if (album.albumSourceType == 1)
            {
                return getStrByDate(album.latestTime);
            }
            if (album.tvCount <= 1 || album.tvsets == 0)
            {
                return string.Empty;
            }
            return album.tvsets < album.tvCount ? "更新到" + album.tvsets + "集" : album.tvCount + "集全";
        }

        /// <summary>
        /// "20240315" (or "2024-03-15") gives "03-15期"; anything else gives an empty string.
        /// </summary>
        public static string getStrByDate(string date)
        {
            DateTime time;
            if (string.IsNullOrEmpty(date) || !DateTime.TryParseExact(date.Trim(), new[] { "yyyyMMdd", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return string.Empty;
            }
            return time.ToString("MM-dd", CultureInfo.InvariantCulture) + "期";
        }
    }
}
