namespace ValleTra.ThreeD
{
    /// <summary>
    /// Keys are implicit ordinals, so new keys must be appended at the end to keep existing values
    /// stable.
    /// </summary>
    public enum WidgetMessageKey
    {
        /// <summary>
        /// 默认Key
        /// </summary>
        Default,
        /// <summary>
        /// 列表Tab点击
        /// </summary>
        ListTabClick,
        /// <summary>
        /// 下载选集页定位
        /// </summary>
        DownloadIndex,
        /// <summary>
        /// 详情页空白-切loading
        /// </summary>
        DetailBlankToLoading,
        /// <summary>
        /// 详情页空白-切网络错误
        /// </summary>
        DetailBlankToNetworkError,
        /// <summary>
        /// 列表Widget加载错误
        /// </summary>
        ListWidgetNetError,
        /// <summary>
        /// 显示奇秀入口
        /// </summary>
        ShowUFOEntry,
        /// <summary>
        /// Widget网络异常，用于主导航
        /// </summary>
        WidgetNetError,
        /// <summary>
        /// 重试加载
        /// </summary>
        RetryLoad,
        /// <summary>
        /// 是否被控制台选中
        /// </summary>
        Focused,
        /// <summary>
        /// 下载浮层(尝鲜版160001支持)
        /// <para>Send on DownloadWidget</para>
        /// <para>Listen on VideoPlayWidget</para>
        /// </summary>
        DownloadPanelOption,
        /// <summary>
        /// 下载浮层(尝鲜版160001支持)
        /// <para>Send on VideoPlayWidget</para>
        /// <para>Listen on DownloadWidget</para>
        /// </summary>
        LoginOptionOnDownloadPanel,
        /// <summary>
        /// 下载浮层(尝鲜版160001支持)
        /// <para>Send on DownloadWidget and VideoPlayWidget</para>
        /// <para>Listen on TopWidget</para>
        /// </summary>
        CloseDownloadPanel,
        /// <summary>
        /// 奇秀播放全屏标签直接关闭
        /// </summary>
        CloseRightLabel,
        /// <summary>
        /// 全屏播放按钮弹出右侧标签
        /// </summary>
        ShowRightLabel,
        /// <summary>
        /// 当前播放选集id
        /// </summary>
        CurrentEpisodeId,
        /// <summary>
        /// Widget第一次显示
        /// </summary>
        FirstOnShow,
        /// <summary>
        /// 播放器控制条状态变化
        /// </summary>
        OnVideoPanelVisible,
        /// <summary>
        /// 播放器静音操作
        /// </summary>
        MuteVideo,
        /// <summary>
        /// 播放器暂停操作
        /// </summary>
        PauseVideo,
        /// <summary>
        /// 播放器信息
        /// </summary>
        VideoInfo,
        /// <summary>
        /// 全景3D标识发生变化
        /// </summary>
        OnPanorama3DChanged,
        /// <summary>
        /// 奇秀登录控制条状态变化
        /// </summary>
        OnUFOLoginPanelVisible,
        /// <summary>
        /// 内置播放器状态变化
        /// </summary>
        OnUFOVideoPanelVisible,
        /// <summary>
        /// 用户名信息
        /// </summary>
        Uid,
        /// <summary>
        /// 语音输入开始
        /// </summary>
        onVoiceInputStart,
        /// <summary>
        /// 语音输入结束
        /// </summary>
        onVoiceInputEnd,
        /// <summary>
        /// 当前播放的清晰度
        /// </summary>
        CurrentDefinition,
        /// <summary>
        /// 隐藏部位分离选集
        /// </summary>
        EpisodeRangeHide,
        /// <summary>
        /// 右侧部位分离标签页淡出
        /// </summary>
        RightLablePanelAlpha,
        /// <summary>
        /// 部位分离触发下载
        /// </summary>
        EpisodeDownloadTriged,
        /// <summary>
        /// 直播特效资源状态返回
        /// </summary>
        LiveEffectResUpdateState,
        /// <summary>
        /// 奇秀中间页面进入FORM页面控制消息
        /// </summary>
        LanlarioLiveControlMessage,
        /// <summary>
        /// 奇秀中间页面进入FORM页面特效控制消息
        /// </summary>
        LanlarioMiddleButtonMessage,
        /// <summary>
        /// 奇秀中间页面进入FORM页面引导控制消息
        /// </summary>
        LanlarioLiveGuideMessage,
        /// <summary>
        /// action.gift 考试完成，获得奇秀礼包信息
        /// </summary>
        GotLanlarioGiftBag,
        /// <summary>
        /// 涨取悦值特效消息
        /// </summary>
        LanlarioStarIncrease,
        /// <summary>
        /// 赠送取悦值消息
        /// </summary>
        LanlarioGiveStar,
        /// <summary>
        /// 奇秀影院展示状态变化
        /// </summary>
        LanlarioSecondModeDisplay,
        /// <summary>
        /// {MESSAGE} 奇秀已关注非主播
        /// </summary>
        LanlarioConcernAnchor,

        /// <summary>
        /// The LanlarioConsole keys from here through LanlarioLivePlatform have no summary; their payload
        /// contract is set by the senders and listeners.
        /// </summary>
        LanlarioConsoleSetVisible,

        LanlarioConsoleUpdateMode,

        LanlarioConsoleOnBtnClicked,

        LanlarioConsoleOnBtnFocused,

        LanlarioConsoleOnBgFocused,

        LanlarioLivePlatform,
        /// <summary>
        /// 奇秀新视频瞄准操作
        /// </summary>
        LanlarioOperatePanelVisible,

        LanlarioGift,

        LanlarioGiftSelected,
        /// <summary>
        /// 正在直播观看时长
        /// </summary>
        PlayTimeInLanlario,

        EnterLanlarioVideoPlay,
        //广播页面显示到前台
        BroadcastShowPage,
        //推送微推荐卡片
        AlienRecommendCardInfo,
        /// <summary>
        /// 选择本地视频filter
        /// </summary>
        SelectLocalVideoFilter,
        /// <summary>
        /// 发送弹幕
        /// </summary>
        SendBarrage,
        /// <summary>
        /// 关闭语音弹幕(进播放器、详情页、换片)
        /// </summary>
        CloseVoiceBarrage,

        /// <summary>
        /// Last member; appending after it keeps all earlier ordinals unchanged.
        /// </summary>
        MYONCLICK,
    }
}
