namespace ValleTra.ThreeD
{
    public enum DetailBlankPageSource
    {
        /// <summary>
        /// Zero is the default of an unassigned field, so a fresh struct or class member reads as
        /// SourceNone.
        /// </summary>
        SourceNone = 0,//初始化状态
        SourceDetail   = 1,//播放页
        SourceAnthology ,//选集页
        SourcePlayRightLabel//播放右侧部位分离标签页
    }
}
