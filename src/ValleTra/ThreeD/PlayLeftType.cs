namespace ValleTra.ThreeD
{
    /// <summary>
    /// Ordinals differ from PlayLeftClickType (Subject is 0 here, GuessLike is 0 there), so never
    /// cast one enum to the other.
    /// </summary>
    public enum PlayLeftType
    {
        //专题
        Subject,
        //相关
        Related,
        //猜你喜欢
        GuessLike,
        //奇秀
        LanlaRio,
        //本地视频
        Local,
        //无
        None
    }

}
