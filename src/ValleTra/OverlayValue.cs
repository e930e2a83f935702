//NOTE: 本文件可能会被端上修改，请小心
namespace ValleTra
{
    /// <summary>
    /// The gap from 4001 to 4999 is reserved for page layers. Members that follow Min take 4002,
    /// 4003 and so on, and must stay below Max, which is 4999.
    /// </summary>
    public enum OverlayValue
    {
        None = 0,
        VideoPageDefault = 2999, //视频播放器背景
        VideoPageHigh = 3000, //视频播放器中ALPHATEST顶点，配合透明裁切使用

        Min = 4001,
        MP_TAB_CHANNEL, // 我的页面，栏目海报图
        MP_TAB_CHANNEL_SUB, // 我的页面，栏目海报图子项
        HistoryTabPoster, // 历史tab海报图
        SubMainPagePoster, // 二级主页海报图
        HISTORY_TITLE, // 历史列表标题
        ListPagePoster, // 三级列表海报图
        ListPageCornor, // 三级列表角标

        /// <summary>
        /// LocalVideoPage and the entries after it keep counting on from ListPageCornor. Inserting
        /// a member anywhere above them renumbers all of them.
        /// </summary>
        LocalVideoPage, // 本地视频播放器
        DetailedPageTextStatic, // 二级主页排行榜前三名数字标签
        DetailedPageTextDynamic, // 二级主页海报标签文案
        Max = 4999,

        /// <summary>
        /// 5000 and 5001 sit above Max so that loading and opening effects draw over every page
        /// layer.
        /// </summary>
        LoadingAnimation = 5000, // loading
        Opening = 5001 // 播放器视频打开时，类似过转场的效果
    }
}
