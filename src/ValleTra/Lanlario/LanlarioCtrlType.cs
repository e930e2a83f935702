namespace ValleTra.Lanlario
{
    /// <summary>
    /// 秀场控制UI界面可见性
    /// </summary>
    enum LanlarioCtrlType
    {
        /// <summary>
        /// The states come in pairs, such as Freeze and UFreeze. The sender must issue the matching
        /// undo itself.
        /// </summary>
        Show = 0,               // 显示
        Hide = 1,               // 隐藏
        Freeze = 2,             // 冻结
        UFreeze = 3,            // 取消冻结
        Destroy = 4,            // 销毁
        ShowGiftBag = 5,        // 显示礼包弹窗
        Voicing = 6,
        Lighting = 7
    }

}
