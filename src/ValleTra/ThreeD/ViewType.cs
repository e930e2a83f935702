namespace ValleTra.ThreeD
{
    /// <summary>
    /// None is 0 and is the default view type.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// 空页面,用于UFO状态下toast地点
        /// <para>检查是否需要显示Toast</para>
        /// </summary>
        None,
        /// <summary>
        /// 影片选择页
        /// </summary>
        SelectFilm,
        /// <summary>
        /// 奇秀选择页,本期产品新增
        /// </summary>
        UFO,
        /// <summary>
        /// UFO 内播放影片
        /// </summary>
        UFOPlayFilm,
        /// <summary>
        /// 播放影片状态
        /// </summary>
        PlayFilm,
        /// <summary>
        /// 用户引导页
        /// </summary>
        UserGuide,
    }
}
