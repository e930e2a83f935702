namespace ValleTra
{
    /// <summary>
    /// 封装启动播放器功能
    /// </summary>
    public interface SyleVoPlayer
    {
        /// <summary>
        /// 播放点播视频：
        /// </summary>
        /// <param name="albumId">专辑id</param>
        /// <param name="tvId">视频id</param>
        /// <param name="vId">视频vid</param>
        /// <param name="isVip">是否vip</param>
        /// <param name="videoType">视屏类型（参见 VideoType 类型）</param>
        /// <returns>是否成功开始播放</returns>
        bool Prepare(ulong albumId, ulong tvId, string vId, bool isVip, uint startPosition, int bitStream
            , uint codecType, int videoType
            , string statisticC1
            , string statisticS2
            , string statisticFromType
            , string statisticFromSubType
            , string statisticFromCategoryId
            , string statisticAdPlt
            , string statisticAdCrid
            , string statisticFromUpType = "");

        /// <summary>
        /// 播放直播视频
        /// </summary>
        /// <param name="channelId">频道id</param>
        /// <param name="programId">节目id</param>
        /// <param name="isVip">是否vip</param>
        /// <returns>是否成功开始播放</returns>
        bool Prepare(ulong channelId, ulong programId, bool isVip
            , int bitStream
            , uint codecType
            , int videoType
            , string statisticC1
            , string statisticS2
            , string statisticFromType
            , string statisticFromSubType
            , string statisticFromCategoryId
            , string statisticAdPlt
            , string statisticAdCrid
            , string statisticFromUpType = "");

        /// <summary>
        /// 播放离线视频，此接口由SwanPlayer继承IDordatorPlayer提供
        /// </summary>
        /// <param name="filePath">播放文件的绝对路径，端上控制文件获取</param>
        /// <returns>是否成功开始播放</returns>
        bool Prepare(string filePath, int videoType
            , string statisticC1
            , string statisticS2
            , string statisticFromType
            , string statisticFromSubType
            , string statisticFromCategoryId
            , string statisticAdPlt
            , string statisticAdCrid
            , string statisticFromUpType = "");

        /// <summary>
        /// 播放秀场视频
        /// </summary>
        /// <param name="roomId">房间号</param>
        /// <param name="userId">主播ID</param>
        /// <param name="url">播放地址</param>
        /// <param name="isVip">视频vip属性</param>
        /// <param name="videoType">视频类型，360，180， 120</param>
        /// <returns>是否成功开始播放</returns>
        bool Prepare(uint roomId, ulong userId, string url, bool isVip
            , int videoType
            , string statisticC1
            , string statisticS2
            , string statisticFromType
            , string statisticFromSubType
            , string statisticFromCategoryId
            , string statisticAdPlt
            , string statisticAdCrid
            , string statisticFromUpType = "");

        /// <summary>
        /// 设置播放流
        /// </summary>
        /// <param name="stream">比特流</param>
        /// <param name="codecType">视频编码类型</param>
        /// <param name="audioType">音频编码类型</param>
        void SwitchStream(uint stream, uint codecType, uint audioType);

        /// <summary>
        /// 获取广告倒计时
        /// </summary>
        int GetAdCountDownTime();

        /// <summary>
        /// 更新头部跟踪角度信息（包括水平、垂直）
        /// </summary>
        void UpdateHeadTracking(float angleHorizontal, float angleVertical);

        /// <summary>
        /// 设置播放器音量
        /// </summary>
        void SetVolume(float volume);

        /// <summary>
        /// This is the only member of the player with no documentation comment. It selects an audio
        /// track by integer index.
        /// </summary>
        void SwitchAudioTrack(int audioTrack);
    }
}
