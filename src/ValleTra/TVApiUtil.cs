/*
 * Static helpers for channel, download, panorama, 3D, pay-mark, poster-text and tag logic. A fixed
 * table pairs each numeric channel id with a ChannelType. The lookups over that table
 * (GetChannelType and others) feed the poster-text builders. The qpid suffix checks
 * (CheckIf*Album) choose the branch in IsPanorama and GetPanoramaMarkFlag. GetTags filters a comma
 * list against per-channel tag arrays and falls back to a per-channel default tag. The only shared
 * state is read-only in practice: the static channel table and tag arrays. Some methods query the
 * TV API service from VRServiceManager for episode or vertical-channel data.
 */
using System;
using PlayerLib;

using BigInt = System.Int64;

namespace ValleTra
{
    /// <summary>
    /// 频道管理类.
    /// </summary>
    public class TVApiUtil
    {
        #region private members

        /// <summary>
        /// 频道枚举类型定义.
        /// </summary>
        public enum ChannelType
        {
            /// <summary>
            /// Members after FirstPage take consecutive values, so each value equals the index
            /// paired with it in mChannelTable. Unknown has no table entry and is what
            /// GetChannelType returns for an unmatched index.
            /// </summary>
            FirstPage = 0,
            Movie,
            TvSeries,
            Cartoon,
            Variety,
            Panorama,
            ThreeDimension,
			NetMovie,
			Sport,
			Tech,
			Documentary,
			Auto,
			Music,
			Fashion,
			Finance,
			Travel,
			Comedy,
			Game,
			Origin,
			Lanlario,
			GameRecommend,
            Unknown
        }

        /// <summary>
        /// 频道信息表结构定义.
        /// </summary>
        private struct ChannelTable
        {
            /// <summary>
            /// The numeric channel id that callers pass as chnId. Table entries run from 0 to 20,
            /// one per ChannelType except Unknown, and every lookup below scans them linearly.
            /// </summary>
            public uint index;
            public ChannelType type;

            public ChannelTable(uint chnId, ChannelType chnType)
            {
                this.index = chnId;
                this.type = chnType;
            }
        }

        /// <summary>
        /// 频道信息表.
        /// </summary>
        private static ChannelTable[] mChannelTable = new ChannelTable[]
        {
            new ChannelTable(0, ChannelType.FirstPage),
            new ChannelTable(1, ChannelType.Movie),
            new ChannelTable(2, ChannelType.TvSeries),
            new ChannelTable(3, ChannelType.Cartoon),
            new ChannelTable(4, ChannelType.Variety),
            new ChannelTable(5, ChannelType.Panorama),
            new ChannelTable(6, ChannelType.ThreeDimension),
            new ChannelTable(7, ChannelType.NetMovie),
            new ChannelTable(8, ChannelType.Sport),
            new ChannelTable(9, ChannelType.Tech),
            new ChannelTable(10, ChannelType.Documentary),
            new ChannelTable(11, ChannelType.Auto),
            new ChannelTable(12, ChannelType.Music),
            new ChannelTable(13, ChannelType.Fashion),
            new ChannelTable(14, ChannelType.Finance),
            new ChannelTable(15, ChannelType.Travel),
            new ChannelTable(16, ChannelType.Comedy),
            new ChannelTable(17, ChannelType.Game),
            new ChannelTable(18, ChannelType.Origin),
            new ChannelTable(19, ChannelType.Lanlario),
            new ChannelTable(20, ChannelType.GameRecommend)
        };

        public static int MaxChannelNum = 5; //频道最大数目

        #endregion

        #region public static methods

        /// <summary>
        /// 根据频道类型获取频道索引.
        /// </summary>
        /// <param name="chnType">频道类型.</param>
        /// <returns>频道索引.</returns>
        public static int GetChannelId(ChannelType chnType)
        {
            // Stays -1 when no table entry has the type, which is the case for
            // ChannelType.Unknown.
            int chnId = -1;
            for (int i = 0; i < mChannelTable.Length; i++)
            {
                if (mChannelTable[i].type == chnType)
                {
                    chnId = (int)mChannelTable[i].index;
                    break;
                }
            }
            return chnId;
        }

        /// <summary>
        /// 根据频道索引获取频道类型.
        /// </summary>
        /// <param name="chnIndex">频道索引.</param>
        /// <returns>频道类型.</returns>
        public static ChannelType GetChannelType(uint chnIndex)
        {
            // Any index with no table entry maps to Unknown; for example 21 or 100 both return
            // Unknown.
            ChannelType chnType = ChannelType.Unknown;
            for (int i = 0; i < mChannelTable.Length; i++)
            {
                if (mChannelTable[i].index == chnIndex)
                {
                    chnType = mChannelTable[i].type;
                    break;
                }
            }
            return chnType;
        }

        /// <summary>
        /// 选集索引对齐.
        /// </summary>
        /// <param name="order">剧集排序.</param>
        /// <returns>选集索引.</returns>
        public static int AlignEpisodeOrder(uint order)
        {
            // Converts a 1-based episode order to a 0-based index while keeping 0 at 0: 1 gives 0,
            // 5 gives 4 and 0 gives 0.
            return (order == 0 ? 0 : (int)(order - 1));
        }
        

        /// <summary>
        /// 检查频道索引是否合法.
        /// </summary>
        /// <param name="chnIndex">频道索引.</param>
        /// <returns>合法时返回TRUE, 不合法返回FALSE.</returns>
        public static bool IsChannelIndexValid(uint chnIndex)
        {
            // Only existence matters here, so with the current table exactly the indices 0 through
            // 20 are valid.
            bool result = false;
            for (int i = 0; i < mChannelTable.Length; i++)
            {
                if (mChannelTable[i].index == chnIndex)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 频道索引是否为电影.
        /// </summary>
        /// <param name="chnIndex">频道索引.</param>
        /// <returns>电影返回TRUE, 非电影返回FALSE.</returns>
        public static bool IsMovie(uint chnIndex)
        {
            bool result = false;
            for (int i = 0; i < mChannelTable.Length; i++)
            {
                if (mChannelTable[i].index == chnIndex)
                {
                    // The scan stops at the matching index; for example, index 1 gives true and
                    // index 2 gives false. An index missing from the table also gives false.
                    result = (mChannelTable[i].type == ChannelType.Movie ? true : false);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 频道索引是否为电视剧.
        /// </summary>
        /// <param name="chnIndex">频道索引.</param>
        /// <returns>电视剧返回TRUE, 非电视剧返回FALSE.</returns>
        public static bool IsTvSeries(uint chnIndex)
        {
            bool result = false;
            for (int i = 0; i < mChannelTable.Length; i++)
            {
                if (mChannelTable[i].index == chnIndex)
                {
                    // Same scan as IsMovie, true only for the entry typed TvSeries (index 2).
                    result = (mChannelTable[i].type == ChannelType.TvSeries ? true : false);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 检查剧集是否可以下载.
        /// </summary>
        /// <param name="downItems">剧集列表信息Mask字符串.</param>
        /// <param name="order">剧集索引.</param>
        /// <returns>剧集可以下载返回TRUE, 不能下载返回FALSE.</returns>
        public static bool CanDownload(string downItems, int order)
        {
            // An empty mask string means there is no restriction, so every episode counts as
            // downloadable. The VIP variant below treats the same input the opposite way.
            if (downItems.Equals(string.Empty))
            {
                return true;
            }
            bool result = false;
            // Each comma-separated item is a decimal 64-bit mask covering 64 consecutive episode
            // orders. The first item covers orders 0–63, the next covers 64–127, and so on.
            string[] items = downItems.Split(',');
            // For order 70: arrayIndex = 70 / 64 = 1 and bitIndex = 70 % 64 = 6, so bit 6 of the
            // second number is tested.
            int arrayIndex = order / 64;
            int bitIndex = order % 64;
            // Orders beyond the last listed mask are reported as not downloadable.
            if (arrayIndex <= items.Length-1)
            {
                // UInt64.Parse throws on an item that is not a valid unsigned 64-bit number.
                // Otherwise the result is true when the selected bit is set. For example, item
                // "64" has only bit 6 set.
                result = (0L == ((BigInt)UInt64.Parse(items[arrayIndex]) & ((BigInt)1 << bitIndex)) ? false : true);
            }
            return result;
        }
        /// <summary>
        /// 检查剧集是否可以下载.专门供VIP下载检查接口调用
        /// </summary>
        public static bool CanDownloadVIPDownloadCheck(string downItems, int order)
        {
            // The VIP check treats an empty mask as nothing downloadable. Apart from that, the bit
            // lookup matches CanDownload exactly.
            if (downItems.Equals(string.Empty))
            {
                return false;
            }
            bool result = false;
            string[] items = downItems.Split(',');
            int arrayIndex = order / 64;
            int bitIndex = order % 64;
            if (arrayIndex <= items.Length - 1)
            {
                result = (0L == ((BigInt)UInt64.Parse(items[arrayIndex]) & ((BigInt)1 << bitIndex)) ? false : true);
            }
            return result;
        }

        /// <summary>
        /// 判断是否是全景视频.
        /// </summary>
        /// <param name="videoType">视频类型.</param>
        /// <returns>全景视频返回TRUE, 非全景视频返回FALSE.</returns>
        public static bool IsPanorama(VideoType videoType)
        {
            // Compares the enum's numeric value with zero, so any member whose value is above zero
            // counts as panorama.
            return (videoType > 0 ? true : false);
        }

        /// <summary>
        /// 判断是否是全景视频.
        /// </summary>
        /// <param name="videoType">视频类型.</param>
        /// <param name="panoType">专辑下全景类型，0：没有全景，1：全部全景，2：部分全景</param>
        /// <returns></returns>
        public static bool IsPanorama(string qpid, uint videoType, uint panoType)
        {
            // The checks go by qpid suffix ("01", "02", otherwise). No string ends with two
            // different suffixes, so at most one of the first two branches can apply.
            if (CheckIfZhuanjiAlbum(qpid))
            {
                // For an album matched by CheckIfZhuanjiAlbum, only AllPanorama gives true.
                // Partial or no panorama gives false here, unlike GetPanoramaMarkFlag.
                PanoType type = (PanoType)(int)panoType;
                if (type == PanoType.AllPanorama)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (CheckIfTopicAlbum(qpid))
            {
                // An album matched by CheckIfTopicAlbum is never panorama, whatever its video
                // type.
                return false;
            }
            else
            {
                VideoType type = (VideoType)((int)videoType);
                // Every other qpid, including null or empty, is decided by the video type alone:
                // anything other than Normal is panorama.
                if (type != VideoType.Normal)
                {
                    return true;
                }
                else if (type == VideoType.Normal)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取全景视频类型.
        /// </summary>
        /// <param name="videoType">视频类型.</param>
        /// <returns>VideoType</returns>
        public static VideoType GetPanoramaType(int videoType)
        {
            // A plain cast with no range check, so values outside the defined members pass through
            // unchanged.
            return (VideoType)videoType;
        }

        /// <summary>
        /// 获取3D视频类型.
        /// </summary>
        /// <param name="albumInfo">专辑(剧集合)信息.</param>
        /// <returns>0:非3D视频 1:3D视频 2:3D竖版视频</returns>
        public static Video3DType GetVideo3DType(qv_album_info albumInfo)
        {
            // Forwards the album's 3D flag and 3D type to the (bool, int) overload.
            return GetVideo3DType(albumInfo.is3D, albumInfo.typeOf3D);
        }

        /// <summary>
        /// 获取3D视频类型.
        /// </summary>
        /// <param name="episodeInfo">剧集信息.</param>
        /// <returns>0:非3D视频 1:3D视频 2:3D竖版视频</returns>
        public static Video3DType GetVideo3DType(qv_episode_info episodeInfo)
        {
            // Any non-zero is3D counts as 3D. A typeOf3D of 4 selects Verticle and every other
            // value selects Horizontal.
            if (episodeInfo.is3D != 0)
            {
                if (episodeInfo.typeOf3D == 4)
                {
                    return Video3DType.Verticle;
                }
                else
                {
                    return Video3DType.Horizontal;
                }
            }
            return Video3DType.None;
        }

        /// <summary>
        /// 获取3D视频类型.
        /// </summary>
        /// <param name="albumAbstract">专辑简介信息结构体.</param>
        /// <returns>0:非3D视频 1:3D视频 2:3D竖版视频</returns>
        public static Video3DType GetVideo3DType(UiAlbumAbstract albumAbstract)
        {
            // Same rule as the episode overload, read from the abstract's is3D and typeof3D
            // fields.
            if (albumAbstract.is3D != 0)
            {
                if (albumAbstract.typeof3D == 4)
                {
                    return Video3DType.Verticle;
                }
                else
                {
                    return Video3DType.Horizontal;
                }
            }
            return Video3DType.None;
        }

        /// <summary>
        /// 获取3D视频类型.
        /// </summary>
        /// <param name="is3D">是否是3D视频.</param>
        /// <param name="typeOf3D">3D视频类型.</param>
        /// <returns>0:非3D视频 1:3D视频 2:3D竖版视频</returns>
        public static Video3DType GetVideo3DType(bool is3D, int typeOf3D)
        {
            // Traced: (true, 4) gives 2, (true, 0) gives 1, and (false, anything) gives 0. The
            // numbers are then cast to Video3DType.
            return (Video3DType)(is3D ? (typeOf3D == 4 ? 2 : 1) : 0);
        }

        /// <summary>
        /// 获取直播类型.
        /// </summary>
        /// <param name="liveMode">直播类型.</param>
        /// <returns>LiveMode</returns>
        public static LiveMode GetLiveMode(int liveMode)
        {
            // A plain cast; values outside the defined LiveMode members are passed through
            // unchanged.
            return (LiveMode)liveMode;
        }

        /// <summary>
        /// check if the album is a "topic album" by qipuId.
        /// </summary>
        public static bool CheckIfTopicAlbum(string qpid)
        {
            // Album kind is read from the last two characters of the qpid. Null or empty gives
            // false, and so does a one-character id. For example, an id ending in "02" is a topic
            // album.
            return qpid != null && qpid.Length > 0 && qpid.EndsWith("02");
        }

        /// <summary>
        /// check if the album is a "Jiemu album" by qipuId.
        /// </summary>
        public static bool CheckIfJiemuAlbum(string qpid)
        {
            // Same suffix test, for ids ending in "00".
            return qpid != null && qpid.Length > 0 && qpid.EndsWith("00");
        }

        /// <summary>
        /// check if the album is a "Zhuanji album" by qipuId.
        /// </summary>
        public static bool CheckIfZhuanjiAlbum(string qpid)
        {
            // Same suffix test, for ids ending in "01". IsPanorama and GetPanoramaMarkFlag use
            // this check first to switch to panorama-type rules.
            return qpid != null && qpid.Length > 0 && qpid.EndsWith("01");
        }
        /// <summary>
        /// check if the album is a Live album
        /// </summary>
        public static bool CheckIfLiveAlbum(string qpid)
        {
            // Same suffix test, for ids ending in "23".
            return qpid != null && qpid.Length > 0 && qpid.EndsWith("23");
        }
        /// <summary> 
        /// 获取付费标记
        /// </summary>
        /// <param name="payMark">Pay mark.</param>
        /// <returns></returns>
        public static PosterMarkFlag GetPayMarkFlag(string payMark)
        {
            string _payMark = payMark;
            PosterMarkFlag _markFlag = PosterMarkFlag.None;

            // A null or empty mark returns None without logging.
            if (_payMark != null && _payMark != string.Empty)
            {
                // string.Equals is ordinal and case-sensitive, so "vip_mark" is not recognised.
                if (_payMark.Equals("VIP_MARK"))
                {
                    _markFlag = PosterMarkFlag.Vip;          // VIP会员免费
                }
                else if (_payMark.Equals("PAY_ON_DEMAND_MARK"))
                {
                    _markFlag = PosterMarkFlag.Charge;       // 付费点播，不可以与VIP免费共存
                }
                else if (_payMark.Equals("COUPONS_ON_DEMAND_MARK"))
                {
                    _markFlag = PosterMarkFlag.Coupon;       // 优惠券点播，可以与VIP免费共存
                }
                else if (_payMark.Equals("NONE_MARK"))
                {
                    _markFlag = PosterMarkFlag.None;         // 免费视频
                }
                else
                {
                    // Any unrecognised non-empty mark is logged and still yields None.
                    DordatorLog.LogError("TVApiUtil.GetPayMarkFlag: error!");
                }
            }

            return _markFlag;
        }

        /// <summary>
        /// 获取全景媒体类型
        /// </summary>
        public static PosterMarkFlag GetPanoramaMarkFlag(string qpid, bool is3D, uint videoType, uint panoType)
        {
            // Stays None for a normal, non-3D video and for a Zhuanji album with no panorama and
            // no 3D.
            PosterMarkFlag markFlag = PosterMarkFlag.None;

            if (CheckIfZhuanjiAlbum(qpid))
            {
                PanoType type = (PanoType)(int)panoType;
                // Unlike IsPanorama, partial panorama also gets a panorama badge here. 3D combines
                // with it into ThreeDPanorama.
                if (type == PanoType.AllPanorama || type == PanoType.PartialParanorama)
                {
                    markFlag = is3D ? PosterMarkFlag.ThreeDPanorama : PosterMarkFlag.Panorama;
                }
                else if (type != PanoType.AllPanorama && is3D)
                {
                    markFlag = PosterMarkFlag.ThreeD;
                }
            }
            else if (TVApiUtil.CheckIfTopicAlbum(qpid))
            {
                // A topic album never gets a panorama badge; 3D alone gives ThreeD.
                if (is3D)
                {
                    markFlag = PosterMarkFlag.ThreeD;
                }
            }
            else
            {
                // For other qpids, any non-Normal video type gets a panorama badge (combined with
                // 3D when is3D is set). A Normal type gets ThreeD only when is3D is set.
                VideoType type = (VideoType)((int)videoType);
                if (type != VideoType.Normal)
                {
                    markFlag = is3D ? PosterMarkFlag.ThreeDPanorama : PosterMarkFlag.Panorama;
                }
                else if (type == VideoType.Normal && is3D)
                {
                    markFlag = PosterMarkFlag.ThreeD;
                }
            }
            return markFlag;
        }

        /// <summary>
        /// 根据专辑信息获取海报描述 (例：2014.7.25上映 | 爱情/动作 / 7.2分).
        /// </summary>
        /// <param name="albumInfoAbstract">专辑信息简介结构体.</param>
        /// <returns>海报描述</returns>
        public static string GetPosterGeneralDesc(UiAlbumAbstract albumInfoAbstract)
        {
            // Starts from GetPosterBasicInfo, which can return null. Appending to null in C#
            // treats it as empty, giving " / 7.2分".
            string posterDesc = GetPosterBasicInfo(albumInfoAbstract);

            // Only Movie and ThreeDimension channels get the score suffix.
            if (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Movie || GetChannelType(albumInfoAbstract.chnId) == ChannelType.ThreeDimension)
            {
                string strScore = albumInfoAbstract.score;
                if (strScore != null && strScore.Length > 0)
                {
                    // The score is cut to its first three characters when it has at least three,
                    // otherwise to its first character. For example, "7.25" becomes "7.2分" and "8"
                    // becomes "8分".
                    strScore = (strScore.Length >= 3 ? strScore.Substring(0, 3) : strScore.Substring(0, 1)) + "分";
                    posterDesc += " / " + strScore;
                }
            }
            return posterDesc;
        }

        /// <summary>
        /// 专辑播放时，判断是否是全景.
        /// 用于手柄转自由飞行方式切换
        /// </summary>
        /// <param name="videoParam">视频参数.</param>
        /// <returns>>如果是全景返回true， 反之false</returns>
        public static bool IsPanorama(VideoParam videoParam)
        {
            // Stays false for any play category or Dordator play type not handled below.
            bool isPano = false;
            if (videoParam.playCategory == PlayCategory.Dordator)
            {
                if (videoParam.dordatorPlayType == DordatorPlayType.Vod)
                {//此时必须用albuminfo类型，播放器在更新albumInfo时，会重新赋值panorama类型                  
                    // A non-series album is judged by the album-level video type.
                    bool isSeries = videoParam.albumInfo.isSeries;
                    if (!isSeries)
                    {
                        isPano = IsPanorama((VideoType)videoParam.albumInfo.videoType);
                    }
                    else
                    {//连续剧时 只有更新的集才是全景专辑
                        // 加此处是防止请求无时间set对  导致拿到的episodeInfo是empty,tvCount为0 导致crash
                        uint _tvCount = videoParam.albumInfo.tvCount > 0 ? videoParam.albumInfo.tvCount : 1;
                        // 防止游戏会士播放时 episodeId=-1导致crash
                        uint _episodeId = videoParam.episodeId >= 0 ? (uint)videoParam.episodeId : 0;
                        // The clamps above turn tvCount 0 and episodeId -1 into 1 and 0, so 0 < 1
                        // and the episode is queried. An episodeId at or past tvCount skips the
                        // query and leaves false.
                        if (isSeries && _episodeId < _tvCount)
                        {
                            qv_episode_info episodeInfo = new qv_episode_info();
                            // The service calls return 0 on success. Any other result leaves
                            // isPano false.
                            int re = 1;
                            // The episode source follows the play type: History uses the record
                            // list and Related uses the guess-like list. Every other play type
                            // queries by channel id and source code.
                            if (videoParam.playType == PlayType.History)
                            {
                                re = VRServiceManager.GetTVApiService().GetRecordEpisodeInfo(videoParam.albumInfo.qpId, _episodeId, ref episodeInfo);
                            }
                            else if (videoParam.playType == PlayType.Related)
                            {
                                re = VRServiceManager.GetTVApiService().GetGuessLikeEpisodeInfo(videoParam.albumInfo.qpId, _episodeId, ref episodeInfo);
                            }
                            else
                            {
                                re = VRServiceManager.GetTVApiService().GetEpisodeInfo(videoParam.channelId, videoParam.albumInfo.qpId, videoParam.albumInfo.sourceCode, _episodeId, ref episodeInfo);
                            }

                            // Only a successful query lets the episode's own video type decide,
                            // since only updated episodes of a series can be panorama.
                            if (re == 0)
                            {
                                isPano = IsPanorama((VideoType)episodeInfo.videoType);
                            }
                        }
                    }
                }
                else if (videoParam.dordatorPlayType == DordatorPlayType.Offline)
                { // 离线视频               
                    // Offline playback has no album query, so the panorama type stored in the
                    // parameters decides.
                    isPano = videoParam.panoramaType == VideoType.Normal ? false : true;
                }
                else if (videoParam.dordatorPlayType == DordatorPlayType.Live)
                { // 直播                    
                    // Live playback is judged from the album abstract's video type.
                    isPano = IsPanorama((VideoType)(int)videoParam.albumAbstract.videoType);
                }
                else if (videoParam.dordatorPlayType == DordatorPlayType.LiveChat)
                { // 直播
                    // LiveChat is never treated as panorama.
                    isPano = false;
                }
            }
            else if (videoParam.playCategory == PlayCategory.Litchi)
            {
                // Litchi playback uses the stored panorama type, as offline Dordator playback
                // does.
                isPano = videoParam.panoramaType == VideoType.Normal ? false : true;
            }

            return isPano;
        }

        /// <summary>
        /// 根据专辑信息获取海报基本信息 (例：32集 / 2014.7.25上映 / 7.2分).
        /// </summary>
        /// <param name="albumInfoAbstract">简介信息结构体.</param>
        /// <returns>海报基本信息</returns>
        public static string GetPosterBasicInfo(UiAlbumAbstract albumInfoAbstract)
        {
            // Remains null when no branch sets it, such as a single-issue Variety album whose time
            // is not eight characters long.
            string posterDesc = null;

            // Branch order matters. A Lanlario album always shows the viewer count, whatever its
            // channel.
            if (albumInfoAbstract.isLanlarioAb > 0)
            {
                // For example, qxTotalNum 1200 gives "1200人正在看".
                posterDesc = albumInfoAbstract.qxTotalNum.ToString() + "人正在看";
            }
            else if ((GetChannelType(albumInfoAbstract.chnId) == ChannelType.Panorama && albumInfoAbstract.tvCount <= 1) ||
                (albumInfoAbstract.tvCount <= 1 && IsPanorama((VideoType)albumInfoAbstract.videoType)))
            {
                // 由于大数据接口的全景视频接口还在开发阶段，暂时无法区分出全景视频，因此暂时使用videoType来判断
                posterDesc = StringUtil.GetVideoLengthString(albumInfoAbstract.len);
            }
            else if (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Cartoon ||
                GetChannelType(albumInfoAbstract.chnId) == ChannelType.TvSeries ||
                (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Panorama && albumInfoAbstract.tvCount > 1) )
            {
                // A tvCount of 0 is shown as 1. The full/updating choice below compares the raw
                // tvCount, so 32 of 32 gives "共32集" and 10 of 32 gives "更新到10集".
                uint tvCount = (uint)(albumInfoAbstract.tvCount == 0 ? 1 : albumInfoAbstract.tvCount);
                if(tvCount > 0)
                {
                    if (albumInfoAbstract.tvCount == albumInfoAbstract.episodesNum)
                    {
                        posterDesc = string.Format("共{0}集", tvCount);
                    }
                    else
                    {
                        posterDesc = string.Format("更新到{0}集", tvCount);
                    }
                }
            }
            else if (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Movie ||
                GetChannelType(albumInfoAbstract.chnId) == ChannelType.ThreeDimension)
            {
                // Movie and 3D albums show their duration, formatted by
                // StringUtil.GetVideoLengthString.
                posterDesc = StringUtil.GetVideoLengthString(albumInfoAbstract.len);
            }
            else if (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Variety && albumInfoAbstract.tvCount > 1)
            {
                // A multi-issue Variety album shows its issue count, for example "12期".
                posterDesc = albumInfoAbstract.tvCount.ToString() + "期";
            }
            else if (GetChannelType(albumInfoAbstract.chnId) == ChannelType.Variety && albumInfoAbstract.tvCount <= 1)
            {
                string strTime = albumInfoAbstract.time;
                // Expects an eight-character yyyyMMdd string: "20140725" gives "07-25期". Any other
                // length leaves the result null.
                if (strTime != null && strTime.Length == "yyyyMMdd".Length)
                {
                    posterDesc = strTime.Substring(4, 2) + "-" + strTime.Substring(6, 2) + "期";
                }
            }
            else
            {
                // Fallback for every remaining channel, including FirstPage, Sport and Unknown. It
                // uses the same episode-count wording as the series branch.
                uint tvCount = (uint)(albumInfoAbstract.tvCount == 0 ? 1 : albumInfoAbstract.tvCount);
                if(tvCount > 0)
                {
                    if (albumInfoAbstract.tvCount == albumInfoAbstract.episodesNum)
                    {
                        posterDesc = string.Format("共{0}集", tvCount);
                    }
                    else
                    {
                        posterDesc = string.Format("更新到{0}集", tvCount);
                    }
                }
            }
            return posterDesc;
        }

        /// <summary>
        /// 根据channelId获取垂直频道相关数据
        /// </summary>
        /// <param name="chnId">频道Id.</param>
        /// <param name="chnInfo">频道信息.</param>
        /// <returns>频道存在返回TRUE, 频道不存在返回FALSE.</returns>
        public static bool GetVerticalChannelInfo(int chnId, ref TVApiService.ChannelInfo chnInfo)
        {
            // Scans the service's vertical channel list in order on every call, and the first
            // entry with a matching ChnId wins.
            for (int i = 0; i < VRServiceManager.GetTVApiService().ChnInfoVertical.Count; i++)
            {
                if (chnId == VRServiceManager.GetTVApiService().ChnInfoVertical[i].ChnId)
                {
                    // Copies the found entry into the caller's ref variable.
                    chnInfo = VRServiceManager.GetTVApiService().ChnInfoVertical[i];
                    return true;
                }
            }

            // On a miss, chnInfo keeps whatever value the caller passed in.
            return false;
        }

        /// <summary>
        /// Gets the platform string.
        /// </summary>
        /// <returns>The platform string.</returns>
        public static string GetPlatformString()
        {
            // Platforms are tested in this order and the first match wins. Any platform matching
            // none of the checks gets the last string.
            if (PlatformManager.CheckIfCardboardiOS())
            {
                return "4_42_421";
            }
            else if (PlatformManager.CheckIfYK())
            {
                return "4_42_423";
            }
            else if (PlatformManager.CheckIfPSVR())
            {
                return "4_42_424";
            }
            else
            {
                return "4_42_422";
            }
        }
		
        /// <summary>
        /// Logs the name and value of every public property and public field of the object through
        /// the error log, using reflection.
        /// </summary>
        public static void PrintProperties(object myObj)
        {
            System.Reflection.PropertyInfo[] properties = myObj.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo prop in properties)
            {
                DordatorLog.LogError("=================prop " + prop.Name + ": " + prop.GetValue(myObj, null));
            }
            System.Reflection.FieldInfo[] fields = myObj.GetType().GetFields();
            foreach (System.Reflection.FieldInfo field in fields)
            {
                DordatorLog.LogError("=================field " + field.Name + ": " + field.GetValue(myObj));
            }
        }		
        /// <summary>
        /// Builds a display string of at most maxCount recognised tags for a channel, separated by
        /// " | " by default. If the input is empty or no tag matches, it returns the channel's
        /// default tag instead.
        /// </summary>
        public static string GetTags(TVApiUtil.ChannelType chnType, string tagPtr, int maxCount = 4, string separator = "|")
        {
            if (tagPtr.Length != 0)
            {
                // 先按照‘,’分解，获得标签列表
                string[] inputTags = StringUtil.GetString(tagPtr).Split(',');
                // GetTagArray returns null for channels without a tag list, which skips the loop
                // and leads to the default tag.
                string[] availTags = GetTagArray(chnType);
                string outputTags = string.Empty;
                int count = 0;

                // 检查输入标签列表
                for (int i = 0; availTags != null && i < availTags.Length; i++)
                {
                    // The inner loop breaks after the first match, so a tag repeated in the input
                    // is emitted only once.
                    for (int j = 0; j < inputTags.Length; j++)
                    {
                        // Output follows the channel list's order, not the input's. For example,
                        // Movie with input "动作,爱情,喜剧" and maxCount 2 gives "喜剧 | 爱情".
                        if (availTags[i].Equals(inputTags[j]))
                        {
                            if (count == 0)
                            {
                                outputTags += availTags[i];
                            }
                            else
                            {
                                // The separator is padded with one space on each side.
                                outputTags += " " + separator + " " + availTags[i];
                            }
                            count++;
                            // The check runs only after a tag is added. A maxCount of 0 or less
                            // therefore still returns the first matched tag.
                            if (count >= maxCount)
                            {
                                return outputTags;
                            }
                            break;
                        }
                    }
                }

                // No input tag matched the channel's list, so the default tag is used.
                if (outputTags.Length == 0)
                {
                    return GetDefaultTag(chnType);
                }

                // 拼接有效输出标签字符串
                return outputTags;
            }
            else
            {
                return GetDefaultTag(chnType);
            }
        }

        #endregion

        /// <summary>
        /// 根据频道类型返回有效标签组.
        /// </summary>
        /// <param name="chnType">频道类型.</param>
        /// <returns>标签组列表.</returns>
        private static string[] GetTagArray(ChannelType chnType)
        {
            // Only these six channels have tag lists; every other channel yields null.
            switch (chnType)
            {
                case ChannelType.Movie:
                    return mTagMovie;
                case ChannelType.TvSeries:
                    return mTagTV;
                case ChannelType.Cartoon:
                    return mTagCartoon;
                case ChannelType.Variety:
                    return mTagVariety;
                // The Panorama and 3D lists are empty, so GetTags always falls back to the default
                // tag for these channels.
                case ChannelType.Panorama:
                    return mTagPanorama;
                case ChannelType.ThreeDimension:
                    return mTag3D;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 根据频道类型返回默认标签组.
        /// </summary>
        /// <param name="chnType">频道类型.</param>
        /// <returns>默认标签.</returns>
        private static string GetDefaultTag(ChannelType chnType)
        {
            // Channels without a named default get an empty string, which GetTags then returns as
            // is.
            switch (chnType)
            {
                case ChannelType.Movie:
                    return "电影";
                case ChannelType.TvSeries:
                    return "电视剧";
                case ChannelType.Cartoon:
                    return "动漫";
                case ChannelType.Variety:
                    return "综艺";
                case ChannelType.Panorama:
                    return "全景";
                case ChannelType.ThreeDimension:
                    return "3D";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Input tags must equal an entry exactly (ordinal comparison) to be kept.
        /// </summary>
        private static string[] mTagMovie = new string[] {
            "喜剧", "悲剧", "爱情", "动作", "枪战", "犯罪", "惊悚", "恐怖", "悬疑", "动画", "家庭", "奇幻", "魔幻", "科幻", "战争", "青春"
        };

        private static string[] mTagTV = new string[] {
            "言情剧", "历史剧", "武侠剧", "古装剧", "年代剧", "农村剧", "偶像剧", "悬疑剧", "科幻剧", "喜剧", "宫廷剧", "商战剧",
            "神话剧", "穿越剧", "罪案剧", "谍战剧", "粤语电视剧", "超清1080P", "青春剧", "家庭剧", "军旅剧", "剧情", "都市", "网络剧", 
        };

        private static string[] mTagCartoon = new string[] {
            "动作", "热血", "机战", "战争", "古代", "未来", "侦探", "冒险", "竞技", "体育", "搞笑", "言情", "校园", "都市", "魔幻", "科幻", 
            "剧情", "悬疑", "宠物", "LOLI", "ACG", "Cosplay", "励志", "益智", "童话", "真人", "神话", "青春", "亲子", "原创", "传媒大学作品", "电影学院作品",
            "动画电影", "教育", "怀旧", "同人", "短片"
        };

        private static string[] mTagChildren = new string[] {
        };

        private static string[] mTagVariety = new string[] {
            "播报", "访谈", "搞笑", "游戏", "选秀", "时尚", "情感", "盛会", "曲艺", "粤语", "美食", "少儿", "脱口秀",
            "职场", "相亲", "歌舞", "伦理", "真人秀", "其它"
        };

        private static string[] mTagEntertaiment = new string[] {
        };

        /// <summary>
        /// Empty, so no Panorama tag can ever match.
        /// </summary>
        private static string[] mTagPanorama = new string[] {
        };

        private static string[] mTag3D = new string[] {
        };
    }
}
