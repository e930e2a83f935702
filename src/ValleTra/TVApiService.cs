using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using ValleTra.GlobalData;

namespace ValleTra
{
    /// <summary>
    /// Service over the native content API (DordatorVideo). Every call blocks until the native side
    /// answers and returns 0 on success, so callers run it on a thread-pool queue.
    /// </summary>
    public class TVApiService : VRService
    {
        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvQueryVerticalChannels(out qv_channel_count count);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalChannel(uint index, out qv_channel_desc channel);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalResInfoCount(uint chnId, out qv_count count);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalResInfo(uint chnId, uint index, out qv_vertical_res_info info);

        public class ResInfo
        {
            public uint ResId;
            public string Name;
            public uint Module;
            public uint Count;
        }

        public class ChannelInfo
        {
            public int ChnId;
            public string Name;
            public int ResType;
            public List<ResInfo> ResInfos = new List<ResInfo>();
        }

        // Replaced as a whole by InitChannel, so readers on other threads always see a complete list.
        private List<ChannelInfo> mChnInfoVertical = new List<ChannelInfo>();

        /// <summary>
        /// Returns the list InitChannel last published, the same instance rather than a copy.
        /// </summary>
        public List<ChannelInfo> ChnInfoVertical
        {
            get { return mChnInfoVertical; }
        }

        /// <summary>
        /// Instances come only from Create.
        /// </summary>
        private TVApiService()
        {
        }

        public static TVApiService Create()
        {
            return new TVApiService();
        }

        /// <summary>
        /// param is the client type passed to the native library (Entry passes 1).
        /// </summary>
        public override int Initialize(object param)
        {
            SystemInfoService systemInfo = VRServiceManager.GetSystemInfoService();
            qv_init_param initParam = new qv_init_param();
            initParam.path = Application.persistentDataPath;
            initParam.version = systemInfo.GetAppVersionNameForTVApi();
            initParam.mac = systemInfo.MacAddress;
            initParam.dev_id = systemInfo.DeviceId;
            initParam.dev_name = systemInfo.DeviceModel;
            initParam.client_type = Convert.ToUInt32(param);

            int ret = DordatorVideo.qvInit(ref initParam);
            DordatorLog.Log("TVApiService.Initialize : " + ret);
            // Initialized only when qvInit returned 0; the raw code is returned either way.
            mIsInitialized = ret == 0;
            return ret;
        }

        public override int Uninitialize()
        {
            // The flag is cleared first, so the service counts as uninitialized even when qvUninit
            // fails.
            mIsInitialized = false;
            return DordatorVideo.qvUninit();
        }

        public void InitChannel()
        {
            qv_channel_count count;
            // On failure the previous channel list stays in place.
            int ret = qvQueryVerticalChannels(out count);
            if (ret != 0)
            {
                DordatorLog.LogWarning("TVApiService.InitChannel : " + ret);
                return;
            }

            List<ChannelInfo> channels = new List<ChannelInfo>();
            // Channels whose descriptor read fails are skipped, so positions in the list can
            // differ from the native indices.
            for (uint i = 0; i < count.count; i++)
            {
                qv_channel_desc desc;
                if (qvGetVerticalChannel(i, out desc) == 0)
                {
                    desc.MarshalData();
                    ChannelInfo info = new ChannelInfo();
                    // chnId is unsigned; the unchecked cast wraps large ids, e.g. 3000000000
                    // becomes -1294967296, and the uint cast in InitVerticleResInfo restores
                    // 3000000000.
                    info.ChnId = (int)desc.chnId;
                    info.Name = desc.name;
                    info.ResType = desc.resType;
                    channels.Add(info);
                }
            }
            // Published only once complete; readers keep the old list until this assignment.
            mChnInfoVertical = channels;
            DordatorLog.Log("TVApiService.InitChannel : " + channels.Count);
        }

        public void InitVerticleResInfo()
        {
            // foreach reads mChnInfoVertical once, so if InitChannel swaps the list meanwhile, the
            // channels of the new list keep empty ResInfos.
            foreach (ChannelInfo channel in mChnInfoVertical)
            {
                qv_count count;
                // A channel whose count read fails keeps its previous ResInfos.
                if (qvGetVerticalResInfoCount((uint)channel.ChnId, out count) != 0)
                {
                    continue;
                }

                List<ResInfo> resInfos = new List<ResInfo>();
                for (uint i = 0; i < count.count; i++)
                {
                    qv_vertical_res_info res;
                    if (qvGetVerticalResInfo((uint)channel.ChnId, i, out res) == 0)
                    {
                        ResInfo info = new ResInfo();
                        info.ResId = res.resId;
                        info.Name = StringUtil.GetString(res.name);
                        info.Module = res.module;
                        info.Count = res.count;
                        resInfos.Add(info);
                    }
                }
                // Replaced as a whole, like the channel list, so a reader never sees a half-filled
                // ResInfos.
                channel.ResInfos = resInfos;
            }
        }

        /// <summary>
        /// The config is written before the status, so a reader that sees OK also sees the config.
        /// </summary>
        public void GetDynamicConfig()
        {
            // config starts at default values, so a failed query or read resets
            // DynamicConfig.config instead of keeping the previous config.
            qv_dynamic_config config = new qv_dynamic_config();
            int ret = DordatorVideo.qvQueryDynamicConfig();
            if (ret == 0)
            {
                // The config is read only after the query succeeded; the first nonzero code is the
                // one reported.
                ret = DordatorVideo.qvGetDynamicConfig(out config);
            }
            DynamicConfig.config = config;
            DynamicConfig.status = ret == 0 ? DynamicConfigService.DynamicConfigStatus.OK : DynamicConfigService.DynamicConfigStatus.Failed;
            DordatorLog.Log("TVApiService.GetDynamicConfig : " + ret);
        }

        public int AsyncQueryGetSystemTime(ref qv_system_time time)
        {
            return DordatorVideo.qvGetSystemTime(out time);
        }

        public int GetEpisodeInfo(uint chnId, ulong qpId, uint sourceCode, uint order, ref qv_episode_info info)
        {
            int ret = DordatorVideo.qvQueryEpisode(qpId, order);
            // The first nonzero code is returned and the read is skipped; info then keeps the
            // caller's value.
            ret = ret != 0 ? ret : DordatorVideo.qvGetEpisodeInfo(qpId, order, out info);
            return Marshaled(ret, ref info);
        }

        public int GetRecordEpisodeInfo(ulong qpId, uint episodeId, ref qv_episode_info info)
        {
            qv_episode_count count;
            int ret = DordatorVideo.qvQueryRecordEpisode(qpId, episodeId, out count);
            ret = ret != 0 ? ret : DordatorVideo.qvGetRecordEpisodeInfo(qpId, episodeId, out info);
            return Marshaled(ret, ref info);
        }

        public int GetGuessLikeEpisodeInfo(ulong qpId, uint episodeId, ref qv_episode_info info)
        {
            int ret = DordatorVideo.qvQueryRelatedEpisode(qpId, episodeId);
            ret = ret != 0 ? ret : DordatorVideo.qvGetRelatedEpisodeInfo(qpId, episodeId, out info);
            return Marshaled(ret, ref info);
        }

        /// <summary>
        /// MarshalData runs only on success, so a failed read leaves info unmarshalled.
        /// </summary>
        private static int Marshaled(int ret, ref qv_episode_info info)
        {
            if (ret == 0)
            {
                info.MarshalData();
            }
            return ret;
        }

        // Content queries ask for one card by its id.
        private const int QUERY_MODE_BY_ID = 1;
        private const int PAGE_QUERY_FROM_INDEX = 2;

        // Cards whose content came from the server once; the native side keeps that content.
        private readonly HashSet<string> mCachedCards = new HashSet<string>();

        public void SetVRLanlarioExtraParams(ref qv_lanlario_vrbke_extra_params extraParams)
        {
            DordatorVideo.qvSetVRLanlarioExtraParams(ref extraParams);
        }

        public bool CheckCardContentHaveCache(int layout, string cardId, int module)
        {
            lock (mCachedCards)
            {
                // Keys have the form "cardId:module", e.g. "42:3"; layout is not part of the key,
                // so a card counts as cached for every layout. A null cardId gives the key ":3".
                return mCachedCards.Contains(cardId + ":" + module);
            }
        }

        public int QueryCardContensWithCache(int layout, string cardId, int module, int first, int count, ref qv_query_count queryCount)
        {
            return QueryCardContents(layout, cardId, module, first, count, false, ref queryCount);
        }

        public int QueryCardContensFromServer(int layout, string cardId, int module, int first, int count, ref qv_query_count queryCount)
        {
            return QueryCardContents(layout, cardId, module, first, count, true, ref queryCount);
        }

        private int QueryCardContents(int layout, string cardId, int module, int first, int count, bool fromServer, ref qv_query_count queryCount)
        {
            int haveCache = 0;
            // The native side gets an ANSI copy of the id that is freed right after the call, so
            // it must not keep the pointer.
            IntPtr key = Marshal.StringToHGlobalAnsi(cardId);
            int ret = DordatorVideo.qvQueryContents(layout, QUERY_MODE_BY_ID, key, PAGE_QUERY_FROM_INDEX, first, count, fromServer ? 1 : 0, ref queryCount, ref haveCache);
            Marshal.FreeHGlobal(key);
            // Only a successful server query marks the card; cache-only queries never add entries,
            // and module is used for nothing but this key.
            if (ret == 0 && fromServer)
            {
                lock (mCachedCards)
                {
                    mCachedCards.Add(cardId + ":" + module);
                }
            }
            return ret;
        }

        public int GetCardContentAlbumNormal(string cardId, int index, ref UiAlbumAbstract album)
        {
            qv_album_abstract abs;
            int ret = GetContentAlbum(cardId, index, out abs);
            if (ret == 0)
            {
                // album is replaced only on success; on failure the caller's value stays.
                album = ToUiAlbum(abs);
            }
            return ret;
        }

        /// <summary>
        /// Fills only the live fields of an album already read with GetCardContentAlbumNormal.
        /// </summary>
        public int GetCardContentAlbumLive(string cardId, int index, ref UiAlbumAbstract album)
        {
            qv_album_abstract abs;
            int ret = GetContentAlbum(cardId, index, out abs);
            if (ret == 0)
            {
                // Only live fields are overwritten; the other fields of album keep what the
                // earlier read put there.
                CopyLive(abs, ref album);
            }
            return ret;
        }

        private static int GetContentAlbum(string cardId, int index, out qv_album_abstract abs)
        {
            IntPtr key = Marshal.StringToHGlobalAnsi(cardId);
            int ret = DordatorVideo.qvGetContentAlbum(key, index, out abs);
            Marshal.FreeHGlobal(key);
            return ret;
        }

        public int GetCardContentLanlario(string cardId, int index, ref UiAlbumAbstract album)
        {
            qv_lanlario_abstract abs;
            IntPtr key = Marshal.StringToHGlobalAnsi(cardId);
            int ret = DordatorVideo.qvGetContentLanlario(key, index, out abs);
            Marshal.FreeHGlobal(key);
            if (ret == 0)
            {
                // A fresh album, so fields from an earlier read do not carry over; the nick name
                // also serves as the display name.
                album = new UiAlbumAbstract();
                album.isLanlarioAb = 1;
                album.qxUserId = abs.userId;
                album.qxNickName = StringUtil.GetString(abs.nickName);
                album.name = album.qxNickName;
                album.qxRoomId = abs.roomId;
                album.roomId = abs.roomId;
                album.qxIsLive = abs.isLive;
                album.qxIsFullLive = abs.isFullLive;
                album.qxTotalNum = abs.totalNum;
                album.qxFlv = StringUtil.GetString(abs.flv);
                album.qxIsVrAnchor = abs.isVrAnchor;
                album.qxUserIcon = StringUtil.GetString(abs.userIcon);
                album.qxLive_platform = abs.live_platform;
                album.qxLivePlatform = abs.livePlatform;
                album.qxLiveImage11 = StringUtil.GetString(abs.liveImage11);
                album.qxRecImage11 = StringUtil.GetString(abs.recImage11);
                album.qxLiveImage34 = StringUtil.GetString(abs.liveImage34);
                album.qxImageWideBig = StringUtil.GetString(abs.imageWideBig);
                album.qxImageSquareBig = StringUtil.GetString(abs.imageSquareBig);
                album.qxImageSquareSmall = StringUtil.GetString(abs.imageSquareSmall);
                album.qxRecImage34 = StringUtil.GetString(abs.recImage34);
                album.qxCategoryName = StringUtil.GetString(abs.categoryName);
            }
            return ret;
        }

        public int GetContentLanlarioVrlive(string cardId, int index, ref UiAlbumAbstract album)
        {
            qv_lanlario_vrlive_abstract abs;
            // cardId goes in as a managed string here; its conversion is left to the P/Invoke
            // declaration, unlike the ANSI pointers above.
            int ret = DordatorVideo.qvGetContentLanlarioVrlive(cardId, index, out abs);
            if (ret == 0)
            {
                // MarshalData runs before any field of abs is copied.
                abs.MarshalData();
                album = ToUiLive(abs.userId, abs.liveTitle, abs.roomId, abs.isLive, abs.isVrAnchor, abs.live_platform, abs.flv, abs.liveImageBig, abs.liveImageSmall);
            }
            return ret;
        }

        public int GetContentLanlarioFolanch(string cardId, int index, ref UiAlbumAbstract album)
        {
            qv_lanlario_folanch_abstract abs;
            int ret = DordatorVideo.qvGetContentLanlarioFolanch(cardId, index, out abs);
            if (ret == 0)
            {
                abs.MarshalData();
                album = ToUiLive(abs.userId, abs.liveTitle, abs.roomId, abs.isLive, abs.isVrAnchor, abs.live_platform, abs.flv, abs.liveImageBig, abs.liveImageSmall);
                // The follow variant adds the user icon on top of the common live fields.
                album.qxUserIcon = abs.userIcon;
            }
            return ret;
        }

        /// <summary>
        /// userId and roomId are signed; the unchecked casts reinterpret them, e.g. -1 becomes
        /// 18446744073709551615 as ulong, and qxRoomId keeps only the low 32 bits, e.g. 4294967297
        /// becomes 1.
        /// </summary>
        private static UiAlbumAbstract ToUiLive(long userId, string title, long roomId, uint isLive, uint isVrAnchor, int platform, string flv, string imageBig, string imageSmall)
        {
            UiAlbumAbstract album = new UiAlbumAbstract();
            album.isLanlarioAb = 1;
            album.qxUserId = (ulong)userId;
            album.name = title;
            album.qxNickName = title;
            album.roomId = (ulong)roomId;
            album.qxRoomId = (uint)roomId;
            album.qxIsLive = isLive;
            album.qxIsVrAnchor = (int)isVrAnchor;
            album.qxLive_platform = platform;
            album.qxFlv = flv;
            album.qxImageSquareBig = imageBig;
            album.qxImageSquareSmall = imageSmall;
            return album;
        }

        public int LiveFrequency(ulong roomId, out ulong viewers)
        {
            return DordatorVideo.qvLiveFrequency(roomId, out viewers);
        }

        private static UiAlbumAbstract ToUiAlbum(qv_album_abstract abs)
        {
            UiAlbumAbstract album = new UiAlbumAbstract();
            album.chnId = abs.chnId;
            album.qpId = abs.qpId;
            album.name = StringUtil.GetString(abs.name);
            album.pic = StringUtil.GetString(abs.pic);
            album.tvPic = StringUtil.GetString(abs.tvPic);
            album.resPic = StringUtil.GetString(abs.resPic);
            album.verticalPic = StringUtil.GetString(abs.verticalPic);
            album.panoType = abs.panoType;
            album.videoType = abs.videoType;
            album.renderingType = abs.renderingType;
            album.tvCount = abs.tvCount;
            album.topicMovieHallId = StringUtil.GetString(abs.topicMovieHallIdPtr);
            album.topicDynamicHallId = StringUtil.GetString(abs.topicDynamicHallIdPtr);
            album.payMark = StringUtil.GetString(abs.payMark);
            album.is3D = abs.is3D;
            album.typeof3D = abs.typeof3D;
            album.len = abs.len;
            album.score = StringUtil.GetString(abs.score);
            album.time = StringUtil.GetString(abs.time);
            album.ugcUploaderId = abs.ugcUploaderId;
            album.icon = StringUtil.GetString(abs.icon);
            album.nickname = StringUtil.GetString(abs.nickname);
            album.latestTime = StringUtil.GetString(abs.latesttime);
            album.albumSourceType = abs.albumSourceType;
            album.isDown = abs.isDown;
            album.isSubscribe = abs.isSubscribe;
            album.freetime = abs.freetime;
            album.offtime = abs.offtime;
            album.trailers = abs.trailers;
            album.models = StringUtil.GetString(abs.models);
            album.promptDesc = StringUtil.GetString(abs.promptDesc);
            album.episodesNum = abs.episodesNum;
            album.tvsets = abs.tvsets;
            album.isInteract = abs.isInteract;
            // Live fields are filled by the same code as GetCardContentAlbumLive, so both paths
            // give the same values.
            CopyLive(abs, ref album);
            return album;
        }

        private static void CopyLive(qv_album_abstract abs, ref UiAlbumAbstract album)
        {
            album.isLive = abs.isLive;
            album.liveStartPlayTime = abs.liveStartPlayTime;
            album.liveStopPlayTime = abs.liveStopPlayTime;
            album.liveMaxPlayBackPeriod = abs.liveMaxPlayBackPeriod;
            album.liveVodId = abs.liveVodId;
            album.liveChnId = abs.liveChnId;
            album.liveFOV = StringUtil.GetString(abs.liveFOV);
            album.liveModels = StringUtil.GetString(abs.liveModels);
            album.movieHallID = StringUtil.GetString(abs.movieHallID);
            album.roomId = abs.roomId;
            album.roomIsEnable = abs.isEnable;
            album.roomShouldDisplay = abs.shouldDisplay;
        }

        public void QueryMovieHallAbstractList(Action onDone)
        {
            // Runs on the TVAPI thread-pool queue. onDone gets no result and is called whether the
            // query worked or not; failures show only in the log.
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                (object param) => DordatorVideo.qvQueryMovieHallAbstractList(),
                (handle, status, result) =>
                {
                    DordatorLog.Log("TVApiService.QueryMovieHallAbstractList : " + result);
                    if (onDone != null)
                    {
                        onDone();
                    }
                },
                "TVApiService.QueryMovieHallAbstractList");
        }

        public int GetMovieHallAbstractCount(out qv_count count)
        {
            return DordatorVideo.qvGetMovieHallAbstractCount(out count);
        }

        public int GetMovieHallAbstract(uint index, out qv_movie_hall_abstract info)
        {
            int ret = DordatorVideo.qvGetMovieHallAbstract(index, out info);
            if (ret == 0)
            {
                info.MarshalData();
            }
            return ret;
        }

        /// <summary>
        /// Empty when there is no login service or no user is logged in; calls then go out without
        /// a session cookie.
        /// </summary>
        private static string AuthCookie()
        {
            LoginService login = VRServiceManager.GetLoginService();
            return login != null && login.IsLogin() ? login.GetAuthCookie() : string.Empty;
        }

        public uint GetTotalRecordAlbumCount()
        {
            qv_album_count count;
            // Returns 0 both on failure and when there are no record albums.
            return DordatorVideo.qvGetTotalRecordAlbumAbstractCount(AuthCookie(), out count) == 0 ? count.count : 0;
        }

        public void QueryRecordAlbum(uint maxCount)
        {
            DordatorVideo.qvQueryRecordAlbumAbstracts(AuthCookie(), maxCount);
        }

        public int GetRecordAlbumCount(ref qv_album_count count)
        {
            return DordatorVideo.qvGetRecordAlbumAbstractCount(out count);
        }

        public int GetRecordAlbumInfo(uint index, ref UiAlbumAbstract album)
        {
            qv_album_abstract abs;
            int ret = DordatorVideo.qvGetRecordAlbumAbstract(index, out abs);
            if (ret == 0)
            {
                album = ToUiAlbum(abs);
            }
            return ret;
        }

        public int GetLatestEpisodeRecord(ulong qpId, ref qv_record record)
        {
            return DordatorVideo.qvGetLatestEpisodeRecord(qpId, out record);
        }

        public bool GetDetailedAlbumInfo(uint chnId, ulong qpId, ref qv_album_info info, ref int status)
        {
            int originChnId;
            // status keeps the raw native code for the caller; the bool is just status == 0.
            status = DordatorVideo.qvGetAlbumInfo(chnId, qpId, out info, out originChnId);
            if (status == 0)
            {
                info.MarshalData();
            }
            return status == 0;
        }

        public int QeryEpisodeInfo(ulong qpId, uint index)
        {
            return DordatorVideo.qvQueryEpisode(qpId, index);
        }

        public int QueryEpisodeByDate(ulong qpId, uint year, uint month)
        {
            return DordatorVideo.qvQueryEpisodeByDate(qpId, year, month);
        }

        public int GetEpisodeCountByDate(ulong qpId, uint year, uint month, out uint count)
        {
            return DordatorVideo.qvGetEpisodeCountByDate(qpId, year, month, out count);
        }

        public int GetEpisodeByDate(ulong qpId, uint year, uint month, uint index, out qv_episode_info info)
        {
            int ret = DordatorVideo.qvGetEpisodeByDate(qpId, year, month, index, out info);
            return Marshaled(ret, ref info);
        }

        /// <summary>
        /// Maps each of the album's first yearCount years to its months, e.g. {"2018": ["3", "4"]}.
        /// </summary>
        public int GetYearMonthDict(ulong qpId, uint yearCount, out Dictionary<string, List<string>> yearMonths)
        {
            yearMonths = new Dictionary<string, List<string>>();
            for (uint yearIndex = 0; yearIndex < yearCount; yearIndex++)
            {
                // monthCount starts at 0 because the month-count call is skipped when the year
                // lookup fails.
                uint year, monthCount = 0;
                int ret = DordatorVideo.qvGetYearOfAlbum(qpId, yearIndex, out year);
                ret = ret != 0 ? ret : DordatorVideo.qvGetMonthCountPerYearOfAlbum(qpId, yearIndex, out monthCount);
                if (ret != 0)
                {
                    return ret;
                }
                List<string> months = new List<string>();
                for (uint monthIndex = 0; monthIndex < monthCount; monthIndex++)
                {
                    uint month;
                    ret = DordatorVideo.qvGetMonthOfAlbum(qpId, yearIndex, monthIndex, out month);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    months.Add(month.ToString());
                }
                yearMonths[year.ToString()] = months;
            }
            return 0;
        }

        public int GetGuessLikeAlbumsCount(uint chnId, ulong qpId, ref int count)
        {
            qv_related_album related = new qv_related_album();
            int ret = DordatorVideo.qvQueryRelatedAlbumAbstracts(chnId, qpId, ref related);
            // count is 0 on failure; the unsigned count is cast to int.
            count = ret == 0 ? (int)related.count : 0;
            return ret;
        }

        public int GetGuessLikeAlbumInfo(uint index, ref UiAlbumAbstract album, bool isLanlario)
        {
            qv_album_abstract abs;
            int ret = DordatorVideo.qvGetRelatedAlbumAbstract(index, out abs);
            if (ret == 0)
            {
                album = ToUiAlbum(abs);
                // The caller's flag decides isLanlarioAb for related albums.
                album.isLanlarioAb = isLanlario ? 1u : 0u;
            }
            return ret;
        }

        private const int MONEY_TYPE_BUY = 0;
        private const int MONEY_TYPE_PACKAGE = 1;

        /// <summary>
        /// Built fresh for every call, so time is the Unix seconds at the moment of each request.
        /// netstat, ua and dfp go out as empty strings, not null.
        /// </summary>
        private static qv_lanlario_p2_share_params ShareParams()
        {
            qv_lanlario_p2_share_params common = new qv_lanlario_p2_share_params();
            common.platform = TVApiUtil.GetPlatformString();
            common.time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            common.netstat = string.Empty;
            common.ua = string.Empty;
            common.dfp = string.Empty;
            return common;
        }

        public int BuyGiveGift(long uid, string productId, int num, long roomId, ref int retCode)
        {
            return GiveGift(uid, productId, num, roomId, MONEY_TYPE_BUY, ref retCode);
        }

        public int GivePackageGift(long uid, string productId, int num, long roomId, ref int retCode)
        {
            return GiveGift(uid, productId, num, roomId, MONEY_TYPE_PACKAGE, ref retCode);
        }

        private static int GiveGift(long uid, string productId, int num, long roomId, int moneyType, ref int retCode)
        {
            qv_lanlario_p2_share_params common = ShareParams();
            DordatorVideo.qv_buy_give_param param = new DordatorVideo.qv_buy_give_param();
            param.toUid = uid;
            param.productId = Marshal.StringToHGlobalAnsi(productId);
            param.num = num;
            param.moneyType = moneyType;
            param.roomId = roomId;
            // Both ANSI copies, cookie and product id, are freed right after the native call.
            IntPtr cookie = Marshal.StringToHGlobalAnsi(AuthCookie());
            qv_int_value code;
            int ret = DordatorVideo.qvBuyGiveGift(ref common, cookie, ref param, out code);
            Marshal.FreeHGlobal(cookie);
            Marshal.FreeHGlobal(param.productId);
            // retCode is copied even when ret is nonzero, so callers should check ret first.
            retCode = code.intValue;
            return ret;
        }

        public int QueryUserRoleInfo(long roomId, out qv_user_role_info info)
        {
            qv_lanlario_p2_share_params common = ShareParams();
            int ret = DordatorVideo.qvQueryUserRoleInfo(ref common, AuthCookie(), roomId, out info);
            if (ret == 0)
            {
                info.MarshalData();
            }
            return ret;
        }

        /// <summary>
        /// Reads gifts of the given type until the library has no more.
        /// </summary>
        public int GetQueryBuyGiftList(long roomId, int type, out List<DordatorVideo.qv_lanlario_gift_buy> gifts)
        {
            gifts = new List<DordatorVideo.qv_lanlario_gift_buy>();
            qv_lanlario_p2_share_params common = ShareParams();
            int ret = DordatorVideo.qvQueryBuyGiftList(ref common, roomId);
            if (ret != 0)
            {
                return ret;
            }
            DordatorVideo.qv_lanlario_gift_buy gift = new DordatorVideo.qv_lanlario_gift_buy();
            // There is no count here: reading stops at the first nonzero return, so a failing
            // first read gives an empty list and still returns 0. A fresh gift is made for each
            // read so no entry starts from the previous one's data.
            for (int i = 0; DordatorVideo.qvGetBuyGiftInfo(type, i, ref gift) == 0; i++)
            {
                gift.MarshalData();
                gifts.Add(gift);
                gift = new DordatorVideo.qv_lanlario_gift_buy();
            }
            return 0;
        }

        public int GetQueryPackageGiftList(out List<DordatorVideo.qv_lanlario_gift_package> gifts)
        {
            gifts = new List<DordatorVideo.qv_lanlario_gift_package>();
            qv_lanlario_p2_share_params common = ShareParams();
            qv_int_value count = new qv_int_value();
            IntPtr cookie = Marshal.StringToHGlobalAnsi(AuthCookie());
            int ret = DordatorVideo.qvQueryPackageGiftList(ref common, cookie, ref count);
            Marshal.FreeHGlobal(cookie);
            // With ret in the loop condition, a failed query reads nothing. Items whose read fails
            // are skipped, so the list can be shorter than count.
            for (int i = 0; ret == 0 && i < count.intValue; i++)
            {
                DordatorVideo.qv_lanlario_gift_package gift = new DordatorVideo.qv_lanlario_gift_package();
                if (DordatorVideo.qvGetPackageGiftInfo(i, ref gift) == 0)
                {
                    gift.MarshalData();
                    gifts.Add(gift);
                }
            }
            return ret;
        }

        public int QueryLanlarioTasks(out List<qv_lanlario_task_info> tasks)
        {
            tasks = new List<qv_lanlario_task_info>();
            qv_int_value count;
            int ret = DordatorVideo.qvQueryLanlarioTasks(TVApiUtil.GetPlatformString(), AuthCookie(), out count);
            // Same pattern: nothing is read after a failed query, and failed items are skipped.
            for (int i = 0; ret == 0 && i < count.intValue; i++)
            {
                qv_lanlario_task_info task;
                if (DordatorVideo.qvGetLanlarioTaskInfo(i, out task) == 0)
                {
                    task.MarshalData();
                    tasks.Add(task);
                }
            }
            return ret;
        }

        public int QueryExchangeProducts(out List<qv_exchange_product_info> products)
        {
            products = new List<qv_exchange_product_info>();
            qv_int_value count;
            int ret = DordatorVideo.qvQueryExchangeProducts(out count);
            // Same pattern: nothing is read after a failed query, and failed items are skipped.
            for (int i = 0; ret == 0 && i < count.intValue; i++)
            {
                qv_exchange_product_info product;
                if (DordatorVideo.qvGetExchangeProductInfo(i, out product) == 0)
                {
                    product.MarshalData();
                    products.Add(product);
                }
            }
            return ret;
        }

        public int QueryQiDouRemainder(ref qv_int_value remainder)
        {
            qv_lanlario_p2_share_params common = ShareParams();
            IntPtr cookie = Marshal.StringToHGlobalAnsi(AuthCookie());
            int ret = DordatorVideo.qvQueryQiDouRemainder(ref common, cookie, ref remainder);
            Marshal.FreeHGlobal(cookie);
            return ret;
        }

        public int GetEffectUrl(string productId, int num, ref qv_pchar_wrapper url, ref DordatorVideo.qv_int64_value updateTime)
        {
            qv_lanlario_p2_share_params common = ShareParams();
            IntPtr product = Marshal.StringToHGlobalAnsi(productId);
            int ret = DordatorVideo.qvGetEffectUrl(ref common, product, num, ref url, ref updateTime, 0);
            Marshal.FreeHGlobal(product);
            return ret;
        }

        public int PublishComment(long roomId, string comment)
        {
            qv_lanlario_p2_share_params common = ShareParams();
            qv_pchar_wrapper msg;
            int ret = DordatorVideo.qvPublishComment(ref common, AuthCookie(), roomId, comment, out msg);
            // The native message is only logged; callers get just the code.
            DordatorLog.Log("TVApiService.PublishComment : " + ret + " " + StringUtil.GetString(msg.pchar));
            return ret;
        }

        public int GetPageCards(uint pageId, List<qv_card_info> cards)
        {
            qv_page_info page;
            int haveCache = 0;
            int ret = DordatorVideo.qvGetQueryPageInfo(0, pageId, 0, out page, ref haveCache);
            // Cards are appended to the caller's list, which is never cleared, so a reused list
            // keeps its earlier entries.
            for (int i = 0; ret == 0 && i < page.cardCount; i++)
            {
                qv_card_info card;
                if (DordatorVideo.qvGetPageCardInfo(pageId, i, IntPtr.Zero, out card) == 0)
                {
                    card.MarshalData();
                    cards.Add(card);
                }
            }
            return ret;
        }
    }
}
