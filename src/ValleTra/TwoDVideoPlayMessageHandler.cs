/*
 * Parses the native 2D side's JSON play request with JsonUtility into an EntryInfoStruct held as
 * PendingEntry on one lazily created instance. When its VrPage is the video-play entry, it builds
 * play data and switches to the play-film view's video page. Init clears the pending entry.
 */
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Takes the play request that the native 2D side sends as JSON, keeps it, and opens the
    /// video page for a play request.
    /// </summary>
    public class TwoDVideoPlayMessageHandler
    {
        private static TwoDVideoPlayMessageHandler mInstance;

        public static TwoDVideoPlayMessageHandler GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new TwoDVideoPlayMessageHandler();
            }
            return mInstance;
        }

        public Entry.EntryInfoStruct? PendingEntry { get; private set; }

        public void Init()
        {
            PendingEntry = null;
        }

        public void HandleTwoDPlayMessage(string bizParamJson)
        {
            DordatorLog.LogKeyInfo("TwoDVideoPlayMessageHandler: " + bizParamJson);
            // Each message replaces the pending entry, even one that starts no play.
            PendingEntry = JsonUtility.FromJson<Entry.EntryInfoStruct>(bizParamJson);
            if (PendingEntry.Value.VrPage == (int)Entry.EntryType.VideoPlay)
            {
                StartPlay(PendingEntry.Value);
            }
        }

        /// <summary>
        /// A file path plays that file (3D and panorama types from the request); otherwise the
        /// album plays from the requested episode (Order).
        /// </summary>
        private void StartPlay(Entry.EntryInfoStruct entry)
        {
            // The play is recorded for statistics as coming from the 2D side, with the default
            // second-level source.
            var videoSrc = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.TwoD, StatisticDict.VideoSourceL2.Default, StatisticDict.VideoSourceL2.Default.ToString(), string.Empty, string.Empty);
            VideoPlayData.VideoInfoData videoInfo;
            if (!string.IsNullOrEmpty(entry.FilePath))
            {
                // Here Order is passed unchanged, unlike the album branch below.
                videoInfo = new VideoPlayData.VideoInfoData(entry.FilePath, entry.Title, (uint)entry.AlbumQpId, 0, entry.Order, (uint)entry.ChnId, 0, 0, entry.Type3D, entry.VideoType, videoSrc);
            }
            else
            {
                UiAlbumAbstract album = entry.AlbumAbstractInfo;
                // A zero qpId means the request carried no album details, so they are filled from
                // its flat fields.
                if (album.qpId == 0)
                {
                    album.qpId = (ulong)entry.AlbumQpId;
                    album.chnId = (uint)entry.ChnId;
                    album.name = entry.Title;
                    album.videoType = (uint)entry.VideoType;
                    album.isLive = (uint)entry.IsLive;
                }
                // Order counts from one here: Order 3 gives episode index 2, and Order 0 or less
                // gives -1.
                videoInfo = new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, videoSrc, entry.Order > 0 ? entry.Order - 1 : -1, -1);
            }
            ThreeD.ViewManager.GetInstance().SwithchToView(ThreeD.ViewType.PlayFilm, ThreeD.PageType.VideoPage, ThreeD.WidgetType.None, videoInfo);
        }
    }
}
