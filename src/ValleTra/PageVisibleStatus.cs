namespace ValleTra
{
    /// Page visible status for <see cref="UpdaterCenter"/>._CurrVisibleID, it indicates which page should be visible or whether the page is visible.
    public enum PageVisibleStatus
    {
        /// <summary>
        /// The states run from 0 to 3 and are set explicitly, so their stored values stay fixed.
        /// </summary>
        None = 0,       // 不知道链式调用的时候想干啥，给None ;
        Invisible = 1,     // 此page也不可见 ;
        ShouldShow = 2,    // 此page即将要被显示(数据准备完成)，所以将所有page都置为不可见 ;
        Visible = 3        // page已经加载完成并显示，因此需要将其他page的visible状态置为Invisible ;
    }
}
