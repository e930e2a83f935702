namespace ValleTra
{
    public enum PanoType
    {
        /// <summary>
        /// The values start at 1, so a value of 0 matches no pano type.
        /// </summary>
        Normal = 1, // 普通视频, 非全景视频
        AllPanorama, // 完全全景视频(360度视频), 点播
        PartialParanorama, // 部分全景视频(180度视频), 直播
    }
}
