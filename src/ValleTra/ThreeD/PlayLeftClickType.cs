namespace ValleTra.ThreeD
{
    /// <summary>
    /// Explicit numbers fix each value regardless of order, unlike PlayLeftType, which lists the
    /// same names in a different order.
    /// </summary>
    public enum PlayLeftClickType
    {
        //猜你喜欢
        GuessLike = 0,
        //专题
        Subject = 1,
        //相关
        Related = 2,
        //外部
        Outer = 3,
        //其他
        Other = 4,
    }
}
