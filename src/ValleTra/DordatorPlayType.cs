namespace ValleTra
{
    public enum DordatorPlayType
    {
        /// <summary>
        /// Invalid is -1, so Vod takes 0 and the following members count up from there.
        /// </summary>
        Invalid = -1,
        Vod,        // 点播视频
        Live,       // 直播视频
        Offline,    // 本地离线视频
        LiveChat    // 直播聊天
    }
}
