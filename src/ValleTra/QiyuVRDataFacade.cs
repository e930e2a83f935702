/*
 * Structs laid out sequentially to match native memory for interop: values read from native code
 * and parameters passed to it. Native strings arrive as IntPtr fields that callers must read
 * themselves, while parameter structs mostly use LPStr string fields the marshaller copies to ANSI
 * for the duration of a call. Optional values are wrapped in field structs pairing the data with a
 * validity flag. Field order, types and sizes define the layout, so any reorder, insertion or type
 * change must be matched exactly by the native definition.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
	/// <summary>
	/// String value paired with an int validity flag; CharSet.Ansi changes nothing here since the
	/// struct has no string or char field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_string_field_
	{
		/// <summary>
		/// SysInt keeps data pointer-sized: 4 bytes in a 32-bit process, 8 in a 64-bit one.
		/// </summary>
		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr data;

		/// <summary>
		/// Tells the native side whether data was filled in; qv_barrage_info notes that an unset
		/// add_time falls back to server time.
		/// </summary>
		public int is_field_valid;
	}

	/// <summary>
	/// Same int-flag pattern for an unsigned 32-bit value; it marshals to 8 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_uint32_field_
	{
		public UInt32 data;

		public int is_field_valid;
	}

	/// <summary>
	/// Variant with a bool flag; the marshaller maps bool to a 4-byte integer by default, so it
	/// still marshals to 8 bytes and the native flag must be 4 bytes wide.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_uint32_field
	{
		public UInt32 data;

		public bool is_field_valid;
	}

	/// <summary>
	/// Bool-flag string variant: pointer plus 4-byte flag is 8 bytes in a 32-bit process and 16 in
	/// a 64-bit one after tail padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_string_field
	{
		public IntPtr data;

		public bool is_field_valid;
	}

	/// <summary>
	/// Like qv_channel_count, qv_tag_count and the other one-field wrappers, this lets a lone value
	/// travel as a struct, for instance by reference through CallBackMarshal&lt;T&gt;.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_count
	{
		public UInt32 count;
	}

	/// <summary>
	/// Two signed query counters followed by an unsigned server count, 12 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_query_count
	{
		public int curQueriedCount;

		public int allQueriedCount;

		public UInt32 serverCount;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_channel_count
	{
		public UInt32 count;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_tag_count
	{

		public UInt32 count;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_album_count
	{

		public UInt32 count;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_related_album
	{

		public UInt32 count;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_episode_count
	{

		public UInt32 count;

	}

	/// <summary>
	/// In a 64-bit process resId gets 4 padding bytes before the name pointer, giving offsets 0, 8,
	/// 16 and 20 and 24 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_vertical_res_info
	{

		public UInt32 resId;

		public IntPtr name;

		public UInt32 module;

		public UInt32 count;
	}

	/// <summary>
	/// Single pointer field; reading the message behind it is up to the caller.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_status_description
	{

		public IntPtr msg;

	}

	/// <summary>
	/// Ten pointer-sized fields, 80 bytes in a 64-bit process, embedded twice by value in
	/// qv_content_buy_info.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_content_buy_data
	{
		public IntPtr code;

		public IntPtr price;

		public IntPtr originPrice;

		public IntPtr type;
		public IntPtr payUrl;
		public IntPtr pid;
		public IntPtr name;
		public IntPtr period;
		public IntPtr periodUnit;
		public IntPtr serviceCode;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_content_buy_info
	{

		public IntPtr msg;

		public IntPtr supportVodCoupon;

		public IntPtr couponType;

		public IntPtr vodCouponCount;

		public IntPtr leftCoupon;

		public IntPtr useUrl;

		public IntPtr virtualCoin;

		public IntPtr personalTip;

		public IntPtr promotionTip;

		public IntPtr vodCouponTipType;
		/// <summary>
		/// dataNum precedes exactly two inline data slots, so the layout has room for no more than
		/// two entries.
		/// </summary>
		public UInt32 dataNum;

		public qv_content_buy_data data1;

		public qv_content_buy_data data2;

		public IntPtr area;

		public UInt32 vipType;

		public UInt32 contentCategory;

		/// <summary>
		/// A 4-byte integer in the native layout under default bool marshalling.
		/// </summary>
		public bool hasValidCoupon;

		public UInt32 contentChannel;

		public IntPtr serverTime;
	}

	/// <summary>
	/// Album summary in native layout; UiAlbumAbstract holds same-named managed fields for most
	/// members, with strings where these hold pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_album_abstract
	{

		/// <summary>
		/// qpId is a UInt64 aligned to offset 8, so 4 padding bytes follow chnId.
		/// </summary>
		public UInt32 chnId;                // 0, channel id: 电影,电视剧,动漫,综艺

		public UInt64 qpId;                 // 10001001, 专辑id

		public IntPtr name;                   // 射雕英雄传, 专辑名称

		public IntPtr shortName;              // ShotName, 专辑短名称

		public Int32 type;                  // 0, 专辑类型: 0 表示专辑, 2 表示电影剧集
		public Int32 source;                // 8, 数据来源, 第三方接入

		public IntPtr pic;                    // 专辑海报图

		public IntPtr tvPic;                  // tv海报

		public IntPtr resPic;                 // res海报

		public IntPtr verticalPic;            // 垂直海报

		public IntPtr panoPic;                // 全景海报

		public UInt32 panoType;                // 0, 全景类型

		public UInt32 videoType;               // 0, 视频类型

		public UInt32 renderingType;           // 0, 渲染类型

		public UInt32 tvCount;                // 0, 分集数

		public IntPtr topicMovieHallIdPtr;    // 海报影院

		public IntPtr topicDynamicHallIdPtr;    // 动态影厅id

		public IntPtr payMark;                // VIP, 专辑付费类型 // ONLY_VIP (点播VIP) / VIP (VIP) / VIPTVOD (点播vip) / VIPTVODDIS (特殊点播vip) / PPC (付费) / FREE (免费)

		public UInt32 is3D;                   // 是否3D视频

		public Int32 typeof3D;               // 3D视频类型: 0:2D, 1:竖版3D, 2:横版3D

		public UInt32 len;                    // 视频时长, 单位: 秒

		public IntPtr score;                  // 9.8, 评分

		public IntPtr time;                   // 2017-12-04, 视频上线时间

		public UInt64 ugcUploaderId;          // Ugc上传者Id

		public IntPtr icon;                   // Ugc上传者Icon

		public IntPtr nickname;               // Ugc上传者name

		/* Live属性 */
		public UInt32 isLive;                        // 此资源是否是直播, 
		public UInt64 liveStartPlayTime;             // 专辑关联的直播开播的时间点
		public UInt64 liveStopPlayTime;              // 专辑关联的直播结束时间
		public UInt64 liveMaxPlayBackPeriod;         // 专辑关联的直播回放持续时间
		public UInt64 liveVodId;					 // 专辑关联的直播点播id
		public UInt64 liveChnId;					 // 专辑关联的直播频道id
		public IntPtr liveFOV;						 // 专辑关联的直播广角字符串

		public IntPtr movieHallID;                   // movieHall独立ID，与AlbumID无关联性。
		public IntPtr liveModels;                     // 专辑关联的直播模式：暂时有“WATCH_MODE”和“PARTICIPATION_MODE”两种。
		/* Live属性 */

		/* 画中画属性 */
		public UInt64 roomId;					    // 关联到当前视频的房间id
		/// <summary>
		/// shouldDisplay and isEnable correspond to UiAlbumAbstract.roomShouldDisplay and
		/// roomIsEnable, both int there.
		/// </summary>
		public Int32 shouldDisplay;             // 当前视频房间是否下线
		public Int32 isEnable;                  // 当前视频房间是否被封禁
		/* 画中画 */

		/* 聊天属性 */
		public IntPtr chatRights;                    // "chatRights":{"download":0}
		/* 聊天属性 */

		/* 彈幕 */
		public Int32 isSendFake;						// 标识是否发送彈幕下發fake彈幕
		public Int32 showPopups;						// 标识是否弹窗显示col帮助页
		/* 彈幕 */

		public IntPtr models;                    // 专辑关联的模型: MSG, RP(迁移"latesttime"审核)

		public IntPtr promptDesc;                // 预告下线的文案描述

		public UInt32 episodesNum;               // 集的总数, 剧集有多个

		public UInt32 tvsets;                    // 资源上传数

		public IntPtr latesttime;                // 2018-03-03 18:42, 专辑最新时间

		public Int32 isDown;                   // 此资源是否可下载, 
		public UInt32 isInteract;                     // 互动视频标记位, "isi"
		public UInt64 onlineTime;					  // 上线时间
		public Int32 albumSourceType;    // 数据来源，1从订阅走，0:归类为服务器圈，-1为历史，-2搜索,-10000:代表视频链接接入的日常
		public Int32 isSubscribe;

		/// <summary>
		/// freetime, offtime and trailers close the struct and have ulong counterparts of the same
		/// names in UiAlbumAbstract.
		/// </summary>
		public UInt64 freetime;						// 免费总播放时间
		public UInt64 offtime;						// 下架时长
		public UInt64 trailers;						// 预告片数量
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_jump_cfg
	{
		public Int64 pageId;

		public IntPtr displayName;
	}

	/// <summary>
	/// Wraps one pointer so a bare string pointer can travel as a struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_pchar_wrapper
	{
		public IntPtr pchar;
	}

	/// <summary>
	/// hotPatchable marshals as a 4-byte integer, so name, flag and version take 16 bytes in a
	/// 64-bit process.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_asset_info
	{
		public IntPtr name;

		public bool hotPatchable;

		public UInt32 version;


	}

	/// <summary>
	/// Thirteen feature switches, each bool marshalled as a 4-byte integer, so Marshal.SizeOf
	/// reports 52 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_dynamic_config
	{

		public bool blue_tooth_api;

		public bool iap_test_mode_disable;

		public bool video_download;

		public bool local_video;

		public bool ios_album_video;

		public bool welcome_picture;

		public bool high_quality_asset_bundle;

		public bool movie_hall;

		public bool yuv_gpu_conversion;

		public bool media_surface_based_gles2;

		public bool game_dist;

		public bool async_image_decoding;

        public bool eye_buffer;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct qv_BackGround
	{
		public IntPtr bgPicPtr;
		public IntPtr bgColorPtr;
		public IntPtr urlPtr;
		public IntPtr bgColorSystemPtr;

	}

	/// <summary>
	/// Each LPStr string is copied to an ANSI buffer for the call and freed afterwards, and a null
	/// string becomes a null pointer; native code must copy any value it keeps.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_init_param
	{

		[MarshalAs(UnmanagedType.LPStr)]
		public string path;

		[MarshalAs(UnmanagedType.LPStr)]
		public string certPath;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mac;

		[MarshalAs(UnmanagedType.LPStr)]
		public string dev_id;

		[MarshalAs(UnmanagedType.LPStr)]
		public string version;

		[MarshalAs(UnmanagedType.LPStr)]
		public string uuid;

		/// <summary>
		/// In a 64-bit process this UInt32 sits between pointers, so 4 padding bytes follow it.
		/// </summary>
		public UInt32 client_type;

		[MarshalAs(UnmanagedType.LPStr)]
		public string devid_passport;

		[MarshalAs(UnmanagedType.LPStr)]
		public string dev_name;

		[MarshalAs(UnmanagedType.LPStr)]
		public string agent_type;

		[MarshalAs(UnmanagedType.LPStr)]
		public string ptid;

		public UInt32 dbg_mode;

		public UInt32 retry_count;

		public Int32 log_mode;

		public Int32 log_level;

	    public UInt32 devRegTime;
    }

	/// <summary>
	/// Marshalled size is 88 bytes: 4 padding bytes follow chnId and another 4 follow stream so
	/// that qpId and tvId land on offsets 8 and 56.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_record
	{
		public UInt32 chnId;          // 频道id

		public UInt64 qpId;           // 专辑id

		public UInt32 episodeId;      // 分集num

		/// <summary>
		/// The watch time is stored as six separate UInt32 parts rather than one timestamp.
		/// </summary>
		public UInt32 year;
		public UInt32 month;
		public UInt32 day;            // 观看记录时间点
		public UInt32 hour;
		public UInt32 minute;
		public UInt32 second;

		public UInt32 cur_play_timestamp;             // 播放进度，单位为s

		public UInt32 stream;                         // 最后一次清晰度选择

		public UInt64 tvId;                           // 视频tvid

		public UInt64 reserved01;                     // 保留字段

		public UInt64 reserved02;                     // 保留字段

		public UInt64 reserved03;                     // 保留字段
	}

	/// <summary>
	/// Barrage parameters mixing LPStr strings, plain numbers and optional qv_uint32_field_ and
	/// qv_string_field_ values whose int flags mark which ones were set.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_barrage_info
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string authcookie;

		public UInt32 channelid;

		public Int64 tvid;

		[MarshalAs(UnmanagedType.LPStr)]
		public string udid;

		[MarshalAs(UnmanagedType.LPStr)]
		public string content;

		[MarshalAs(UnmanagedType.LPStr)]
		public string qypid;

		public UInt32 appid;

		public UInt32 play_time;  // (单位为毫秒)	视频播放时间点

		public qv_uint32_field_ add_time;   // 添加时间 (如果未赋值，取服务器时间)

		public qv_uint32_field_ font;       // 字体

		/// <summary>
		/// color is the one optional string; its data is an IntPtr, so the caller must supply and
		/// keep alive the native string memory until the call returns.
		/// </summary>
		public qv_string_field_ color;      // 字体颜色

		public qv_uint32_field_ opacity;    // 不透明度

		public qv_uint32_field_ background; // (非必填项，CPP侧赋默认值255)

		public qv_uint32_field_ avatar;     // 头像 (非必填项，CPP侧赋默认值)

		public qv_uint32_field_ albumid;    // (必填项，不填就不是当前视频的弹幕项)

		public qv_uint32_field_ contentType;// (为视频类型，可以赋VR或3D)

		public Int32 isSendLocation;      // 是否发送位置

		public double vrx;                // VR位置

		public double vry;                //

		public double vrz;                //
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct qv_int_value
	{
		public int intValue;
	}

	/// <summary>
	/// timestamp is a signed 32-bit int, so it cannot exceed 2147483647.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_system_time
	{
		public int timestamp;
	}

	/// <summary>
	/// Eight bool-flag string fields; a default instance has every flag false and every pointer
	/// zero, so each field to send needs both set.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_content_buy_params
	{

		public qv_string_field aid;

		public qv_string_field platform;

		public qv_string_field version;

		public qv_string_field cid;

		public qv_string_field testMode;

		public qv_string_field app_version;

		public qv_string_field app_type;

		public qv_string_field lang;
	}

	/// <summary>
	/// Holds one qv_batch_authent_info_item inline after the message pointer, so only a single item
	/// fits.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_batch_authent_info
	{

		public IntPtr msg;


		public qv_batch_authent_info_item batchAuthentInfoItem;

	}

	[StructLayout(LayoutKind.Sequential)]
	public struct qv_batch_authent_info_item
	{

		public IntPtr aid;

		public UInt32 subscribe;

		public UInt32 is_valid;
	}

	/// <summary>
	/// No MarshalAs is given, so these strings follow the struct's default Ansi character set and
	/// marshal as LPStr like the fields marked elsewhere.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_batch_authent_params
	{
		public string aids;

		public string platform;

		public string identification;
	}

	/// <summary>
	/// bool, int and pointer give 16 bytes per item in a 64-bit process, with the bool widened to
	/// 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_hardware_self_check_info_item
	{
		public bool is_valid;

		public int result;

		public IntPtr msg;
	}

	/// <summary>
	/// Twelve inline result items named like the twelve value and flag pairs in
	/// qv_hardware_self_check_params.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_hardware_self_check_info
	{
		public qv_hardware_self_check_info_item platform;

		public qv_hardware_self_check_info_item gyro;

		public qv_hardware_self_check_info_item screenSize;

		public qv_hardware_self_check_info_item screenResolution;

		public qv_hardware_self_check_info_item screenDensity;

		public qv_hardware_self_check_info_item cpuMHz;

		public qv_hardware_self_check_info_item cpuCore;

		public qv_hardware_self_check_info_item GPU;

		public qv_hardware_self_check_info_item sysMemory;

		public qv_hardware_self_check_info_item displayMemory;

		public qv_hardware_self_check_info_item sysVersion;

		public qv_hardware_self_check_info_item phoneModel;
	}

	/// <summary>
	/// Each value is followed by its own bool validity flag, each marshalled as 4 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_hardware_self_check_params
	{
		public IntPtr platform;
		public bool is_platform_valid;

		public UInt32 gyro;
		public bool is_gyro_valid;

		/// <summary>
		/// screenSize is the only float value among the pairs.
		/// </summary>
		public float screenSize;
		public bool is_screenSize_valid;

		public IntPtr screenResolution;
		public bool is_screenResolution_valid;

		public UInt32 screenDensity;
		public bool is_screenDensity_valid;

		public UInt32 cpuMHz;
		public bool is_cpuMHz_valid;

		public UInt32 cpuCore;
		public bool is_cpuCore_valid;

		public UInt32 GPU;
		public bool is_GPU_valid;

		public UInt32 sysMemory;
		public bool is_sysMemory_valid;

		public UInt32 displayMemory;
		public bool is_displayMemory_valid;

		public IntPtr sysVersion;
		public bool is_sysVersion_valid;

		public IntPtr phoneModel;
		public bool is_phoneModel_valid;
	}

	/// <summary>
	/// qpid is a UInt64 at the end, so the struct size rounds up to a multiple of 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_medal_table_info
	{
		public int entity_id;

		public UInt32 order;

		public IntPtr platform;

		public UInt32 medal_table_ranking;

		public IntPtr medal_table_country;

		public IntPtr medal_table_flag_icon;

		public UInt32 medal_table_gold_no;

		public UInt32 medal_table_silver_no;

		public UInt32 medal_table_bronze_no;

		public UInt32 medal_table_medal_no;

		public UInt32 medal_table_is_pinned;

		public UInt64 qpid;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_medal_table_update_time
	{
		public UInt64 time;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_medal_table_count
	{

		public UInt32 count;

	}

	/// <summary>
	/// Mixes Int32, Int64, a 16-bit business_type and LPStr strings; in a 64-bit process 6 padding
	/// bytes follow business_type before url.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_video_give_liks
	{

		public Int32 type;

		public Int64 dataid;

		public Int64 albumid;

		public Int32 action;

		[MarshalAs(UnmanagedType.LPStr)]
		public string flashuid;

		[MarshalAs(UnmanagedType.LPStr)]
		public string userid;

		[MarshalAs(UnmanagedType.LPStr)]
		public string callback;

		[MarshalAs(UnmanagedType.LPStr)]
		public string appid;

		public short business_type;


		[MarshalAs(UnmanagedType.LPStr)]
		public string url;

		[MarshalAs(UnmanagedType.LPStr)]
		public string ft_value;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_sp;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_istr;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_sm;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_imei;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_lgt;

		[MarshalAs(UnmanagedType.LPStr)]
		public string wsc_ltt;
	}

	/// <summary>
	/// score is a 4-byte float between Int64 fields, so 4 padding bytes follow it and the struct
	/// marshals to 40 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_video_info_updown
	{

		public Int64 dataId;

		public float score;

		public Int64 qpId;

		public UInt32 down;

		public Int32 type;

		public Int32 voters;

		public UInt32 up;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_sync_info
	{

		public Int32 loginSwitch;

	}
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_star_intentory
	{

		public Int32 starNum;

		public Int32 starLimitNum;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_gift_task_status
	{

		public Int32 task1;

		public Int32 task2;

		public Int32 getGiftBag;

	}


	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_bs_colud_ctrl_info
	{

		public Int32 inputBoxEnable;

		public Int32 contentDisplayEnable;

	}
	/// <summary>
	/// Model is explicitly LPStr, so it marshals as a single ANSI pointer despite no CharSet.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct qv_CustomData
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string Model;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_device_parameter
	{

		public float width;

		public float height;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_ticket_info
	{

		public IntPtr ticket;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_plugin_ad
	{

		public IntPtr link;

		public IntPtr pic;

	}

	/// <summary>
	/// 41 optional fields: 36 bool-flag strings plus category_id, rt1, rt2, qq and post_code as
	/// bool-flag UInt32 values; a default instance has every flag false.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_feedback_info
	{

		public qv_string_field ticket;

		public qv_string_field entry_class;

		public qv_string_field fb_class;

		public qv_string_field qypid;

		public qv_string_field ip;

		public qv_string_field user_agent;

		public qv_string_field ie_version;

		public qv_string_field email;

		public qv_string_field content;

		public qv_string_field phone;

		public qv_string_field uplevel_url;

		public qv_string_field v_id;

		public qv_string_field v_title;

		public qv_string_field flash_sound;

		public qv_string_field flash_version;

		public qv_string_field record;

		public qv_string_field speed_test;

		public qv_string_field player_version;

		public qv_uint32_field category_id;

		public qv_string_field isp;

		public qv_string_field login_email;

		public qv_string_field city;

		public qv_string_field province;

		public qv_string_field country;

		public qv_string_field input_city;

		public qv_string_field input_province;

		public qv_string_field input_country;

		public qv_string_field input_isp;

		public qv_string_field feedbackContent;

		public qv_uint32_field rt1;

		public qv_uint32_field rt2;

		public qv_string_field doc_id;

		public qv_string_field user_id;

		public qv_string_field fb_selfclass;

		public qv_string_field fb_applog;

		public qv_string_field format;

		public qv_string_field device_name;
        public qv_uint32_field qq;
        public qv_uint32_field post_code;
        public qv_string_field qyid;
        public qv_string_field net_state;
    }

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_passport_security
	{
		public IntPtr dfp;
		public IntPtr ua;
	}

	/// <summary>
	/// Fields correspond to the qx-prefixed fields of UiAlbumAbstract; live_platform as int and
	/// livePlatform as UInt32 are two separate fields there too.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_lanlario_abstract
	{
		public UInt64 userId;
		public IntPtr nickName;
		/// <summary>
		/// roomId is UInt32 here and in qxRoomId, while qv_album_abstract.roomId is UInt64.
		/// </summary>
		public UInt32 roomId;
		public UInt32 isLive;
		public UInt32 isFullLive;
		public UInt32 totalNum;
		public IntPtr flv;
		public int isVrAnchor;
		public IntPtr userIcon;
		public int live_platform;
		public UInt32 livePlatform;
		public IntPtr liveImagePtr;
		public IntPtr liveImage11;
		public IntPtr recImage11;
		public IntPtr liveImage34;
		public IntPtr imageWideBig;
		public IntPtr imageSquareBig;
		public IntPtr imageSquareSmall;
		public IntPtr recImage34;
		public IntPtr categoryName;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_lanlario_vrbke_extra_params
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string platform;

		[MarshalAs(UnmanagedType.LPStr)]
		public string authcookie;

	}

	/// <summary>
	/// time is a signed 64-bit value right after one pointer, so it stays 8-byte aligned without
	/// padding in a 64-bit process.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct qv_lanlario_p2_share_params
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string platform;

		public Int64 time;

		[MarshalAs(UnmanagedType.LPStr)]
		public string netstat;

		[MarshalAs(UnmanagedType.LPStr)]
		public string ua;

		[MarshalAs(UnmanagedType.LPStr)]
		public string dfp;

	}
    
}
