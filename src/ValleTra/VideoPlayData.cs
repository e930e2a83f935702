using PlayerLib;

namespace ValleTra
{
    /// <summary>
    /// One play request: the video the user chose (InputVideoInfoData) and the play parameters
    /// the page works out from it (VideoParam).
    /// </summary>
    public class VideoPlayData
    {
        /// <summary>
        /// HistoryVideo and RelatedVideo map to their own PlayType in VideoPlayData; every other
        /// value plays as Common.
        /// </summary>
        public enum VideoSourceType
        {
            Default,
            HistoryVideo,
            SpecialTopicCollection,
            SuperEpisode,
            RelatedVideo,
        }

        /// <summary>
        /// An album (with an episode and, for topics, the selected item), a downloaded or local
        /// file, or an item of a play list. Episode and SelectedEpisode are -1 when none is chosen.
        /// </summary>
        public class VideoInfoData
        {
            public bool IsFromOffline { get; set; }
            public VideoSourceType VideoSourceType;
            public UiAlbumAbstract AlbumAbstract;
            public int Episode = -1;
            public int SelectedEpisode = -1;
            public qv_play_menu_item PlayMenuItem;
            public UiVideoSrcStatistic.VideoSrcStatistic VideoSrcStatistic;
            /// <summary>
            /// Empty means online: IsLocalFile is true only for a non-empty path, and VideoPlayData
            /// then plays the video offline.
            /// </summary>
            public string FilePath = string.Empty;
            public uint EpisodeCount;
            public uint SourceCode;
            public uint MovieHallId;
            public int Video3DType;
            public int VideoPanoramaType;

            public VideoInfoData(UiAlbumAbstract albumAbstract, VideoSourceType videoSourceType, UiVideoSrcStatistic.VideoSrcStatistic videoSrcStatistic)
                : this(albumAbstract, videoSourceType, videoSrcStatistic, -1, -1)
            {
            }

            public VideoInfoData(UiAlbumAbstract albumAbstract, VideoSourceType videoSourceType, UiVideoSrcStatistic.VideoSrcStatistic videoSrcStatistic, int episode, int selectedEpisode)
            {
                AlbumAbstract = albumAbstract;
                VideoSourceType = videoSourceType;
                VideoSrcStatistic = videoSrcStatistic;
                Episode = episode;
                SelectedEpisode = selectedEpisode;
            }

            /// <summary>
            /// Local or downloaded file: the album is built from the file's fields so VideoPlayData
            /// reads it like an online one, and an albumId of 0 later selects the Litchi player.
            /// VideoSourceType stays Default and SelectedEpisode stays -1.
            /// </summary>
            public VideoInfoData(string filePath, string title, uint albumId, uint episodeCount, int episode, uint chnId, uint sourceCode, uint movieHallId, int video3DType, int videoPanoramaType, UiVideoSrcStatistic.VideoSrcStatistic videoSrcStatistic)
            {
                FilePath = filePath;
                // videoType carries the panorama type; VideoPlayData casts it back to VideoType.
                AlbumAbstract = new UiAlbumAbstract() { qpId = albumId, chnId = chnId, name = title, tvCount = episodeCount, videoType = (uint)videoPanoramaType, typeof3D = video3DType };
                EpisodeCount = episodeCount;
                Episode = episode;
                SourceCode = sourceCode;
                MovieHallId = movieHallId;
                Video3DType = video3DType;
                VideoPanoramaType = videoPanoramaType;
                VideoSrcStatistic = videoSrcStatistic;
                IsFromOffline = true;
            }

            /// <summary>
            /// Play list items always count as RelatedVideo, with no episode and no file, so they
            /// play online.
            /// </summary>
            public VideoInfoData(qv_play_menu_item playMenuItem, UiVideoSrcStatistic.VideoSrcStatistic videoSrcStatistic)
            {
                PlayMenuItem = playMenuItem;
                AlbumAbstract = new UiAlbumAbstract() { qpId = playMenuItem.qpId, chnId = (uint)playMenuItem.chnId, name = playMenuItem.name, videoType = (uint)playMenuItem.videoType };
                VideoSourceType = VideoSourceType.RelatedVideo;
                VideoSrcStatistic = videoSrcStatistic;
            }

            public bool IsLocalFile { get { return !string.IsNullOrEmpty(FilePath); } }

            public override string ToString()
            {
                // Reads AlbumAbstract, so it throws if an album constructor was given null.
                return "VideoInfoData(" + VideoSourceType + ", " + AlbumAbstract.qpId + ", " + AlbumAbstract.name + ", " + Episode + ", " + SelectedEpisode + (IsLocalFile ? ", " + FilePath : "") + ")";
            }
        }

        public readonly VideoInfoData InputVideoInfoData;
        public readonly VideoParam VideoParam;

        /// <summary>
        /// A file with no album is a local video (Litchi player); a downloaded file plays offline,
        /// an album online as VOD, live, or live show.
        /// </summary>
        public VideoPlayData(VideoInfoData inputVideoInfoData)
        {
            InputVideoInfoData = inputVideoInfoData;
            // album must not be null, since its fields are read at once.
            var album = inputVideoInfoData.AlbumAbstract;
            VideoParam = new VideoParam();
            VideoParam.albumAbstract = album;
            VideoParam.channelId = album.chnId;
            VideoParam.episodeId = inputVideoInfoData.Episode;
            // The file's own count wins when above 0, else the album's: EpisodeCount 0 and tvCount
            // 24 give 24.
            VideoParam.episodeCount = (int)(inputVideoInfoData.EpisodeCount > 0 ? inputVideoInfoData.EpisodeCount : album.tvCount);
            VideoParam.panoramaType = (VideoType)album.videoType;
            VideoParam.albumInfo = new qv_album_info() { chnId = album.chnId, qpId = album.qpId, name = album.name, tvCount = album.tvCount, videoType = album.videoType, isInteract = album.isInteract, albumSourceType = album.albumSourceType };
            VideoParam.playType = inputVideoInfoData.VideoSourceType == VideoSourceType.HistoryVideo ? PlayType.History
                : inputVideoInfoData.VideoSourceType == VideoSourceType.RelatedVideo ? PlayType.Related : PlayType.Common;
            if (inputVideoInfoData.IsLocalFile)
            {
                // dordatorPlayType is set to Offline for the Litchi player too.
                VideoParam.playCategory = album.qpId == 0 ? PlayCategory.Litchi : PlayCategory.Dordator;
                VideoParam.dordatorPlayType = DordatorPlayType.Offline;
            }
            else
            {
                VideoParam.playCategory = PlayCategory.Dordator;
                // isLanlarioAb is tested first, so an album with both flags set plays as LiveChat.
                VideoParam.dordatorPlayType = album.isLanlarioAb > 0 ? DordatorPlayType.LiveChat
                    : album.isLive > 0 ? DordatorPlayType.Live : DordatorPlayType.Vod;
            }
        }
    }
}
