namespace ValleTra.ThreeD
{
    /// <summary>
    /// Every member has an explicit number, so values stay fixed even if the members are reordered.
    /// </summary>
    public enum WidgetType
    {
        /// <summary>
        /// Zero marks no widget and is the default value.
        /// </summary>
        None = 0,
        /// <summary>
        /// 主导航
        /// </summary>
        TopMainNav = 1,
        /// <summary>
        /// 底部导航
        /// </summary>
        BottomNavBar = 2,
        /// <summary>
        /// 异常状态tip
        /// </summary>
        AbNormalTip = 3,
        /// <summary>
        /// 代理推荐
        /// </summary>
        AgentRecommend = 4,
        /// <summary>
        /// 首页推荐
        /// </summary>
        PrimaryRecommend = 5,
        /// <summary>
        /// 详情页推荐-左侧
        /// </summary>
        LeftRecommend = 6,
        /// <summary>
        /// 详情页推荐-右侧
        /// </summary>
        RightRecommend = 7,
        /// <summary>
        /// 首页下载引导
        /// </summary>
        DownloadGuideIndex = 8,
        /// <summary>
        /// 播放器下载引导
        /// </summary>
        DownloadGuidePlay = 9,
        /// <summary>
        /// 合集选集
        /// </summary>
        Anthologies = 10,
        /// <summary>
        /// 下载单个视频选集页
        /// </summary>
        DownloadIndex = 11,
        /// <summary>
        /// 下载浮层
        /// </summary>
        DownloadPlay = 12,
        /// <summary>
        /// 竖版影片列表
        /// </summary>
        PortraitList = 13,
        /// <summary>
        /// 横版影片列表
        /// </summary>
        LandscapeList = 14,
        /// <summary>
        /// 方版影片列表
        /// </summary>
        SquareList = 15,
        /// <summary>
        /// 列表Tab
        /// </summary>
        ListTab = 16,
        /// <summary>
        /// 历史图标
        /// </summary>
        PrimaryHistory = 17,
        /// <summary>
        /// 奇秀入口
        /// </summary>
        UFOEntry = 18,
        /// <summary>
        /// 历史列表
        /// </summary>
        HistoryList = 19,
        /// <summary>
        /// 微推荐
        /// <para>播放页背景推荐卡片</para>
        /// </summary>
        AlienRecommend = 20,
        /// <summary>
        /// 直播特效
        /// </summary>
        LiveEffect = 21,
        /// <summary>
        /// 调试入口widget
        /// </summary>
        DebugWidget = 22,
        /// <summary>
        /// 本地视频Tab
        /// </summary>
        LocalVideoTab = 23,
        /// <summary>
        /// 本地下载缓存
        /// </summary>
        LocalDownLoad = 24,
        /// <summary>
        /// 本地视频列表
        /// </summary>
        LocalVideoList = 25,
        /// <summary>
        /// 详情页
        /// </summary>
        DetailPage = 26,
        /// <summary>
        /// 播放页右侧部位分离标签页
        /// </summary>
        PlayRightLabel = 27,
        /// <summary>
        /// 详情页空态页
        /// </summary>
        DetailPageBlank = 28,
        /// <summary>
        /// 播放页左侧部位分离标签页
        /// </summary>
        PlayLeftLabel = 29,
        /// <summary>
        /// 语音弹幕
        /// </summary>
        VoiceBarrage = 30,
        /// <summary>
        /// 弹幕背景框
        /// </summary>
        BarrageDisplay = 31,
        /// <summary>
        /// OL弹幕
        /// </summary>
        Barrage = 32,
        /// <summary>
        /// 播放器显示Widget
        /// </summary>
        UFOVideoEntry = 33,
        /// <summary>
        /// 语音输入
        /// </summary>
        Voice = 34,
        /// <summary>
        /// 播放器
        /// </summary>
        VideoPlay = 35,
        /// <summary>
        /// 全屏播放引导
        /// </summary>
        VideoPlayGuide = 36,
        /// <summary>
        /// 健康保护提示
        /// </summary>
        HealthTip = 37,
        /// <summary>
        /// 奇秀-控制台
        /// </summary>
        LanlarioControlConsole = 38,
        /// <summary>
        /// 奇秀-直播控制条
        /// </summary>
        LanlarioLiveCtrl = 39,
        /// <summary>
        /// 奇秀礼物背景
        /// </summary>
        LanlarioGiftBg = 40,
        /// <summary>
        /// 奇秀-中间按钮
        /// </summary>
        LanlarioMiddleButton = 41,
        /// <summary>
        /// 奇秀-直播信息
        /// </summary>
        LanlarioDetail = 42,
        /// <summary>
        /// 奇秀-直播间中央交互区
        /// </summary>
        LanlarioInteractiveScreen = 43,
        /// <summary>
        /// 奇秀-操作指引
        /// </summary>
        LanlarioVoiceYKGuide = 44,
        /// <summary>
        /// 奇秀-新手引导 节目单无主播情况下显示
        /// </summary>
        LanlarioGuide = 45,
        /// <summary>
        /// 表情弹幕
        /// </summary>
        FaceBarrage = 46,
        /// <summary>
        /// 奇秀礼物消息
        /// </summary>
        LanlarioGiftMessage = 47,
        /// <summary>
        /// 奇秀入场弹幕窗口
        /// </summary>
        LanlarioComeScreen = 48,
        /// <summary>
        /// 礼物墙
        /// </summary>
        GiftGiving = 49,
    }
}
