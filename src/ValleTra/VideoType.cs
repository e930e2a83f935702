namespace ValleTra
{
    /// <summary>
    /// 本文件存放与视频类型相关的枚举
    /// </summary>
    public enum VideoType
    {
        /// <summary>
        /// Normal is 0 and the other video types count up from it.
        /// </summary>
        Normal = 0, // 普通视频 - 360
        Panorama360, // 360视频
        Panorama180, // 水立方180视频
        WideAngle,  // 150广角
    }
}
