using System;
using System.Runtime.InteropServices;
using ValleTra;

// VR动态库接口声明
namespace ValleTra
{
    /// <summary>
    /// Static P/Invoke table for the native "qiyivideo" library; it holds no state. Most data
    /// follows one shape: a qvQuery* call fetches a list, a count call sizes it, and a qvGet* call
    /// reads one entry by index. Out-parameters are only meaningful when the call returns 0.
    /// </summary>
    public class DordatorVideo
    {
        
        /// <summary>
        /// Every declaration binds to this one library name, and the runtime resolves it per
        /// platform (for example libqiyivideo.so on Android). Renaming it here rebinds every entry
        /// point at once.
        /// </summary>
        internal const string QV_DLL_NAME = "qiyivideo";

        #region SendBarrage

        /// <summary>
        /// Like the other declarations without an explicit CallingConvention, this uses the
        /// platform default rather than Cdecl. The struct is passed by reference, so its managed
        /// layout must match the native one field for field.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvSendBarrage(ref qv_barrage_info info);
        
        /// <summary>
        /// Writes a native string pointer into the wrapper. The tvid is 64-bit while index and
        /// section are unsigned 32-bit, and the argument order must stay tvid, index, section.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetBarrageUrl(ref qv_pchar_wrapper url,long tvid,uint index,uint section);
        #endregion

        #region BulletScreen

        /// <summary>
        /// Reports the number of bullet comments. Valid indexes for qvGetBulletScreen are 0 to
        /// count-1. A count of 0 means there is nothing to read.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryBulletScreens(out uint count);
        
        /// <summary>
        /// Reads one bullet comment by index into a native string wrapper. Only call it with an
        /// index below the count from qvQueryBulletScreens.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetBulletScreen(uint index, out qv_pchar_wrapper bullScreen);
        
        /// <summary>
        /// Stores an emoticon count against a qpId. The count is unsigned, so a negative int cast
        /// to it becomes a very large value.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBSSetPanoEmotCount(long qpId, uint count);

        /// <summary>
        /// Reads back the emoticon count for the same qpId. The result struct is passed by
        /// reference, so it must be initialised before the call.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBSGetPanoEmotCount(long qpId, ref qv_count count);

        /// <summary>
        /// Both the request and the result are passed by reference. The result only holds an answer
        /// when the call returns 0.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBSGiveVideoLikes(ref qv_video_give_liks info,ref qv_int_value result);

        /// <summary>
        /// Type and dataId together select the item whose up/down values fill the passed struct.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBSGetQueryVideoUpDown(int type,long dataId,ref qv_video_info_updown updown);

        /// <summary>
        /// The business, tvid and video-page flag together select the cloud-control record. The
        /// isVideoPage argument is an int flag, not a bool, so pass 0 or 1.
        /// </summary>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBSQueryCloudControlInfo(int business,long tvid,int isVideoPage,ref qv_bs_colud_ctrl_info info);
                
        #endregion


        #region 账户

        /// <summary>
        /// 获取单个登录用户信息(接口调用成功获得的用户信息，不代表用户已登录，需要调qvUserInfo接口进一步判断是否已登录)
        /// </summary>
        /// <param name="uid">帐号uid</param>
        /// <param name="user_info">用户信息</param>
        /// <returns>0：接口调用成功；其他：失败</returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserInfoWithUID(string uid, out qv_user_info_per_uid user_info,out qv_status_description status_description);

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="securityParam">passport中的加密参数</param>
        /// <param name="account">账户URL ENCODE，账户（账号|邮箱|手机号）</param>
        /// <param name="passwd">账户明文密码</param>
        /// <param name="vcode">账户验证码，没时可寄空</param>
        /// <returns>0：接口调用成功；其他：失败</returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserLogin(ref qv_passport_security securityParam, [MarshalAs(UnmanagedType.LPStr)]string account, [MarshalAs(UnmanagedType.LPStr)]string passwd, [MarshalAs(UnmanagedType.LPStr)]string vcode, out qv_status_description status_description);

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="authcookie">authcookie 为空时，取本地登录用户</param>
        /// <param name="user_info">用户信息</param>
        /// <returns>0：接口调用成功；其他：失败</returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserInfo([MarshalAs(UnmanagedType.LPStr)]string authcookie, out qv_user_info user_info, out qv_status_description status_description);

        /// <summary>
        /// 获取登录authcookie
        /// </summary>
        /// <param name="authcookie"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAuthCookie(out qv_authcookie authcookie);

        /// <summary>
        /// 更新登录authcookie
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvRenewAuthCookie(string dfp,string envinfo);

        /// <summary>
        /// 获取authcookie更新信息
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAuthCookieRenewInfo(out qv_authcookie_renew_pub_info authRenewInfo);
        
        /// <summary>
        /// 用户退出登录
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserLogout(out qv_status_description status_description);

        /// <summary>
        /// 设置同步数据
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvSetSyncInfo(ref qv_sync_info syncInfo);

        /// <summary>
        /// 账户注册
        /// </summary>
        /// <param name="securityParam"></param>
        /// <param name="cellphone"></param>
        /// <param name="passwd"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserRegister(ref qv_passport_security securityParam, [MarshalAs(UnmanagedType.LPStr)]string cellphone, [MarshalAs(UnmanagedType.LPStr)]string passwd, out qv_status_description status_description);

        /// <summary>
        /// 检查账户是否已经被注册
        /// </summary>
        /// <param name="account"></param>
        /// <param name="registered"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserCheckAccount([MarshalAs(UnmanagedType.LPStr)]string account, ref int registered);

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserGetVerifyCode(out qv_status_description status_description);

        /// <summary>
        /// 检查授权码
        /// </summary>
        /// <param name="authCode"></param>
        /// <param name="cellphoneNumber"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserCheckAuthCode([MarshalAs(UnmanagedType.LPStr)]string authCode, [MarshalAs(UnmanagedType.LPStr)]string cellphoneNumber, out qv_status_description status_description);

        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="securityParam"></param>
        /// <param name="cellphoneNumber"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserGetSMSCode(ref qv_passport_security securityParam, [MarshalAs(UnmanagedType.LPStr)]string cellphoneNumber, out qv_status_description status_description);

        /// <summary>
        /// 获取opt码
        /// </summary>
        /// <param name="opt_code"></param>
        /// <param name="status_description"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserGetOptCode(out qv_opt_code opt_code, out qv_status_description status_description);

        /// <summary>
        /// 权益转赠
        /// </summary>
        /// <param name="dst_authcooike"></param>
        /// <param name="src_authcookie"></param>
        /// <param name="boss_platform"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserTransferPrevilege([MarshalAs(UnmanagedType.LPStr)]string dst_authcooike, [MarshalAs(UnmanagedType.LPStr)]string src_authcookie, [MarshalAs(UnmanagedType.LPStr)]string boss_platform, out qv_status_description status_description);

        #endregion

        #region platform

        /// <summary>
        /// 获取点播品质信息
        /// </summary>
        /// <param name="identification"></param>
        /// <param name="id_mean"></param>
        /// <param name="parameters"></param>
        /// <param name="contentBuy"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetContentBuyInfo(string identification, int id_mean, ref qv_content_buy_params parameters,out qv_content_buy_info contentBuy);

        /// <summary>
        /// 鉴权
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="id_mean"></param>
        /// <param name="batchAuthent"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetBatchAuthentication(ref qv_batch_authent_params parameters, int id_mean, out qv_batch_authent_info batchAuthent);

        /// <summary>
        /// 查询优惠券数量
        /// </summary>
        /// <param name="identification"></param>
        /// <param name="id_mean"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryAvailableCouponCount(string identification, int id_mean, out qv_count count);

        /// <summary>
        /// 消耗优惠券
        /// </summary>
        /// <param name="identification"></param>
        /// <param name="id_mean"></param>
        /// <param name="aid"></param>
        /// <param name="platform"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvConsumeCoupon(string identification, int id_mean, string aid, string platform);
        
        /// <summary>
        /// The aid here is a string. Unlike qvConsumeCoupon, this also takes a platform code to
        /// scope the count.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryAvailableQiDotCount(string identification, int id_mean, string platformCode, out qv_count count);

        /// <summary>
        /// The aid here is an unsigned 64-bit number, not the string used by qvConsumeCoupon.
        /// Passing a coupon-style aid will not convert.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvConsumeQiDot(string identification, int id_mean, string platform, string pid, ulong aid);

        #endregion

        #region asset
        /// <summary>
        /// 设置素材库访问目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvSetAssetbundlePath(string path);

        /// <summary>
        /// 查询素材信息
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryAssets();

        /// <summary>
        /// 获得素材数量
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAssetCount(out qv_count count);

        /// <summary>
        /// 获得素材信息
        /// </summary>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAssetInfo(uint index, out qv_asset_info info);

        /// <summary>
        /// Looks up asset info by name instead of by index. The name is marshalled with the default
        /// string marshalling, not an explicit LPStr.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAssetInfoPerName(string name, out qv_asset_info info);

        /// <summary>
        /// 下载assetbundle素材
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvDownloadAsset(IntPtr name);

        /// <summary>
        /// 下载指定文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvDownloadSmallFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvDownloadSmallFile(string url, string path);

        #endregion

        #region feedback
        /// <summary>
        /// 获取上传文件目标服务器和授权ticket
        /// </summary>
        /// <param name="ticket"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetFeedbackTicket(out qv_ticket_info ticket);
       

        /// <summary>
        /// 保存问题反馈信息
        /// </summary>
        /// <param name="fb"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvSaveFeedback(ref qv_feedback_info fb);

        #endregion

        #region others

        /// <summary>
        /// 查询字典表动态kay值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryDynamicKey(uint key, out uint value);

        /// <summary>
        /// 立即查询字典表指定key值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryDynamicKeyValueDirect(int key, out qv_pchar_wrapper value);
       
        /// <summary>
        /// 查询动态配置
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryDynamicConfig();

        /// <summary>
        /// 获取动态配置
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetDynamicConfig(out qv_dynamic_config config);

        /// <summary>
        /// Fetches the medal tables. Call it before the count, info and update-time reads that
        /// follow.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryMedalTableList();

        /// <summary>
        /// The count is per ranking. Valid order values for qvGetMedalTableInfo run from 0 to that
        /// count minus 1.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMedalTableCount(uint ranking, out qv_medal_table_count count);

        /// <summary>
        /// Ranking picks the table and order picks the row within it. Both are unsigned.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMedalTableInfo(uint ranking, uint order, out qv_medal_table_info medal_info);

        /// <summary>
        /// Reports when the medal tables were last updated.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMedalTableLastUpdateTime(out qv_medal_table_update_time time);

        /// <summary>
        /// 播心率
        /// </summary>
        /// <param name="id"></param>
        /// <param name="freq"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvLiveFrequency(UInt64 id, out UInt64 freq);

        /// <summary>
        /// Looks up device parameters from the manufacturer and model strings, both passed as plain
        /// marshalled strings.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetDeviceParameter(string manuf, string model, out qv_device_parameter deviceParameter);

        /// <summary>
        /// 获取互动信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryInteractiveConfig(UInt64 qpId, out qv_interactive_config config);

        /// <summary>
        /// 片源状态变更推送
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="mobileNo"></param>
        /// <param name="isNeedPush"></param>
        /// <param name="qyId"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvSubscribeVideo(UInt64 qpId, UInt64 mobileNo, int isNeedPush, string qyId);

        /// <summary>
        /// 生产线chnId 转换成生产线的chnId
        /// </summary>
        /// <param name="chnId"></param>
        /// <param name="chnIdVR"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvRemapChnId(int chnId, out int chnIdVR);

        /// <summary>
        /// 获取系统时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetSystemTime(out qv_system_time time);

        /// <summary>
        /// 获取解密key
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetDecrypKey", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr qvGetDecrypKey();

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="model"></param>
        /// <param name="level"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvLog", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvLog([MarshalAs(UnmanagedType.LPStr), In] string model, int level, [MarshalAs(UnmanagedType.LPStr), In] string msg);

        /// <summary>
        /// 释放底层返回的字符串
        /// </summary>
        /// <param name="ptrCStr"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvReleaseCStr", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr qvReleaseCStr(IntPtr ptrCStr);

        #endregion

        #region 初始化及日常

        /// <summary>
        /// Initialises the library from the passed parameter struct. Call it before any other entry
        /// point, because every other call depends on it.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvInit(ref qv_init_param init_param);

        /// <summary>
        /// Tears down what qvInit set up. Calls made after this point have no initialised library
        /// behind them.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvUninit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUninit();

        /// <summary>
        /// Writes the API key information into the out struct. Read it only after a return value of
        /// 0.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetApiKey", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetApiKey(out qv_api_key_info apiKey);

        /// <summary>
        /// Fills the upgrade information used at start-up.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetUpgradeInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetUpgradeInfo(out qv_upgrade_info upgrade);

        /// <summary>
        /// Reports how many start pictures there are. Valid ids for qvGetStartPicInfo run from 0 to
        /// count-1.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetStartPicCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetStartPicCount(out qv_count count);

        /// <summary>
        /// The startPicId is a position within the count returned above.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetStartPicInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetStartPicInfo(UInt32 startPicId, out qv_start_pic info);

        /// <summary>
        /// Reports how many plugin ads there are, which bounds pluginAdId in qvGetPluginAdInfo.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetPluginAdCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPluginAdCount(out qv_count count);

        /// <summary>
        /// The pluginAdId is a position within the count returned by qvGetPluginAdCount.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetPluginAdInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPluginAdInfo(UInt32 pluginAdId, out qv_plugin_ad info);

        /// <summary>
        /// Returns the community group id as a native string wrapper.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetCommuQQGroupId", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetCommuQQGroupId(out qv_pchar_wrapper id);

        #endregion
        
        #region 获取列表数据(专辑)
        /// <summary>
        /// Queries album abstracts for a resource id and reports how many there are in count.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvQueryAlbumAbstractByResId", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryAlbumAbstractByResId(UInt32 resId, out uint count);

        /// <summary>
        /// Besides the album info, it reports originChnId, the channel the album belongs to, which
        /// may differ from the chnId passed in.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetAlbumInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAlbumInfo(UInt32 chnId,UInt64 qpId,out qv_album_info info, out int originChnId);

        /// <summary>
        /// The yearIndex is a position, not a year. The actual year comes back in year; for
        /// example, index 0 might return 2016.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetYearOfAlbum", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetYearOfAlbum(UInt64 qpId, UInt32 yearIndex, out UInt32 year);

        /// <summary>
        /// Reports how many months exist for the year at yearIndex. That number bounds monthIndex
        /// in qvGetMonthOfAlbum.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetMonthCountPerYearOfAlbum", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMonthCountPerYearOfAlbum(UInt64 qpId, UInt32 yearIndex, out UInt32 monthNumber);

        /// <summary>
        /// Both indexes are positions; the calendar month comes back in month.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetMonthOfAlbum", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMonthOfAlbum(UInt64 qpId, UInt32 yearIndex, UInt32 monthIndex, out UInt32 month);

        /// <summary>
        /// Reports how many parent collections the album has. Valid indexes for
        /// qvGetAlbumFatherCollection run from 0 to that count minus 1.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetAlbumFatherCollectionCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAlbumFatherCollectionCount(UInt64 qpId, out uint count);

        /// <summary>
        /// Returns the parent collection id at the given index.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetAlbumFatherCollection", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetAlbumFatherCollection(UInt64 qpId, UInt32 index, out uint father);
        #endregion

        #region 奇秀
        /// <summary>
        /// The roomId here is an unsigned 32-bit value, while qvQueryLanlarioRoomInfoP2 takes a 64-bit
        /// long room id.
        /// </summary>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryLanlarioRoomInfo(string platform, uint roomId, out qv_lanlario_room_info info);

        #endregion

        #region 游戏
        /// <summary>
        /// The info struct is passed by reference and filled in place for the given gameId.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvQueryGameInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryGameInfo(UInt32 gameId, ref qv_game_info info);

        /// <summary>
        /// The count is passed by reference. After the call it bounds the index used in
        /// qvGetRecommendGameInfo.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvQueryRecommendGameInfoList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryRecommendGameInfoList(UInt32 chnId, ref uint count);

        /// <summary>
        /// The index is a position within the count returned by qvQueryRecommendGameInfoList.
        /// </summary>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvGetRecommendGameInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecommendGameInfo(UInt32 index, out qv_game_info info);
        #endregion

        #region 剧集列表
        /// <summary>
        /// 获取剧集信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryEpisode(UInt64 qpId, UInt32 episodeId);

        /// <summary>
        /// 获取剧集信息
        /// </summary>
        /// <param name="albumQpId"></param>
        /// <param name="episodeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetEpisodeInfo(UInt64 albumQpId, UInt32 episodeId, out qv_episode_info info);
        /// <summary>
        /// 获取剧集详情
        /// </summary>
        /// <param name="episodeQpId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetEpisodeInfoWithQpId(UInt64 episodeQpId, out qv_episode_info info);

        /// <summary>
        /// 获取时间线剧集信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryEpisodeByDate(UInt64 qpId, UInt32 year,UInt32 month);
        /// <summary>
        /// 获取时间线剧集信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryBatchEpisodeByDate(UInt64 qpId);
        /// <summary>
        /// 按时间拉取时间线上剧集的总数
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetEpisodeCountByDate(UInt64 qpId, UInt32 year, UInt32 month, out uint count);

        /// <summary>
        /// 按索引获取指定年月的时间线剧集
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="episode"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetEpisodeByDate(UInt64 qpId, UInt32 year, UInt32 month, uint index, out qv_episode_info episode);
        #endregion

        #region 播放菜单
        /// <summary>
        /// 获取播放菜单项总数
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="count"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryTotalPlayMenuItemCount(UInt64 qpId, out uint count);

        /// <summary>
        /// 查询播放菜单项
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="queryCount"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryPlayMenuItems(UInt64 qpId, UInt32 queryCount,UInt32 startIndex = 0);
        /// <summary>
        /// 获取播放菜单项个数
        /// </summary>
        /// <param name="qpId"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPlayMenuItemCount(UInt64 qpId, out uint count);

        /// <summary>
        /// 获取播放菜单项
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="index"></param>
        /// <param name="info"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPlayMenuItem(UInt64 qpId, UInt32 index, out qv_play_menu_item info);
        #endregion

        #region 推荐项
        /// <summary>
        /// 获取推荐奇秀
        /// </summary>
        /// <param name="chnId"></param>
        /// <param name="albumId"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecommendLanlarioAbstract(UInt32 chnId, UInt32 albumId, out qv_lanlario_abstract info);

        /// <summary>
        /// 获取推荐游戏
        /// </summary>
        /// <param name="chnId"></param>
        /// <param name="gameId"></param>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecommendGameAbstract(UInt32 chnId, UInt32 gameId, out qv_game_abstract info);
        #endregion

        #region 通用接口-端内模式

        /// <summary>
        /// 查询页面导航数据(如果mode为推荐页，columnType只能传2；mode为分类页，columnType指定分类页，此时可以查询指定分类页的缓存)
        /// </summary>
        /// <param name="mode">页面类型</param>
        /// <param name="columnType">频道类型</param>
        /// <param name="forceFresh">1表示不读缓存立即请求</param>
        /// <param name="count"></param>
        /// <param name="haveCache"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryNavigateInfo(int mode, int columnType, int forceFresh, ref int count, ref int haveCache);

        /// <summary>
        /// 获取导航滚动子页面列表
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetColumnInfo(int columnType, out qv_column_info info);
        /// <summary>
        /// 获取子页面信息
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetColumnPageInfo(int columnType, int index, out qv_page_info info);

        /// <summary>
        /// 查询页面数据
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="pageId"></param>
        /// <param name="forceFresh"></param>
        /// <param name="info"></param>
        /// <param name="haveCache"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetQueryPageInfo(int mode, uint pageId, int forceFresh, out qv_page_info info, ref int haveCache);
        /// <summary>
        /// 查询页面指定ID推荐卡片数据
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPageCardInfo(UInt32 pageId, int index, IntPtr cardID, out qv_card_info info);

        /// <summary>
        /// 查询页面指定ID的推荐卡片中的指定索引入口数据
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="index"></param>
        /// <param name="entranceIndex"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetPageCardEntranceInfo(UInt32 pageId, int index, IntPtr cardID, int entranceIndex, out qv_entrance_info info);

        /// <summary>
        /// 设置奇秀线上推SDK传递的自定义信息
        /// </summary>
        /// <param name="extra_params"></param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvSetVRLanlarioExtraParams(ref qv_lanlario_vrbke_extra_params extra_params); 
        #endregion

        #region 通用接口-VR推荐页

        /// <summary>
        /// 拉取内容数据
        /// </summary>
        /// <param name="dataLayout">查询的数据类型，用某个QIYI_QUERY_DATA_LAYOUT_XXX宏定义表示</param>
        /// <param name="queryMode">查询方式，用某个QIYI_QUERY_MODE_XXX宏定义表示</param>
        /// <param name="key">标识，当查询方式为按ID查询时，key表示某个卡片ID，当查询方式为按类型查询时，key表示某个类型</param>
        /// <param name="isPageQuery">按是否翻页拉取数据</param>
        /// <param name="startIndex">起始下标，当isPageQuery=2时有效，如果小于0，则表示直接下一页，忽略startIndex；如果大于0，则底层先判断从startIndex开始的数据是否在缓存中，如果在，则返回，否则重新拉取，重新拉取后会重置startIndex为0，且该次不返回数据，需要再次查询</param>
        /// <param name="requestCount">请求的数量，>0时按照指定数量请求</param>
        /// <param name="queryCount">返回的数据数量，查询的数据类型包含多条数据时，返回请求的数量和底层已有数据中的最小值，否则返回查询类型的数据条数</param>
        /// <param name="haveCache">是否命中缓存，为0时表示未命中(非0表示命中)</param>
        /// <returns>接口调用结果，为0表示调用成功，返回非0则表示调用失败</returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryContents(int dataLayout, int queryMode, IntPtr key, int isPageQuery, int startIndex, int requestCount, int isForceFresh, ref qv_query_count queryCount, ref int haveCache);
        /// <summary>
        /// 获取一条多专辑评论卡片的专辑内容
        /// </summary>
        /// <param name="albumAbstract"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetContentAlbum(IntPtr key, int index, out qv_album_abstract albumAbstract);

        /// <summary>
        /// 获取一条多专辑评论卡片的奇秀内容
        /// </summary>
        /// <param name="lanlarioAbstract"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetContentLanlario(IntPtr key, int index, out qv_lanlario_abstract lanlarioAbstract);

        /// <summary>
        /// 获取一条多专辑评论卡片的游戏内容
        /// </summary>
        /// <param name="gameAbstract"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetContentGame(IntPtr key, int index, out qv_game_abstract gameAbstract);

        /// <summary>
        /// 获取一条多专辑评论卡片的VR直播抽象
        /// </summary>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <param name="lanlarioAbstract"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetContentLanlarioVrlive(string key, int index, out qv_lanlario_vrlive_abstract lanlarioAbstract);

        /// <summary>
        /// 获取一条多专辑评论卡片的公众Vlog直播抽象
        /// </summary>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <param name="lanlarioAbstract"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetContentLanlarioFolanch(string key, int index, out qv_lanlario_folanch_abstract lanlarioAbstract);

        /// <summary>
        /// 获取一条多专辑评论卡片的入口内容
        /// </summary>
        /// <param name="key"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetContentEntrances(IntPtr key, int index, out qv_entrance_info info);
        #endregion

        #region 端内VR推荐页
        /// <summary>
        /// 获取一条多专辑评论卡片的所属专辑
        /// </summary>
        /// <param name="albumId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRelatedAlbumAbstract(uint albumId, out qv_album_abstract info);
        /// <summary>
        /// 查询一般/影评/画推/直播卡片的专辑
        /// </summary>
        /// <param name="chnId"></param>
        /// <param name="qpId"></param>
        /// <param name="relatedAlbum"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryRelatedAlbumAbstracts(uint chnId, UInt64 qpId, ref qv_related_album relatedAlbum);

        /// <summary>
        /// 查询专辑剧集
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryRelatedEpisode(UInt64 qpId, UInt32 episodeId);

        /// <summary>
        /// 获取专辑剧集详细信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRelatedEpisodeInfo(UInt64 qpId, UInt32 episodeId, out qv_episode_info info);
        #endregion

        #region 搜索

        /// <summary>
        /// 获取该搜索关键字真实匹配的专辑数
        /// 联合搜VR、2D，暂定不做版本控制
        /// </summary>
        /// <param name="key"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetTotalSearchAlbumCount([MarshalAs(UnmanagedType.LPStr), In] string key, out qv_count count, uint isSaveKey = 1, int tabType = -1);

        /// <summary>
        /// 指定搜索关键字，接口会根据该关键字查询真实的匹配专辑；最多分页查询到200条，加上此类数据，查询条数超过200时，需要取最小值200，避免重复翻页
        /// 注意： 带http请求接口，底层会把key值转为URI用每次
        /// 联合搜VR、2D，暂定不做版本控制
        /// </summary>
        /// <param name="key"></param>
        /// <param name="queryCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvSearchAlbums([MarshalAs(UnmanagedType.LPStr), In] string key, uint queryCount, uint isSaveKey = 1, int tabType = -1);
        /// <summary>
        /// 获取搜索关键字对应的总匹配数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetSearchAlbumCount([MarshalAs(UnmanagedType.LPStr), In] string key, out qv_count count, int tabType = -1);
        /// <summary>
        /// 获取搜索关键字对应的内容信息
        /// </summary>
        /// <param name="albumId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetSearchAlbumAbstract([MarshalAs(UnmanagedType.LPStr), In] string key, uint albumId, out qv_album_abstract info, int tabType = -1);

        /// <summary>
        /// 获取搜索关键字数量
        /// 通过qvClearSearchKey接口才能清除历史搜索关键字(Index,0)
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetSearchKeyCount(out qv_count count);
        /// <summary>
        /// 查询指定索引的搜索关键字
        /// </summary>
        /// <param name="keyId"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetSearchKey(uint keyId, out qv_pchar_wrapper searchKey);
        /// <summary>
        /// 清除搜索关键字
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvClearSearchKey();

        /// <summary>
        /// 查询搜索热词
        /// 独立搜VR的使用，联合搜暂定不做版本控制
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQuerySearchHotWords(out uint count);

        /// <summary>
        /// 获取指定索引的搜索热词
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="hotWord"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetSearchHotWord(uint idx, out qv_pchar_wrapper hotWord);
        #endregion

        #region 记录
        /// <summary>
        /// 在本地存储上次使用者观看数据
        /// </summary>
        /// <param name="authcookie"></param>
        /// <param name="record"></param>
        /// <returns>0：接口调用成功；其他：失败</returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvSaveRecord(string authcookie, ref qv_record record);

        /// <summary>
        /// 同步本地播放记录到服务器
        /// </summary>
        /// <param name="authcookie"></param>
        /// <param name="ismpsync"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvSyncRecords(string authcookie, int ismpsync);

        /// <summary>
        /// 获取观看记录数量
        /// </summary>
        /// <param name="authcookie"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetTotalRecordAlbumAbstractCount(string authcookie, out qv_album_count count);

        /// <summary>
        /// 查询在线观看记录
        /// </summary>
        /// <param name="authcookie"></param>
        /// <param name="queryCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryRecordAlbumAbstracts(string authcookie, uint queryCount);

        /// <summary>
        /// 获取本地保存的观看记录数量
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecordAlbumAbstractCount(out qv_album_count count);

        /// <summary>
        /// 获取本地保存的观看记录专辑摘要
        /// </summary>
        /// <param name="albumId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecordAlbumAbstract(uint albumId, out qv_album_abstract info);

        /// <summary>
        /// 查询观看记录
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryRecordEpisode(UInt64 qpId, UInt32 episodeId, out qv_episode_count count);

        /// <summary>
        /// 获取观看记录剧集信息
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecordEpisodeInfo(UInt64 qpId, UInt32 episodeId, out qv_episode_info info);

        /// <summary>
        /// 获取剧集记录
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="episodeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetEpisodeRecord(UInt64 qpId, UInt32 episodeId, out qv_record info);

        /// <summary>
        /// 获取最近观看记录
        /// </summary>
        /// <param name="qpId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetLatestEpisodeRecord(UInt64 qpId, out qv_record info);
        #endregion

        #region 奇秀AA端接口

        /// <summary>
        /// 奇秀登录接口1
        /// </summary>
        /// <param name="common">构造过程中注意必须传奇秀的appName,appVersion,platform</param>
        /// <param name="authcookie"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvLanlarioLogin(ref qv_lanlario_p2_share_params common, string authcookie);


        /// <summary>
        /// 查询直播列表
        /// </summary>
        /// <param name="common"></param>
        /// <param name="isForceFresh"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryLanlarioRecommendLives(ref qv_lanlario_p2_share_params common, int isForceFresh, ref qv_int_value count);


        /// <summary>
        /// 获取VR直播信息
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="lanlarioAbstract">输出结果</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetLanlarioRecommendLive(int index, out qv_lanlario_reclive_abstract lanlarioAbstract, CallBackMarshal callback);

        /// <summary>
        /// 根据直播ID查询直播信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="roomId"></param>
        /// <param name="from_platform"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryLanlarioRoomInfoP2(ref qv_lanlario_p2_share_params common, long roomId, string from_platform, out qv_lanlario_room_info info);


        /// <summary>
        /// 观众列表
        /// </summary>
        /// <param name="common"></param>
        /// <param name="roomId"></param>
        /// <param name="requestCount"></param>
        /// <param name="queryCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryLanlarioRoomAudiences(ref qv_lanlario_p2_share_params common, long roomId, int requestCount, out qv_query_count queryCount);

        /// <summary>
        /// 查询指定下标观众头像信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="roomId"></param>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetLanlarioRoomAudience(ref qv_lanlario_p2_share_params common, long roomId, int index, out qv_audience_info info);


        /// <summary>
        /// 获取当前用户的鸡蛋信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="inventory"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryStarLightNum(ref qv_lanlario_p2_share_params common, string authcookie, out qv_star_intentory inventory);


        /// <summary>
        /// 给主播送鸡蛋
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="roomId"></param>
        /// <param name="toUid"></param>
        /// <param name="count"></param>
        /// <param name="remain"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGiveStarLight(ref qv_lanlario_p2_share_params common, string authcookie, long roomId, long toUid, int count, out qv_int_value remain);


        /// <summary>
        /// 查询是否关注主播
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="anchorId"></param>
        /// <param name="followed"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryFollowAnchorman(ref qv_lanlario_p2_share_params common, string authcookie, long anchorId, out qv_int_value followed);

        /// <summary>
        /// 关注或取消关注主播
        // onoff : 0 - cancel focus ; 1 - focus
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="anchorId"></param>
        /// <param name="onoff"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvFollowOnoffAnchorman(ref qv_lanlario_p2_share_params common, string authcookie, long anchorId, int onoff);

        /// <summary>
        /// 发弹幕
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="roomId"></param>
        /// <param name="comment"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvPublishComment(ref qv_lanlario_p2_share_params common, string authcookie, long roomId, string comment, out qv_pchar_wrapper msg);

        /// <summary>
        /// 查询是否登陆后是否关注一个主播
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="has_follows"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvUserHasFollows(ref qv_lanlario_p2_share_params common, string authcookie, out qv_int_value has_follows);

        /// <summary>
        /// 触达任务完成
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="taskid"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvCompleteGiftTask(ref qv_lanlario_p2_share_params common, string authcookie, int taskid);

        /// <summary>
        /// 获取礼物任务状态
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="task_status"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetGiftTaskStatus(ref qv_lanlario_p2_share_params common, string authcookie, out qv_gift_task_status task_status);

        /// <summary>
        /// 查询当前任务列表
        /// </summary>
        /// <param name="platform"></param>
        /// <param name="authcookie"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryLanlarioTasks(string platform, string authcookie, out qv_int_value count);

        /// <summary>
        /// 查询任务信息
        /// </summary>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetLanlarioTaskInfo(int index, out qv_lanlario_task_info info);

        /// <summary>
        /// 根据任务id查找任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetLanlarioTaskInfoPerTaskId(string taskId, out qv_lanlario_task_info info);

        /// <summary>
        /// 查询商品列表
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryExchangeProducts(out qv_int_value count);

        /// <summary>
        /// 查询商品信息
        /// </summary>
        /// <param name="index"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetExchangeProductInfo(int index, out qv_exchange_product_info info);

        /// <summary>
        /// 查询账户积分信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="scores"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryAccountScores(ref qv_lanlario_p2_share_params common, string authcookie, out qv_int_value scores);

        /// <summary>
        /// 查询用户角色信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="roomId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryUserRoleInfo(ref qv_lanlario_p2_share_params common, string authcookie, long roomId, out qv_user_role_info info);

        /// <summary>
        /// 领取任务奖励
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="taskId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetTaskReward(ref qv_lanlario_p2_share_params common, string authcookie, string taskId, out qv_pchar_wrapper msg);

        /// <summary>
        /// 兑换商品
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="productId"></param>
        /// <param name="fragmentId"></param>
        /// <param name="exchCode"></param>
        /// <param name="exchDesc"></param>
        /// <param name="remainedScores"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvExchangeProduct(ref qv_lanlario_p2_share_params common, string authcookie, string productId, int fragmentId, out qv_int_value exchCode, out qv_pchar_wrapper exchDesc, out qv_int_value remainedScores);

        /// <summary>
        /// 查询奖励任务是否可领
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="hasReward"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryTaskRewardNotGot(ref qv_lanlario_p2_share_params common, string authcookie, out qv_int_value hasReward);
        /// <summary>
        /// Buys the gift.
        /// </summary>
        /// <returns>The gift.</returns>
        /// <param name="common">Common.</param>
        /// <param name="authcookie">Authcookie.</param>
        /// <param name="byParam">Product, number, money type, receiver and room.</param>
        /// <param name="retCode">Ret code.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvBuyGiveGift(ref qv_lanlario_p2_share_params common, IntPtr authcookie, ref qv_buy_give_param byParam, out qv_int_value retCode);

        /// <summary>
        /// 查询购买/赠送的礼物列表
        /// </summary>
        /// <returns>The buy gift list.</returns>
        /// <param name="common">Common.</param>
        /// <param name="roomId">Room identifier.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryBuyGiftList(ref qv_lanlario_p2_share_params common, long roomId);
        /// <summary>
        /// 查询礼物信息
        /// </summary>
        /// <returns>The buy gift info.</returns>
        /// <param name="giftType">Gift type.0：全服 1：周星 2：私有 3：虚拟</param>
        /// <param name="index">Index.</param>
        /// <param name="info">Info.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetBuyGiftInfo(int giftType, int index, ref qv_lanlario_gift_buy info);

        /// <summary>
        /// 查询背包礼物列表
        /// </summary>
        /// <returns>The package gift list.</returns>
        /// <param name="common">Common.</param>
        /// <param name="authcookie">Authcookie.</param>
        /// <param name="count">Count.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryPackageGiftList(ref qv_lanlario_p2_share_params common, IntPtr authcookie, ref qv_int_value count);

        /// <summary>
        /// 查询背包礼物信息
        /// </summary>
        /// <returns>The package gift info.</returns>
        /// <param name="index">Index.</param>
        /// <param name="info">Info.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetPackageGiftInfo(int index, ref qv_lanlario_gift_package info);

        /// <summary>
        /// 查询特效url
        /// </summary>
        /// <returns>The gift product effect name.</returns>
        /// <param name="common">Common.</param>
        /// <param name="productId">Product identifier.</param>
        /// <param name="num">Number.</param>
        /// <param name="url">URL.</param>
        /// <param name="updateTime">Update time.</param>
        /// <param name="bUpdate">If set to <c>true</c> b update.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvGetEffectUrl(ref qv_lanlario_p2_share_params common, IntPtr productId, int num, ref qv_pchar_wrapper url, ref qv_int64_value updateTime, int bUpdate);
        /// <summary>
        /// 查询奇豆余额
        /// </summary>
        /// <returns>The qi dou quantity.</returns>
        /// <param name="common">Common.</param>
        /// <param name="authcookie">Authcookie.</param>
        /// <param name="info">Info.</param>
        [DllImport(QV_DLL_NAME)]
        public static extern int qvQueryQiDouRemainder(ref qv_lanlario_p2_share_params common, IntPtr authcookie, ref qv_int_value info);

        /// <summary>
        /// 查询钱包账户总览信息
        /// </summary>
        /// <param name="common"></param>
        /// <param name="authcookie"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, EntryPoint = "qvQueryWalletAccountInfo")]
        public static extern int qvQueryWalletAccountInfo(ref qv_lanlario_p2_share_params common, string authcookie, out qv_lanlario_wallet_account_info info);
        #endregion

        #region 头显
        /// <summary>
        /// 获取一体机厂商列表的总数量
        /// </summary>
        /// <param name="hdmCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetTotalHeadDisplayManufactureCount(out qv_count hdmCount);

        /// <summary>
        /// 查询一体机厂商列表
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryHeadDisplayManufactures();

        /// <summary>
        /// 获取一体机厂商列表数量
        /// </summary>
        /// <param name="hdmCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayManufactureCount(out qv_count hdmCount);

        /// <summary>
        /// 获取一体机厂商列表数据
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayManufactureAbstract(uint hdmIndex, out qv_head_display_manufacture_abstract info);

        /// <summary>
        /// 获取总推荐一体机厂商下适配列表数量
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecommendHeadDisplayAdaptCount(out qv_count rhdaCount);

        /// <summary>
        /// 获取指定总推荐一体机厂商下适配列表数据
        /// </summary>
        /// <param name="rhdaIndex"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetRecommendHeadDisplayAdaptAbstract(uint rhdaIndex, out qv_head_display_adapt_abstract info);

        /// <summary>
        /// 获取一体机配套头显购买页
        /// </summary>
        /// <param name="buyUrl"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayAdaptBuyUrl(out qv_pchar_wrapper buyUrl);

        /// <summary>
        /// 获取指定厂商下适配列表的总数量
        /// </summary>
        /// <param name="manufactureId"></param>
        /// <param name="hdaCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetTotalHeadDisplayAdaptCount(uint manufactureId, out qv_count hdaCount);

        /// <summary>
        /// 查询指定厂商下的适配机型列表
        /// </summary>
        /// <param name="manufactureId"></param>
        /// <param name="queryCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryHeadDisplayAdapts(uint manufactureId, uint queryCount);

        /// <summary>
        /// 获取所有厂商下适配机型列表的数量
        /// </summary>
        /// <param name="manufactureId"></param>
        /// <param name="hdaCount"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayAdaptCount(uint manufactureId, out qv_count hdaCount);

        /// <summary>
        /// 查询指定机型的摘要信息
        /// </summary>
        /// <param name="manufactureId"></param>
        /// <param name="hdaIndex"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayAdaptAbstract(uint manufactureId, uint hdaIndex, out qv_head_display_adapt_abstract info);

        /// <summary>
        /// 查询指定机型的详细信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHeadDisplayAdaptInfo(uint id, out qv_head_display_adapt_info info);

        /// <summary>
        /// 设备硬件自检接口
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="hsc"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetHardwareSelfCheckInfo(ref qv_hardware_self_check_params parameters, out qv_hardware_self_check_info hsc);
        #endregion

        #region 影院 
        /// <summary>
        ///  查询影院列表
        /// </summary>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvQueryMovieHallAbstractList();

        /// <summary>
        /// 获取影院列表的总数量
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetTotalMovieHallAbstractCount(out qv_count count);
        /// <summary>
        /// 获取影院列表的数量
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMovieHallAbstractCount(out qv_count count);

        /// <summary>
        /// 获取影院数据摘要信息
        /// </summary>
        /// <param name="movieHallId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        [DllImport(QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int qvGetMovieHallAbstract(uint movieHallId, out qv_movie_hall_abstract info);
        #endregion

        #region 数据结构

        /// <summary>
        /// 可购买礼物信息
        /// </summary>
        public struct qv_lanlario_gift_buy
        {
            /// <summary>
            /// These three IntPtr fields receive native strings. The string fields below are only
            /// filled when MarshalData is called.
            /// </summary>
            public IntPtr namePtr;
            /// <summary>
            /// Native string pointer that MarshalData copies into pic_png.
            /// </summary>
            public IntPtr pic_pngPtr;
            /// <summary>
            /// Native string pointer that MarshalData copies into pic.
            /// </summary>
            public IntPtr picPtr;
            /// <summary>
            /// Price fields are float here, while qv_lanlario_gift_package uses an int price.
            /// </summary>
            public float price;
            public float discount_price;
            /// <summary>
            /// The int fields from here on map one-to-one onto native ints. Their order sets their
            /// offsets, so reordering or inserting a field shifts every later value.
            /// </summary>
            public int product_id;
            public int product_type;
            /// <summary>
            /// Int flag from the library, not a bool; compare it with 0.
            /// </summary>
            public int is_weekstar;
            public int sub_type;
            public int is_virtual_dressing;
            public int effect_num;
            /// <summary>
            /// With the default sequential layout, these string fields also take pointer-sized
            /// slots after effect_num in the marshalled struct. Keeping them last leaves the
            /// earlier offsets unchanged.
            /// </summary>
            public string name;
            public string pic_png;
            public string pic;

            /// <summary>
            /// Copies the three pointed-to strings into managed strings. Call it only after
            /// qvGetBuyGiftInfo has returned 0 and filled the pointers; before that they are
            /// whatever the struct was initialised with.
            /// </summary>
            public void MarshalData()
            {
                // Done per field, so the managed copies stay readable even after the library later
                // reuses or frees its buffers.
                name = StringUtil.GetString(namePtr);
                pic_png = StringUtil.GetString(pic_pngPtr);
                pic = StringUtil.GetString(picPtr);
            }
        }

        /// <summary>
        /// 背包礼物信息
        /// </summary>
        public struct qv_lanlario_gift_package
        {
            /// <summary>
            /// Native string pointers filled by qvGetPackageGiftInfo. The managed strings below
            /// only become usable after MarshalData runs.
            /// </summary>
            public IntPtr entity_pic2Ptr;
            public IntPtr entity_namePtr;
            /// <summary>
            /// The int fields map to native ints in this exact order. Reordering them changes which
            /// value lands where.
            /// </summary>
            public int total_num;
            public int effect_num;
            /// <summary>
            /// The price here is an int, unlike the float prices in qv_lanlario_gift_buy.
            /// </summary>
            public int price;
            public int product_id;
            /// <summary>
            /// Placed after the native fields so that the layout of the native part stays
            /// unchanged.
            /// </summary>
            public string entity_pic2;
            public string entity_name;

            /// <summary>
            /// Call it after qvGetPackageGiftInfo has returned 0. It copies both native strings
            /// into managed fields.
            /// </summary>
            public void MarshalData()
            {
                entity_pic2 = StringUtil.GetString(entity_pic2Ptr);
                entity_name = StringUtil.GetString(entity_namePtr);
            }
        }

        /// <summary>
        /// 购买/赠送礼物参数
        /// </summary>
        public struct qv_buy_give_param
        {
            /// <summary>
            /// The field order toUid, productId, num, moneyType, roomId is the layout the library
            /// reads through the ref parameter, so it must not be reordered.
            /// </summary>
            public long toUid;
            /// <summary>
            /// This is a raw pointer, so the caller must place a native string here and keep it
            /// alive until qvBuyGiveGift returns.
            /// </summary>
            public IntPtr productId;
            /// <summary>
            /// The number of gifts to buy or give.
            /// </summary>
            public int num;
            /// <summary>
            /// An int code choosing the currency, passed through as-is.
            /// </summary>
            public int moneyType;
            /// <summary>
            /// A 64-bit room id, the same width as roomId in the other live-room calls.
            /// </summary>
            public long roomId;
        }

        /// <summary>
        /// Wraps a single long so qvGetEffectUrl can take it by reference as a struct. Initialise
        /// it before the call, because it is passed by ref, not out.
        /// </summary>
        public struct qv_int64_value
        {
            /// <summary>
            /// A 64-bit value; for example, qvGetEffectUrl uses it for updateTime.
            /// </summary>
            public long value;
        }

        #endregion

    }
}
