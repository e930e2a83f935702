using System.Runtime.InteropServices;

namespace ValleTra
{
    /// <summary>
    /// The online player: plays an album's episode by id, rendered through frame callbacks.
    /// </summary>
    class DordatorCppVideoPlayer : CppVideoPlayer, SyleVoPlayer
    {
        [DllImport("qiyiplayer", EntryPoint = "PlayerPrepareShow")]
        private static extern int PlayerPrepareShow(int playerServiceId, int playerId, uint roomId, ulong userId, string url);

        private float mVolume = 1f;
        private int mAudioTrack;

        public DordatorCppVideoPlayer(PlayerService.PlayerServiceType playerServiceType, int playerId) : base(playerServiceType, playerId)
        {
        }

        protected override string LogTag()
        {
            return "DordatorCppVideoPlayer";
        }

        public bool Prepare(ulong albumId, ulong tvId, string vId, bool isVip, uint startPosition, int bitStream
            , uint codecType, int videoType, string statisticC1, string statisticS2, string statisticFromType
            , string statisticFromSubType, string statisticFromCategoryId, string statisticAdPlt, string statisticAdCrid
            , string statisticFromUpType = "")
        {
            Log("Prepare : " + albumId + ", " + tvId + ", " + startPosition);
            return LitchiCppVideoPlayer.PlayerPrepareVod((int)mPlayerServiceType, mPlayerId, albumId, tvId, startPosition) != 0;
        }

        public bool Prepare(ulong channelId, ulong programId, bool isVip, int bitStream, uint codecType, int videoType
            , string statisticC1, string statisticS2, string statisticFromType, string statisticFromSubType
            , string statisticFromCategoryId, string statisticAdPlt, string statisticAdCrid, string statisticFromUpType = "")
        {
            Log("Prepare live : " + channelId + ", " + programId);
            return LitchiCppVideoPlayer.PlayerPrepareVod((int)mPlayerServiceType, mPlayerId, channelId, programId, 0) != 0;
        }

        public bool Prepare(string filePath, int videoType, string statisticC1, string statisticS2, string statisticFromType
            , string statisticFromSubType, string statisticFromCategoryId, string statisticAdPlt, string statisticAdCrid
            , string statisticFromUpType = "")
        {
            Log("Prepare offline : " + filePath);
            return LitchiCppVideoPlayer.PlayerPrepareFile((int)mPlayerServiceType, mPlayerId, filePath, 1, 0) != 0;
        }

        public bool Prepare(uint roomId, ulong userId, string url, bool isVip, int videoType, string statisticC1
            , string statisticS2, string statisticFromType, string statisticFromSubType, string statisticFromCategoryId
            , string statisticAdPlt, string statisticAdCrid, string statisticFromUpType = "")
        {
            Log("Prepare show : " + roomId + ", " + userId + ", " + url);
            return PlayerPrepareShow((int)mPlayerServiceType, mPlayerId, roomId, userId, url) != 0;
        }

        public void SwitchStream(uint stream, uint codecType, uint audioType)
        {
            Log("SwitchStream : " + stream);
        }

        public int GetAdCountDownTime()
        {
            return 0;
        }

        public void UpdateHeadTracking(float angleHorizontal, float angleVertical)
        {
        }

        public void SetVolume(float volume)
        {
            mVolume = volume;
            SetMute(volume <= 0f);
        }

        public void SwitchAudioTrack(int audioTrack)
        {
            mAudioTrack = audioTrack;
            Log("SwitchAudioTrack : " + mAudioTrack + ", " + mVolume);
        }
    }
}
