namespace ValleTra
{
    /// <summary>
    /// 封装启动播放器功能
    /// </summary>
    public interface SyleVoPlayerService
    {
        /// <summary>
        /// Pushes the user's identity and VIP state to the player service. Call it again whenever
        /// login state changes.
        /// </summary>
        void UpdateUserInfo(string uid, string authCookie, int vipType, int status);

        
        /// <summary>
        /// Returns the highest bit stream the service supports. Callers should use it to cap the
        /// bitStream value they pass to SyleVoPlayer.Prepare.
        /// </summary>
        int GetMaxSupportBitStream();

        bool Is3DAudioEnabled();

        string GetLog ();
    }
}
