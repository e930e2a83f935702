namespace ValleTra
{
    /// <summary>
    /// Sorted by performance, worst (least performant, FrameFormat_Invalid) to best (most performant, FrameFormat_FBVC).
    /// </summary>
    public enum FrameFormat
    {
        /// <summary>
        /// The values start at 1, not 0, so a zero-initialised field matches no member. They rise
        /// with performance, which allows comparisons such as format &gt;= FrameFormat_NV12.
        /// </summary>
        FrameFormat_Invalid = 1,
        FrameFormat_I420    = 2,
        FrameFormat_NV12    = 3,
        FrameFormat_FBVC    = 4
    }
}
