using ValleTra;
using Wellalia;

namespace PlayerLib
{
    /// <summary>
    /// What the player is asked to play: the source, the album and the episode.
    /// </summary>
    public class VideoParam
    {
        public PlayCategory playCategory;
        public DordatorPlayType dordatorPlayType;
        public PlayType playType;
        public VideoType panoramaType;
        public uint channelId;
        public int episodeId;
        public int episodeCount;
        public qv_album_info albumInfo;
        public UiAlbumAbstract albumAbstract;
        public WellaliaTuple<uint, qv_episode_info> episodeInfo;
    }
}
