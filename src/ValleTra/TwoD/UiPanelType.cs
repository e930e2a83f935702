namespace ValleTra.TwoD
{
    /// <summary>
    /// Panel类型枚举
    /// </summary>
    public enum UiPanelType
    {
        /// <summary>
        /// None is 0 and is the default panel type.
        /// </summary>
        None,
        /// <summary>
        /// 设置界面
        /// </summary>
        SettingPanel,
        /// <summary>
        /// 聚合界面
        /// </summary>
        PolymerizationPanel,
        /// <summary>
        /// 返回按键
        /// </summary>
        BackBarPanel,
        /// <summary>
        /// 消除不同设备差异的vr界面(放置于界面管理器中)
        /// </summary>
        DeviceAdaptPanel,
        /// <summary>
        /// 消除不同设备差异的vr界面(放置于线性3D弹框中)
        /// </summary>
        CustomDevicePanel,
        /// <summary>
        /// webview专用Panel
        /// </summary>
        WebviewPanel,
        /// <summary>
        /// 加载专用界面
        /// </summary>
        LoadingPanel,
        /// <summary>
        /// 意见反馈
        /// </summary>
        FeedbackPanel,
        /// <summary>
        /// 断网提示
        /// </summary>
        AlertDialog2dPanel,
        /// <summary>
        /// 原生界面
        /// </summary>
        NativePanel
    }

}
