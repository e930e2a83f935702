using System;
namespace ValleTra
{
    /// <summary>
    /// This struct is serializable and holds the album data in managed types. Its fields come from
    /// qv_album_abstract, whose pointers and fixed-width integers are converted to strings and uint
    /// or ulong.
    /// </summary>
    [Serializable]
    public struct UiAlbumAbstract
    {
        /* 通用 */
        public uint   isLanlarioAb;           // 是否为秀场
        /// <summary>
        /// The common fields are filled for every album. isLanlarioAb picks whether the qx fields or
        /// the album fields apply.
        /// </summary>
        public uint   chnId;               // 频道ID
        public ulong  qpId;                // 专辑ID
        public string name;                // 专辑名称
        public string pic;                 // 专辑海报图
        public string tvPic;               // tv海报图
        public string resPic;              // 资源海报图
        public string verticalPic;         // 垂直海报图
        public uint   panoType;            // 全景类型
        public uint   videoType;           // 视频类型
        public uint   renderingType;       // 渲染类型
        public uint   tvCount;             // 分集数
        public string topicMovieHallId;
        public string topicDynamicHallId;

        public string payMark;             // 付费类型
        public uint   is3D;                // 是否3D
        /// <summary>
        /// The 3D type codes are 0 for 2D, 1 for vertical 3D and 2 for horizontal 3D. These differ
        /// from Video3DType, where 1 is horizontal and 2 is vertical.
        /// </summary>
        public int    typeof3D;            // 3D视频类型: 0:2D, 1:竖版3D, 2:横版3D
        public uint   len;                 // 视频时长
        public string score;               // 评分
        public string time;                // 视频上映时间

        public ulong  ugcUploaderId;       // ugc上传者id
        public string icon;                // ugc上传者头像
        public string nickname;            // ugc上传者用户名

        public string resVersion;          // tv分集海报版本号
        public string latestTime;          // 资源最后上线时间

        public int    albumSourceType;     // 数据来源

        /* 仅本地资源有的字段 */
        public int    isDown;              // 是否已下载, 0:订阅需下载，1:订阅已下载，2:非订阅需下载，3:非订阅已下载
        public int    isSubscribe;         // 是否订阅视频, 0:非订阅视频，1:订阅视频
        public ulong  freetime;           // 免费总播放时间
        public ulong  offtime;            // 免费下架时长
        public ulong  trailers;            // 预告片数量

        /// <summary>
        /// The live fields are meaningful only when isLive marks the resource as live.
        /// </summary>
        public uint  isLive;                        // 此资源是否是直播, 
        public ulong liveStartPlayTime;             // 专辑关联的直播开播的时间点
        public ulong liveStopPlayTime;              // 专辑关联的直播结束时间
        public ulong liveMaxPlayBackPeriod;         // 专辑关联的直播回放持续时间
        public ulong liveVodId;                     // 专辑关联的直播点播id
        public ulong liveChnId;                     // 专辑关联的直播频道id
        public string liveFOV;                      // 专辑关联的直播广角字符串
        public string liveModels;                   // 专辑关联的直播模式：暂时有“WATCH_MODE”和“PARTICIPATION_MODE”两种。

        public string movieHallID;                  // movieHall独立ID，与AlbumID无关联性。

        public string models;                      // 相应关联能力, MSG: 消息; RP: remindPopup
        public string promptDesc;                  // 下架预告的文案描述

        public uint episodesNum;                   // 视频集数
        public uint tvsets;                        // 上传视频数
        public uint isInteract;                    // 是否Ugc交互

        public ulong roomId;                       // 关联到当前视频的房间id
        public int roomIsEnable;                   // 房间是否封禁
        public int roomShouldDisplay;              // 房间是否已经下线

        /// <summary>
        /// Both qxLive_platform and qxLivePlatform exist; they copy the two separate native fields
        /// live_platform and livePlatform.
        /// </summary>
        public ulong qxUserId;
        public string qxNickName;
        public uint qxRoomId;
        public uint qxIsLive;
        public uint qxIsFullLive;
        public uint qxTotalNum;
        public string qxFlv;
        public int qxIsVrAnchor;
        public string qxUserIcon;
        public int qxLive_platform;
        public uint qxLivePlatform;
        public string qxLiveImage11;
        public string qxRecImage11;
        public string qxLiveImage34;
        public string qxImageWideBig;
        public string qxImageSquareBig;
        public string qxImageSquareSmall;
        public string qxRecImage34;
        public string qxCategoryName;
    }
}
