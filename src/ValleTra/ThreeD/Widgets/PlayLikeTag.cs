namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Implicit ordinals; the names after Left carry no comments, so their meaning comes only from
    /// use.
    /// </summary>
    public enum PlayLikeTag
    {
        //label
        Label,
        //title
        Title,
        //内容pnl
        ContentRoot,
        //遮罩
        ContentMask,
        //标签pnl
        LabelPanel,
        //加载pnl
        LoadPanel,
        //空白pnl
        BlankPanel,
        //加载动画
        Loading,
        //举报
        ReportText,
        //重试按钮
        ReBtn,
        //重试text
        RetryText,
        //上箭头
        Up,
        //下箭头
        Down,
        //中间箭头
        Arrow,
        //左边齿轮
        Left,
        VIP,
        VIPT,
        _3D,
        _3DT,
        Stage,
        StageT,
        Right,
        RightT,
        CardMask,
        PlayBtn,
        Image,
        PlayFrame,
        PlaySign,
    }
}
