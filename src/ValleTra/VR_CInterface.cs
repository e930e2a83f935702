// generated from header file VR_CInterface.h, do not edit directly

namespace ValleTra
{
	public class QvBsRateType 
	{
		public const int QV_BS_RATE_SMOOTH = 1;		// smooth
		public const int QV_BS_RATE_HD = 2;			// high definition
		public const int QV_BS_RATE_720P = 4;			// 720p
		public const int QV_BS_RATE_1080P = 5;		// 1080p
		public const int QV_BS_RATE_4K = 10;			// 4K
	}

	public class QvLogMode 
	{
		public const int QV_LOG_MODE_NONE = 0;
		public const int QV_LOG_MODE_CONSOLE = 1;
		public const int QV_LOG_MODE_FILE = 2;
		public const int QV_LOG_MODE_HYBRID = 3;
	}

	public class QvLogLevel 
	{
		public const int QV_LOG_LEVEL_VERBOSE = 1;
		public const int QV_LOG_LEVEL_DEBUG = 2;
		public const int QV_LOG_LEVEL_INFO = 3;
		public const int QV_LOG_LEVEL_WARNING = 4;
		public const int QV_LOG_LEVEL_ERROR = 5;
	}

	public class QvUserAccountType {
		public const int QV_USER_ACCOUNT_NORMAL = 0;
		public const int QV_USER_ACCOUNT_DEVICE = 1;
	}

	public class QvDynamicConfigAttribute{
		public const int QV_QQ_KEY_ANDROID = 0;
        public const int QV_QQ_KEY_IOS = 1;
	}

	public class QvGiftTask {
		public const int QV_GIFT_BAG = 0;
		public const int QV_GIFT_TASK1 = 1;
		public const int QV_GIFT_TASK2 = 2;
	}

	/*C2家啪树*/
	public struct qv_lanlario_task_info
	{
		public System.IntPtr taskIdPtr;
		public System.IntPtr descPtr;
		public System.IntPtr iconPtr;
		public int credits;
		public int isCompleted;
		public int rewardStatus;
		/* package * task标识 */
		public string taskId;
		/* package 任务描述 */
		public string desc;
		/* package 账户icon */
		public string icon;
		public void MarshalData()
		{
			taskId = StringUtil.GetString(taskIdPtr);
			desc = StringUtil.GetString(descPtr);
			icon = StringUtil.GetString(iconPtr);
		}
	}
	/*兑换商品家啪树*/
	public struct qv_exchange_product_info
	{
		public System.IntPtr productIdPtr;
		public System.IntPtr namePtr;
		public int credits;
		public System.IntPtr iconPtr;

		/* package 商品的编号 */
		public string productId;
		/* package 商品名称 */
		public string name;
		/* package 商品图标 */
		public string icon;
		public void MarshalData()
		{
			productId = StringUtil.GetString(productIdPtr);
			name = StringUtil.GetString(namePtr);
			icon = StringUtil.GetString(iconPtr);
		}
	}
	/*用户关联直播间的等级和昵称*/
	public struct qv_user_role_info
	{
		public System.IntPtr nickNamePtr;
		/* package 魅力等级 */
		public int charmLevel;
		/* package 徽章等级 */
		public int badgeLevel;
		/* package 骑士等级 */
		public int guardLevel;
		/* package 当前用户的昵称 */
		public string nickName;
		public void MarshalData()
		{
			nickName = StringUtil.GetString(nickNamePtr);
		}
	}
	/*奇秀回播摘要信息*/
	public struct qv_lanlario_reclive_abstract
	{

		/* package 回播人ID */
		public long userId;
		/* package 回播房间ID */
		public long roomId;
		/* package 回播昵称 */
		public System.IntPtr nickNamePtr;
		/* package 回播用户头像 */
		public System.IntPtr userIconPtr;
		/* package 回播大图（专门用在回播h5页顶部的图片，宽：1920，高：540. 文件大小：小于等于200k）*/
		public System.IntPtr liveBigImagePtr;
		/* package 回播小图（专门用在片头的小图，宽：480 高：270. 文件大小：小于等于100k）*/
		public System.IntPtr liveSmallImagePtr;
		/* package 是否为vr收厂 */
		public int isVrAnchor;
		/* package 直播标题 */
		public System.IntPtr liveTitlePtr;
		/* package 回播视频Id */
		public System.IntPtr flvPtr;
		public string nickName;
		public string userIcon;
		public string liveBigImage;
		public string liveSmallImage;
		public string liveTitle;
		public string flv;
		public void MarshalData()
		{
			nickName = StringUtil.GetString(nickNamePtr);
			userIcon = StringUtil.GetString(userIconPtr);
			liveBigImage = StringUtil.GetString(liveBigImagePtr);
			liveSmallImage = StringUtil.GetString(liveSmallImagePtr);
			liveTitle = StringUtil.GetString(liveTitlePtr);
			flv = StringUtil.GetString(flvPtr);
		}
	}
	/*api_key的结构体*/
	public struct qv_api_key_info
	{
		public System.IntPtr api_key_ptr;
		/* package 用户的API密钥 */
		public string api_key;
		public void MarshalData()
		{
			api_key = StringUtil.GetString(api_key_ptr);
		}
	}
	//升级信息
	public struct qv_upgrade_info
	{
		//下载url
		public System.IntPtr urlPtr;
		//升级信息
		public System.IntPtr msgPtr;
		//升级类型 0强制升级 1可选十弹窗 2可选非弹窗
		public uint type;
		public string url;
		public string msg;

		public void MarshalData()
		{
			url = StringUtil.GetString(urlPtr);
			msg = StringUtil.GetString(msgPtr);
		}
	}

	//开机启动页
	public struct qv_start_pic
	{
		/* package 开始时间 */
		public ulong startTime;
		/* package 结束时间 */
		public ulong endTime;
		/* package 图url */
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SysInt)]
		public System.IntPtr startPicUrlPtr;
		public string startPicUrl;
		public void MarshalData()
		{
			startPicUrl = StringUtil.GetString(startPicUrlPtr);
		}
	}

	/** 频道信息 **/
	public struct qv_channel_desc
	{
		public System.IntPtr namePtr;
		public uint chnId;
		public uint chnIdVerticalGroup;
		public uint chnType;
		public System.IntPtr movieHallIdPtr;
		/* package 频道类型，跳页面时需要用到.1横2竖3直播 */
		public int resType;
		/* package 频道横竖屏标识.0横屏1竖屏 */
		public int isVertical;

		public string name;

		public string movieHallId;


		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);
			movieHallId = StringUtil.GetString(movieHallIdPtr);
		}
	}

	/** 标签信息 **/
	public struct qv_tag_desc
	{
		public System.IntPtr namePtr;
		public System.IntPtr rpagePtr;
		public uint tagType;
		public uint chnId;
		public System.IntPtr resIdPtr;
		public string name;
		public string rpage;
		public string resId;

		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);
			rpage = StringUtil.GetString(rpagePtr);
			resId = StringUtil.GetString(resIdPtr);
		}
	}

	/** 专辑信息 **/
	public struct qv_album_info
	{
		/* package 频道id */
		public uint chnId;
		/* package 专辑ID（qipuid） */
		public ulong qpId;
		public System.IntPtr namePtr;
		/* package 父专辑id，一般用于综艺 d电视剧，以后可能会用于级联展示专辑 */
		public uint superId;
		public System.IntPtr superNamePtr;
		/* package 专辑类型标识，跳页面时需要用到,1VOD 2UGC 5space UP 6Live 8H5 13NormalVideo */
		public uint type;
		/* package 专辑描述信息 */
		public System.IntPtr descPtr;
		/* package 专辑海报url（竖屏图） */
		public System.IntPtr picPtr;
		/* package 专辑海报url（横屏图） */
		public System.IntPtr tvPicPtr;
		/* package 专辑评分信息 */
		public System.IntPtr scorePtr;
		/* package 是否展示epgtag */
		public bool isSeries;

		/* package 专辑专辑的标签，由后台配置，前台根据这些字段判断icon角标显示 (重要信息如1080P/4K/VR/会员/点播/回放/等) */
		public System.IntPtr tagPtr;
		/* package up编号，up为个人用户的时候存储，其他类型用户暂无 */
		public ulong ugcUploaderId;
		/* package 电影大厅id */
		public System.IntPtr movieHallIdPtr;
		/* package 电视剧大厅id */
		public System.IntPtr dynamicHallIdPtr;
		/* package 作曲家 */
		public System.IntPtr composerPtr;
		/* package 主持人 */
		public System.IntPtr hostPtr;
		/* package 配音 */
		public System.IntPtr dubberPtr;
		/* package 制片人 */
		public System.IntPtr makerPtr;
		/* package 明星 */
		public System.IntPtr starPtr;
		/* package 制片人 */
		public System.IntPtr producerPtr;
		/* package 词曲作者 */
		public System.IntPtr songWriterPtr;
		/* package 嘉宾 */
		public System.IntPtr guestPtr;
		/* package 主演 */
		public System.IntPtr mainActorPtr;
		/* package 主演 */
		public System.IntPtr actorPtr;
		/* package 编剧 */
		public System.IntPtr writerPtr;
		/* package 导演 */
		public System.IntPtr directorPtr;
		/* package 详情页显示的片名 */
		public System.IntPtr shortNamePtr;
		/* package 是否独播  1为独播 */
		public bool exclusive;
		/* package 二级来源的码 */
		public uint sourceCode;
		/* package 是否为3D视频 */
		public bool is3D;
		/* package 3D类型 */
		public int typeOf3D;
		/* package 更新到何电视剧集数或当前综艺期数 */
		public uint tvsets;
		/* package 播出时间 */
		public System.IntPtr timePtr;
		/* package 集数 */
		public uint tvCount;
		/* package 是否付费 */
		public uint isPurchase;
		/* package 视频时长 */
		public uint len;
		/* package 码率 */
		public ulong bsRate;
		/* package 0: 颠覆直播;1: 纯3d直播  */
		public uint panoType;
		/* package 0: 颠覆直播;1: 纯3d直播  */
		public uint videoType;
		/* package x轴视角 */
		public float viewAngleX;
		/* package y轴视角 */
		public float viewAngleY;
		/* package 缩放因子 */
		public float zoomRate;
		/* package 渲染类型  0: 采用unity3D渲染;1: 采用OpenGL渲染 */
		public uint renderingType;
		/* package VIP名称 */
		public System.IntPtr vipItemsPtr;
		/* package 是否支持点播 0不支持 1支持 */
		public int isVod;
		/* package 是否VIP 0不支持 1支持 */
		public int isVip;
		/* package 是否兑换券 0不支持 1支持 */
		public int isCoupon;
		/* package 是否礼包 0不支持 1支持 */
		public int isPkg;
		/* package 稍后再看的标识  json */
		public System.IntPtr payMarkPtr;
		/* package 视频结算价格 */
		public int sttlPrc;
		/* package 视频结算原价 */
		public int orgPrc;
		/* package 付费节目时限提醒信息  json */
		public System.IntPtr validTimePtr;
		/* package 影片下载控制信息 */
		public int isDown;
		/* package 单片是否允许下载信息 */
		public System.IntPtr isDownItemsPtr;
		/* package 影片对会员是否允许下载 */
		public int isMemberOnlyDown;
		public System.IntPtr isMemberOnlyDownItemsPtr;
		/* package 是否允许点赞(2.0升级)  0表示不需要  1表示需要 */
		public uint isInteract;
		/* package 支持点赞的最小客户端版本号 */
		public System.IntPtr interactMinVerPtr;
		/* package 年份*/
		public uint yearCount;
		/* package 专辑容器数量(x个集合/x部合集)*/
		public uint fatherCollectionCount;
		/* package 专辑选集数（综艺期数/电视剧集数/x个期数/x集） */
		public uint episodesNum;
		/* package 副标题*/
		public System.IntPtr subordinateTitlePtr;
		/* package 标签类型*/
		public System.IntPtr tagTypePtr;
		/* package 版本标识*/
		public System.IntPtr versionPtr;
		/* package 地区运营地区 */
		public System.IntPtr placePtr;
		/* package 预告片的个数 */
		public uint prevueNum;
		/* package 的更新时间 */
		public System.IntPtr latestTimePtr;
		/* package 引导用户前往播放器观看全集的Topic */
		public System.IntPtr promptDescPtr;
		/* package 专辑的来源类型; 0：正常专辑类型; 1：满设备后，首次登陆会出现一个添加引导界面;*/
		public int albumSourceType;
		/* package 专辑视频的弹幕总数 */
		public int bulletscreenCount;
		/* package 专辑视频的弹幕开关是否开启; 0：未开启; 1：开启;*/
		public int isBulletscreenStart;
		/* package 全景图的左右眼图Url,按照英文分号拼成字符串 */
		public System.IntPtr panoPicPtr;
		/* package 快捷播放页 APP-DETAIL页进度条上方显示的名称 */
		public System.IntPtr properTitlePtr;
		/* package 影片的播放总数 */
		public ulong playCount;

		/* package 运营图片（应用市场-运营图）*/
		public System.IntPtr opPicPtr;

		/* package 运营文案（可以是剧情简介，可以是一句话推荐） */
		public System.IntPtr opDescPtr;

		public int isLive;
		/* package 流格式类型 */
		public System.IntPtr streamFormatType;
		/* package 直播视频开始回放的时间 */
		public ulong liveStartPlayTime;
		/* package 直播视频结束回放的时间 */
		public ulong liveStopPlayTime;
		/* package 直播视频回访的时长 */
		public ulong liveMaxPlayBackPeriod;
		/* package 直播回访视频的ID */
		public ulong liveVodId;
		/* package 直播视频的视频源id */
		public ulong liveChnId;
		/* package 用于直播视频的FOV填充 */
		public System.IntPtr liveFOVPtr;
		/* package 直播视频的电影大厅的ID */
		public System.IntPtr liveMovieHallIDPtr;
		/* package 直播视频的电视剧大厅的ID */
		public System.IntPtr liveDynamicHallIDPtr;
		/* package 直播视频的模型数据 */
		public System.IntPtr liveModelsPtr;
		/* package 用于开启弹幕发送的房间id */
		public ulong roomId;
		/* package 用于是否展示聊天窗口 */
		public int shouldDisplay;
		/* package 用于判别聊天弹幕发送是否可用 */
		public int isEnable;
		/* package 用于提供聊天口发送条件按钮的跳转活动页等 */
		public System.IntPtr chatRightsPtr;
		/* package 用于判别是否可以发送假弹幕 */
		public int isSendFake;
		/* package 全局弹幕开关配置，用于在展示端判别是否显示弹幕 */
		public int showPopups;
		/* package 用于是否展示推脚本 */
		public int upDownStatus;
		/* package 敏感词汇控制开关，展示端以此来监控是否顶部需要显示emergencyperson的内容 */
		public int isSensitive;
		/* package 展示端通过以下字段，明确告诉用户，打开了哪些敏感词汇选项 */
		public System.IntPtr sensitivePersonPtr;
		/* user string */
		public string name;
		/* user string */
		public string superName;
		/* user string */
		public string desc;
		/* user string */
		public string pic;
		/* user string */
		public string tvPic;
		/* user string */
		public string score;
		/* user string */
		public string tag;
		/* user string */
		public string movieHallId;
		/* user string */
		public string dynamicHallId;
		/* user string */
		public string composer;
		/* user string */
		public string host;
		/* user string */
		public string dubber;
		/* user string */
		public string maker;
		/* user string */
		public string star;
		/* user string */
		public string producer;
		/* user string */
		public string songWriter;
		/* user string */
		public string guest;
		/* user string */
		public string mainActor;
		/* user string */
		public string actor;
		/* user string */
		public string writer;
		/* user string */
		public string director;
		/* user string */
		public string shortName;
		/* user string */
		public string time;
		/* user string */
		public string vipItems;
		/* user string */
		public string payMark;
		/* user string */
		public string validTime;
		/* user string */
		public string isDownItems;
		/* user string */
		public string isMemberOnlyDownItems;
		/* user string */
		public string interactMinVer;
		/* user string */
		public string subordinateTitle;
		/* user string */
		public string tagType;
		/* user string */
		public string version;
		/* user string */
		public string place;
		/* user string */
		public string latestTime;
		/* user string */
		public string promptDesc;
		/* user string */
		public string panoPic;
		/* user string */
		public string properTitle;
		/* user string */
		public string liveFOV;
		/* user string */
		public string liveMovieHallID;
		/* user string */
		public string liveDynamicHallId;
		/* user string */
		public string liveModels;
		/* user string */
		public string chatRights;
		/* user string */
		public string opPic;
		/* user string */
		public string opDesc;
		/* user string */
		public string sensitivePerson;
		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);
			superName = StringUtil.GetString(superNamePtr);
			desc = StringUtil.GetString(descPtr);
			pic = StringUtil.GetString(picPtr);
			tvPic = StringUtil.GetString(tvPicPtr);
			score = StringUtil.GetString(scorePtr);
			tag = StringUtil.GetString(tagPtr);
			movieHallId = StringUtil.GetString(movieHallIdPtr);
			dynamicHallId = StringUtil.GetString(dynamicHallIdPtr);
			composer = StringUtil.GetString(composerPtr);
			host = StringUtil.GetString(hostPtr);
			dubber = StringUtil.GetString(dubberPtr);
			maker = StringUtil.GetString(makerPtr);
			star = StringUtil.GetString(starPtr);
			producer = StringUtil.GetString(producerPtr);
			songWriter = StringUtil.GetString(songWriterPtr);
			guest = StringUtil.GetString(guestPtr);
			mainActor = StringUtil.GetString(mainActorPtr);
			actor = StringUtil.GetString(actorPtr);
			writer = StringUtil.GetString(writerPtr);
			director = StringUtil.GetString(directorPtr);
			shortName = StringUtil.GetString(shortNamePtr);
			time = StringUtil.GetString(timePtr);
			vipItems = StringUtil.GetString(vipItemsPtr);
			payMark = StringUtil.GetString(payMarkPtr);
			validTime = StringUtil.GetString(validTimePtr);
			isDownItems = StringUtil.GetString(isDownItemsPtr);
			isMemberOnlyDownItems = StringUtil.GetString(isMemberOnlyDownItemsPtr);
			interactMinVer = StringUtil.GetString(interactMinVerPtr);
			subordinateTitle = StringUtil.GetString(subordinateTitlePtr);
			tagType = StringUtil.GetString(tagTypePtr);
			version = StringUtil.GetString(versionPtr);
			place = StringUtil.GetString(placePtr);
			latestTime = StringUtil.GetString(latestTimePtr);
			promptDesc = StringUtil.GetString(promptDescPtr);
			panoPic = StringUtil.GetString(panoPicPtr);
			properTitle = StringUtil.GetString(properTitlePtr);
			liveFOV = StringUtil.GetString(liveFOVPtr);
			liveMovieHallID = StringUtil.GetString(liveMovieHallIDPtr);
			liveDynamicHallId = StringUtil.GetString(liveDynamicHallIDPtr);
			liveModels = StringUtil.GetString(liveModelsPtr);
			chatRights = StringUtil.GetString(chatRightsPtr);
			opPic = StringUtil.GetString(opPicPtr);
			opDesc = StringUtil.GetString(opDescPtr);
			sensitivePerson = StringUtil.GetString(sensitivePersonPtr);
		}
	}

	/*栏目的结构体*/
	public struct qv_column_info
	{
		public System.IntPtr namePtr;
		/* package 栏目类型 */
		public int columnType;
		/* package 栏目包含的page的数量 */
		public int pageCount;

		/* package 栏目名称 */
		public string name;

		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);

			string info = "columnType:" + columnType + "\tpageCount:" + pageCount + "\tname" + name;
			DordatorVideo.qvLog("MSHCOLINFO", 0, info);
		}
	};

	/*页面的结构体*/
	public struct qv_page_info
	{
		public System.IntPtr namePtr;
		/* package 页面ID */
		public uint pageId;
		public System.IntPtr picPtr;
		/* package 页面类型 */
		public int type;
		public System.IntPtr ModelPtr;
		public System.IntPtr bgColorPtr;
		public System.IntPtr bgColorSystemPtr;
		/* package 页面包含的Card数量 */
		public int cardCount;
		public System.IntPtr rpagePtr;

		/* package 页面名称 */
		public string name;
		/* package 页面图标URL */
		public string pic;
		/* package 页面模式 */
		public string Model;
		/* package 页面背景色 */
		public string bgColor;
		/* package 页面背景色 */
		public string bgColorSystem;
		public string rpage;
		public void MarshalData()
		{
			DordatorLog.LogError("## begin qv_page_info MarshaData --- 1##");
			name = StringUtil.GetString(namePtr);
			pic = StringUtil.GetString(picPtr);
			Model = StringUtil.GetString(ModelPtr);
			bgColor = StringUtil.GetString(bgColorPtr);
			bgColorSystem = StringUtil.GetString(bgColorSystemPtr);
			DordatorLog.LogError("## begin qv_page_info MarshaData --- 2##__" + rpagePtr);
			rpage = StringUtil.GetString(rpagePtr);

			DordatorLog.LogError("## begin qv_page_info MarshaData --- 3## rpage=" + rpage);
			DordatorVideo.qvLog("MSHPAGE", 0, name);
		}
	};

	/** 展位信息 **/
	public  struct qv_card_info
	{
		public System.IntPtr namePtr;
		public System.IntPtr cardIDPtr;
		public System.IntPtr blockPtr;
		/* package 卡片类型 */
		public int type;
		/* package 卡片中包含的模块 */
		public int module;
		public int dataLayout;
		public System.IntPtr picPtr;
		public qv_BackGround background;
		/* package 一行显示图片个数 */
		public int lineNum;
		//添加跳转针对卡片
		public qv_jump_cfg jmp;
		/* package 卡片名称 */
		public string name;
		/* package 卡片的唯一标示 */
		public string cardID;
		/* package 屏蔽列表 */
		public string block;
		/* package 卡片的图标，和背景不同的是，当卡片加载显示的使用，图片是渐显式逐渐加载*/
		public string pic;
		/* package 卡片的背景图URL */
		public string bgPic;
		/* package 卡片背景色 */
		public string bgColor;
		/* package 卡片背景图的URL */
		public string url;
		/* package 背景系统反射色 */
		public string bgColorSystem;

		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);
			cardID = StringUtil.GetString(cardIDPtr);
			block = StringUtil.GetString(blockPtr);
			pic = StringUtil.GetString(picPtr);
			bgPic = StringUtil.GetString(background.bgPicPtr);
			bgColor = StringUtil.GetString(background.bgColorPtr);
			url = StringUtil.GetString(background.urlPtr);
			bgColorSystem = StringUtil.GetString(background.bgColorSystemPtr);

			DordatorVideo.qvLog("MSHCARD", 0, name);
		}
	};

	/* 展示层展位相关结构体定义 */
	//开始
	/* 入口结构体,用于商场入口 */
	public  struct qv_entrance_info
	{
		public System.IntPtr namePtr;
		public System.IntPtr picPtr;
		public System.IntPtr rpagePtr;
		public int type;
		public long entityID;

		/* package 入口名称 */
		public string name;
		/* package 入口图标URL */
		public string pic;
		public string rpage;
		public void MarshalData()
		{
			name = StringUtil.GetString(namePtr);
			pic = StringUtil.GetString(picPtr);
			rpage = StringUtil.GetString(rpagePtr);
		}
	};

	/*奇秀VR直播摘要*/
	public struct qv_lanlario_vrlive_abstract
	{
		/* package 用户Id */
		public long userId;
		/* package 直播间标题 */
		public System.IntPtr liveTitlePtr;
		/* package 直播房间id */
		public long roomId;
		/* package 开播状态0:未开播1:已开播 */
		public uint isLive;
		/* package 是否是vr主播0:否1:是 */
		public uint isVrAnchor;
		/* package 直播平台 */
		public int live_platform;
		/* package 已开播的flv链接串 */
		public System.IntPtr flvPtr;
		/* package 直播大图 */
		public System.IntPtr liveImageBigPtr;
		/* package 直播小图 */
		public System.IntPtr liveImageSmallPtr;
		public string liveTitle;
		public string flv;
		public string liveImageBig;
		public string liveImageSmall;
		public void MarshalData()
		{
			liveTitle = StringUtil.GetString(liveTitlePtr);
			flv = StringUtil.GetString(flvPtr);
			liveImageBig = StringUtil.GetString(liveImageBigPtr);
			liveImageSmall = StringUtil.GetString(liveImageSmallPtr);
		}
	};

	/*奇秀文录直播摘要*/
	public struct qv_lanlario_folanch_abstract
	{
		/* package 用户Id */
		public long userId;
		/* package 直播间标题 */
		public System.IntPtr liveTitlePtr;
		/* package 直播房间id */
		public long roomId;
		/* package 开播状态0:未开播1:已开播 */
		public uint isLive;
		/* package 是否是vr主播0:否1:是 */
		public uint isVrAnchor;
		/* package 直播平台 */
		public int live_platform;
		/* package 已开播的flv链接串 */
		public System.IntPtr flvPtr;
		/* package 用户大图 */
		public System.IntPtr userIconPtr;
		/* package 直播大图 */
		public System.IntPtr liveImageBigPtr;
		/* package 直播小图 */
		public System.IntPtr liveImageSmallPtr;
		public string liveTitle;
		public string flv;
		public string userIcon;
		public string liveImageBig;
		public string liveImageSmall;
		public void MarshalData()
		{
			liveTitle = StringUtil.GetString(liveTitlePtr);
			flv = StringUtil.GetString(flvPtr);
			userIcon = StringUtil.GetString(userIconPtr);
			liveImageBig = StringUtil.GetString(liveImageBigPtr);
			liveImageSmall = StringUtil.GetString(liveImageSmallPtr);
		}
	}/* qv_lanlario_folanch_abstract_t */

	/** 游戏信息 **/
	public struct qv_game_abstract
	{
		public System.IntPtr gameNamePtr;
		/* package 游戏ID */
		public ulong qipuId;
		/* package 游戏ID */
		public uint gameId;
		public uint onlineStatus;
		public System.IntPtr briefPtr;
		public System.IntPtr iconPtr;
		public System.IntPtr capturePtr;
		public System.IntPtr categoryPtr;
		public uint downloadCount;
		/* package 游戏大小 */
		public uint pkgSize;
		public uint packageSize;
		public System.IntPtr downloadUrlPtr;
		public System.IntPtr packageCodePtr;
		public System.IntPtr terminalPtr;
		public System.IntPtr backgroundPtr;
		public System.IntPtr logoPtr;
		public System.IntPtr opBriefPtr;
		public System.IntPtr opPicPtr;
		public System.IntPtr packageNamePtr;
		public System.IntPtr systemVersionPtr;
		public System.IntPtr needAuthPtr;
		public System.IntPtr pricePtr;
		public System.IntPtr discountPricePtr;
		public System.IntPtr screenshotRatioPtr;

		/* package 游戏名称 */
		public string gameName;
		/* package 游戏描述 */
		public string brief;
		/* package 游戏icon */
		public string icon;
		/* package 截图 */
		public string capture;
		public string category;
		/* package 下载地址 */
		public string downloadUrl;
		public string packageCode;
		public string terminal;
		/* package 游戏背景地址 */
		public string background;
		/* package 游戏logo地址 */
		public string logo;
		/* package 游戏运营描述 */
		public string opBrief;
		/* package 游戏运营图片地址 */
		public string opPic;
		public string packageName;
		/* package 游戏支持的系统版本 */
		public string systemVersion;
		/* package 登陆状态 */
		public string needAuth;
		/* package 游戏原价 */
		public string price;
		/* package 折扣价 */
		public string discountPrice;
		/* package 截图比例 */
		public string screenshotRatio;

		public void MarshalData()
		{
			gameName = StringUtil.GetString(gameNamePtr);
			brief = StringUtil.GetString(briefPtr);
			icon = StringUtil.GetString(iconPtr);
			capture = StringUtil.GetString(capturePtr);
			category = StringUtil.GetString(categoryPtr);
			downloadUrl = StringUtil.GetString(downloadUrlPtr);
			packageCode = StringUtil.GetString(packageCodePtr);
			terminal = StringUtil.GetString(terminalPtr);
			background = StringUtil.GetString(backgroundPtr);
			logo = StringUtil.GetString(logoPtr);
			opBrief = StringUtil.GetString(opBriefPtr);
			opPic = StringUtil.GetString(opPicPtr);
			packageName = StringUtil.GetString(packageNamePtr);
			systemVersion = StringUtil.GetString(systemVersionPtr);
			needAuth = StringUtil.GetString(needAuthPtr);
			price = StringUtil.GetString(pricePtr);
			discountPrice = StringUtil.GetString(discountPricePtr);
			screenshotRatio = StringUtil.GetString(screenshotRatioPtr);
		}
	};

	/*奇秀用户状态数据*/
	public struct qv_lanlario_room_info
	{
		/* package 是否在直播1-是 0-否 */
		public int isLive;
		/* package 用户Id */
		public ulong userId;
		/* package 用户昵称 */
		public System.IntPtr nickNamePtr;
		/* package 最新公告 */
		public System.IntPtr noticeMsgPtr;
		/* package 用户头像 */
		public System.IntPtr userIconPtr;
		/* package 直播平台： 0奇秀，1斗鱼，2熊猫 */
		public int livePlatform;
		/* package 关注数 */
		public int followNum;
		/* package 总观看人数 */
		public int totalNum;
		public string nickName;
		public string noticeMsg;
		public string userIcon;
		public void MarshalData()
		{
			nickName = StringUtil.GetString(nickNamePtr);
			noticeMsg = StringUtil.GetString(noticeMsgPtr);
			userIcon = StringUtil.GetString(userIconPtr);
		}
	};

}
