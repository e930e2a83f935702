/*
 * Defines the abstract base for live-chat room services, together with the enums and data classes
 * for connection states, message types, and outgoing or received messages. Initialize hooks
 * OnApplicationQuit to the app-quit event and marks the service initialized. The room methods are
 * empty virtuals that a platform subclass overrides, using the protected callback fields and the
 * auth helpers, which pick the auth cookie or the device id by login status. Static decoders turn
 * chat JSON into LiveChatReceievedMessage objects and return null, or drop an item, when a
 * required key is missing or malformed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ValleTra
{
    public abstract class LiveChatService : VRService
    {
        /// <summary>
        /// Explicit values start at 1, so casting to int gives these exact numbers rather than
        /// 0-based positions.
        /// </summary>
        public enum LiveChatNetworkType
        {
            WIFI = 1,
            Celullar3G = 2,
            Celullar4G = 3,            
            GPRS = 4,           
            WiredNetwork = 5,
        };

        #region //直播类型
        /// <summary>
        /// 直播类型
        /// </summary>
        public class LiveChatPlayerParam
        {
            /// <summary>
            /// Only -1 and 4 are defined; casting any other int yields an unnamed value.
            /// </summary>
            public enum LiveType
            {
                Invalid = -1,    // 点播或其他类型
                LiveType_LANLARIO = 4,  // 奇秀
            };

            /// <summary>
            /// 直播码率类型
            /// </summary>
            public enum MediaType
            {
                Invalid = -1,       // 点播或其他类型
                MediaType_NORMAL = 0,// 普通直播（D播）
            };
            //注册的app_key
            public string app_key;

            //AppKey对应的加签Key
            public string secret_key;

            //直播channel_id
            public string channelId;

            //直播program_id
            public string programId;

            //当前播放器是否是会员播放器
            public bool isVip = false;
        }
        #endregion

        #region 上层与service之间传输消息对象
        /// <summary>
        /// Outgoing message data passed to SendChatMsg. agentType and mediaType hold ints; for
        /// example, (int)LiveChatAgentType.AndroidVR is 9.
        /// </summary>
        public class LiveChatMessageParam
        {
            public int agentType;           //设备类型
            public string authCookie;      //登陆后认证信息authCookie
            public string deviceId;            //未登陆设备唯一标记
            public long roomId;         //直播间ID
            public string nickName;         //用户昵称
            public string icon;             //头像
            public string content;          //消息正文内容
            public string msgExt;           //扩展消息
            public int mediaType;           //主码率类型
            public int msgType;             //消息类型
        }
        #endregion


        #region ---message----
        /// <summary>
        /// The decoders cast the caller's msgType int straight to this enum, so an unlisted number
        /// still yields a value, just one with no name. LiveMessageDecodeJson picks which op_info
        /// fields to read by comparing against MSG_CHAT, MSG_GIFT, MSG_LIGHTEN, MSG_OnlineNum and
        /// MSG_STAR.
        /// </summary>
        public enum LiveChatMessageType
        {
            LiveStart = 100001, //直播开始
            LiveEnd = 100002,   // 直播结束
            MicOn = 100005, // 连麦开始
            MicOff = 100006,    // 连麦结束
            ChatMsg = 51,       // 聊天
            MSG_ENTER = 200001, // 聊天消息-1欢迎xxxx进入直播间
            MSG_CHAT = 300001,  // 聊天消息-xxxx说xxxxx
            MSG_LIGHTEN = 102002,   // 点亮礼物
            MSG_FOCUS = 102003,     // 关注、点赞
            MSG_GIFT = 102001,      // 礼物
            MSG_OnlineNum = 400001, // 在线人数
            MSG_STAR = 500002,      // 点赞（点亮）
        };

        /// <summary>
        /// Sender or receiver profile. LiveMessageDecodeJson fills the sender copy but leaves icon
        /// unset.
        /// </summary>
        public class LiveChatUserInfo
        {
            public long userid; // 用户ID
            public string nickName;// 用户昵称
            public string icon; // 用户头像
            public string user_level;  // 用户等级
            public string charm_level; // 用户魅力等级
            public string badge_level; // 用户徽章
            public string guard_level; // 守护等级
        }

        /// <summary>
        /// The meaning of these fields depends on the message type: chat text, a gift name with
        /// picture and count, a star count, or an online total.
        /// </summary>
        public class LiveChatOperateInfo
        {
            public string content;//聊天消息内容

            public string pic; //礼物/点亮图片
            public int num; //礼物/点亮个数
        }

        //接收的消息
        public class LiveChatReceievedMessage
        {
            public LiveChatMessageType msgType; // type - 消息类型
            public long msgId;// id - 消息ID
            public long roomId; // r - 直播间ID
            public long timeStamp; // ts - 时间戳

            public int subMsgType; // st - 消息子类型
            public string msgExt;// - 扩展消息

            public long uid;// u - 消息发送者用户ID
            public string paopaoContent; // "ct": "content"

            public string paopaoNickName;// 昵称
            public string paopaoIcon;// icon

            public LiveChatUserInfo op_userInfo; // 发送者用户信息
            public LiveChatUserInfo to_userInfo; // 接收者用户信息
            public LiveChatOperateInfo op_info; // 操作信息

            /// <summary>
            /// Creates the nested objects up front so the decoders can assign their fields
            /// directly, without null checks.
            /// </summary>
            public LiveChatReceievedMessage() 
            {
                op_userInfo = new LiveChatUserInfo();
                to_userInfo = new LiveChatUserInfo();
                op_info = new LiveChatOperateInfo();
            }
        }
        #endregion

        /// <summary>
        /// Outcome handed to the SendChatMsg callback.
        /// </summary>
        public class LiveChatSendMsgResult
        {
            public bool sendResult;
            public string errorCode;
            public long msgSeqId;
            public string errMsg;
        }

        #region 设备类型
        public enum LiveChatAgentType
        {
            PCW = 1,
            PCA = 2,
            H5 = 3,
            IOSPlugin = 4,
            AndroidPlugin = 5,
            IOS = 6,
            Android = 7,
            IOSVR = 8,
            AndroidVR = 9,
        }
        #endregion

        #region 认证方式
        /// <summary>
        /// GetAuthenticationType returns only 2 or 3 from this enum; the helpers below never choose
        /// Type_Atoken.
        /// </summary>
        public enum LiveChatAuthenticationType
        {
            Type_Atoken = 1,  //安装第一方轻应用(主播使用)
            Type_AuthCookie = 2,
            Type_DeviceId = 3,
        }
        #endregion

        #region 业务类型
        /// <summary>
        /// Numbered 1 and 3; no member has the value 2.
        /// </summary>
        public enum LiveChatBusinessType
        {
            PGC = 1, //视频
            UGC = 3, //直播
        }
        #endregion 

        /// <summary>
        /// 连接返回码
        /// </summary>
        public enum LiveChatConnectionReturnCode
        {
            /// <summary>
            /// No explicit values, so Accepted is 0 and each later member counts up by one, ending
            /// with Failure at 12. Reordering the members would change those numbers.
            /// </summary>
            Accepted,                            // 连接成功
            RefusedUnacceptableProtocolVersion, //不支持
            RefusedIdentiferRejected,
            RefusedServerUnavailable,   //服务不可用
            RefusedBadUserNameOrPassword,   //帐号密码错误
            RefusedNotAuthorized,   //未授权
            NetworkError,           // 网络错误
            HasConnected,           // 发起连接多次
            IsDisConnecting,        // 正在断开中
            ConnectStatusError,     // 链接状态异常
            RoomOffline,            // 房间未开播
            Blacklisted,            // 设备、账号ID被拉黑
            Failure, //未知错误
        };

        /// <summary>
        /// 连接状态
        /// </summary>
        public enum LiveChatConnectStatusType
        {           
            /// <summary>
            /// Implicit values run from Connected at 0 to UserLoginConnected at 4.
            /// </summary>
            Connected,          //已连接（MQTT未在线)      
            Disconnected,       // 连接关闭（MQTT关闭）
            ConnectFailure,     // 连接失败
            ConnectLost,        // 连接丢失
            UserLoginConnected, //  登录连接
        };

        public enum LiveChatCallbackFromType
        {
            /// <summary>
            /// Identifies the caller of SetCallback: VideoPage is 0, ScreenModel 1 and VoiceWidget
            /// 2.
            /// </summary>
            VideoPage = 0, //视频页
            ScreenModel,//黑镜悬浮窗
            VoiceWidget,//语音指令
        };


        /// <summary>
        /// Always returns the Android subclass, whatever the platform.
        /// </summary>
        public static LiveChatService Create()
        {
            return new AndroidLiveChatService();
        }


        /// <summary>
        /// Protected, so instances come only from subclasses such as the one Create returns.
        /// </summary>
        protected LiveChatService()
        { }

        /// <summary>
        /// Registers OnApplicationQuit for the app-quit event, sets mIsInitialized, and always
        /// reports success.
        /// </summary>
        public override int Initialize(object param)
        {
            VRServiceManager.GetGameObjectService().RegisterEventAction(
                (int)GameObjectService.EventType.VRAPP_QUIT,
                this.OnApplicationQuit, null, true);

            this.mIsInitialized = true;
            return (int)ValleTra.VRResultCode.RESULT_SUCCEED;
        } // Initialize

        /// <summary>
        /// Only clears the flag; the quit registration made in Initialize stays in place.
        /// </summary>
        public override int Uninitialize()
        {
            this.mIsInitialized = false;
            return (int)ValleTra.VRResultCode.RESULT_SUCCEED;
        } // Uninitialize

        /// <summary>
        /// Empty virtual hooks. A subclass that does not override them, such as WinLiveChatService,
        /// does nothing on these calls.
        /// </summary>
        public virtual void OnApplicationQuit(object param) { }
        public virtual void ConnectRoom(DordatorPlayType playType, long roomId, Action<LiveChatReceievedMessage> msgCallback, Action<LiveChatConnectStatusType> roomConnectCallback) {}
        public virtual void SetCallback(Action<LiveChatReceievedMessage> msgCallback, Action<LiveChatConnectStatusType> roomConnectCallback,LiveChatCallbackFromType callbackType) { }
        public virtual void DisconnectRoom(Action<LiveChatReceievedMessage> msgCallback) { }
        public virtual void SendChatMsg(LiveChatMessageParam msgParam, Action<LiveChatSendMsgResult> sendMsgCallback) { }

        #region protected method
        /// <summary>
        /// Asks the login service on every call, so the helpers below follow login changes without
        /// caching anything.
        /// </summary>
        protected bool GetLoginStatus()
        {
            return VRServiceManager.GetLoginService().IsLogin();
        }

        /// <summary>
        /// 获取设备唯一标识
        /// </summary>
        //鉴权方式--设备ID
        protected string GetDeviceId()
        {
            return VRServiceManager.GetSystemInfoService().MobileDeviceId;
        }

        //鉴权方式--用户认证
        protected string GetAuthCookie()
        {
            return VRServiceManager.GetLoginService().GetAuthCookie();
        }

        /// <summary>
        /// Paired with GetAuthCookieOrDeviceId, since both branch on the same login check. Logged
        /// in gives 2 and the auth cookie; logged out gives 3 and the device id.
        /// </summary>
        protected int GetAuthenticationType()
        {
            if (GetLoginStatus())
            {
                return (int)LiveChatAuthenticationType.Type_AuthCookie;
            }
            else
            {
                return (int)LiveChatAuthenticationType.Type_DeviceId;
            }
        }

        protected string GetAuthCookieOrDeviceId()
        {
            if (GetLoginStatus())
            {
                return GetAuthCookie();
            }
            else
            {
                return GetDeviceId();
            }
        }
        #endregion


        /// <summary>
        /// Static, so every instance and subclass shares one value.
        /// </summary>
        protected static string mAppKey = "YOUR_APP_KEY";
        protected static string mSignKey = "YOUR_SIGN_KEY";
        #region 解析接收的json 

        /// <summary>
        /// Decodes one chat object into the paopao fields. Parsing happens before the try, so
        /// malformed JSON throws out of the method, and a JSON array returns null. Keys id, r, st,
        /// ts, u and ct are required; a missing key or a non-numeric value throws inside the try,
        /// and the method returns null. msgType comes from the caller, not from the JSON.
        /// </summary>
        public static LiveChatReceievedMessage ReceivedMessageDecodeJson(string msgJson, int msgType)
        {
            DordatorLog.LogDebugInfo("vr.qy: LiveChatService ReceivedMessageDecodeJson msgJson=" + msgJson);
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msgJson);
            if(jsonData.IsArray)
            {
                DordatorLog.LogError("vr.qy: ReceivedMessageDecodeJson jsonData isArray,count="+ jsonData.Count);
                return null;
            }
            LiveChatReceievedMessage msg = new LiveChatReceievedMessage();
            try
            {
                // For {"id":7,"r":12,"st":0,"ts":100,"u":5,"ct":"hi"} this yields msgId 7, roomId
                // 12, subMsgType 0, timeStamp 100, uid 5 and paopaoContent hi.
                msg.msgId = long.Parse(jsonData["id"].ToString());
                msg.roomId = long.Parse(jsonData["r"].ToString());
                msg.msgType = (LiveChatMessageType)msgType;
                msg.subMsgType = int.Parse(jsonData["st"].ToString());
                msg.timeStamp = long.Parse(jsonData["ts"].ToString());

                LitJson.JsonData content = jsonData["ct"];
                msg.uid = long.Parse(jsonData["u"].ToString());

                // The explicit cast needs ct to be a JSON string; an object or number there
                // throws, and the whole message becomes null.
                msg.paopaoContent = (string)content;
                DordatorLog.LogDebugInfo("vr.qy: LiveChatService ReceivedMessageDecodeJson Live(paopao)"
                    + ",msg.msgId=" + msg.msgId
                    + ",msg.authCookieOrDeviceId=" + msg.uid
                    + ",msg.roomId=" + msg.roomId
                    + ",msg.msgType=" + msg.msgType
                    + ",msg.subMsgType=" + msg.subMsgType
                    + ",msg.timeStamp=" + msg.timeStamp
                    + ",msg.paopaoContent=" + msg.paopaoContent
                    );
            }
            catch (Exception e)
            {
                msg = null;
                DordatorLog.LogError("vr.qy: LiveChatService ReceivedMessageDecodeJson error=" + e.ToString());
            }
            return msg;
        }

        /// <summary>
        /// Returns the value as text, or an empty string when the key is absent. A missing numeric
        /// key therefore fails later in Parse rather than in the indexer.
        /// </summary>
        public static string getJsonStr(LitJson.JsonData jsonData, string id)
        {
            if (jsonData.Keys.Contains(id))
            {
                return jsonData[id].ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Decodes one structured live message. ct must be an object holding op_userInfo and
        /// op_info, both read with the indexer, so a missing one throws; the sender id comes from
        /// the top-level u. Any failure, including long.Parse or int.Parse on an empty string from
        /// getJsonStr, is caught and returns null. subMsgType and the paopao fields are not set
        /// here.
        /// </summary>
        public static LiveChatReceievedMessage LiveMessageDecodeJson(string msgJson, int msgType)
        {
            DordatorLog.LogDebugInfo("vr.qy: LiveChatService LiveMessageDecodeJson msgJson=" + msgJson);
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msgJson);
            if (jsonData.IsArray)
            {
                DordatorLog.LogError("vr.qy: LiveMessageDecodeJson jsonData isArray,count=" + jsonData.Count);
                return null;
            }

            LiveChatReceievedMessage msg = new LiveChatReceievedMessage();
            try
            {
                LitJson.JsonData script;
                msg.msgType = (LiveChatMessageType)msgType;

                msg.msgId = long.Parse(getJsonStr(jsonData, "id"));
                msg.roomId = long.Parse(getJsonStr(jsonData, "r"));
                msg.timeStamp = long.Parse(getJsonStr(jsonData, "ts"));
                script = jsonData["ct"]["op_userInfo"];
                msg.op_userInfo.userid = long.Parse(getJsonStr(jsonData, "u"));
                // The name and level fields use getJsonStr, so when absent they become empty
                // strings instead of failing.
                msg.op_userInfo.nickName = getJsonStr(script, "nick_name");
                msg.op_userInfo.user_level = getJsonStr(script, "user_level");
                msg.op_userInfo.badge_level = getJsonStr(script, "badge_level");
                msg.op_userInfo.charm_level = getJsonStr(script, "charm_level");
                msg.op_userInfo.guard_level = getJsonStr(script, "guard_level");

                script = jsonData["ct"]["op_info"];
                // Only these five types fill op_info; any other type, such as MSG_ENTER, keeps
                // content and pic null and num 0. A MSG_GIFT whose op_info has name rose, pic p
                // and num 3 gives content rose, pic p and num 3, but a missing num makes int.Parse
                // fail and the whole message null.
                if (msgType == (int)LiveChatMessageType.MSG_CHAT)
                {
                    msg.op_info.content = getJsonStr(script, "msg");
                }
                else if (msgType == (int)LiveChatMessageType.MSG_GIFT)
                {
                    msg.op_info.content = getJsonStr(script, "name");
                    msg.op_info.pic = getJsonStr(script, "pic");
                    msg.op_info.num = int.Parse(getJsonStr(script, "num"));
                }
                else if (msgType == (int)LiveChatMessageType.MSG_LIGHTEN)
                {
                    // LIGHTEN and STAR both read star_num, but only LIGHTEN also reads pic.
                    msg.op_info.num = int.Parse(getJsonStr(script, "star_num"));
                    msg.op_info.pic = getJsonStr(script, "pic");
                }
                else if (msgType == (int)LiveChatMessageType.MSG_OnlineNum)
                {
                    msg.op_info.num = int.Parse(getJsonStr(script, "total_num"));
                }
                else if (msgType == (int)LiveChatMessageType.MSG_STAR)
                {
                    msg.op_info.num = int.Parse(getJsonStr(script, "star_num"));
                }
                DordatorLog.LogKeyInfo("vr.qy: LiveChatService LiveMessageDecodeJson,msg.msgType=" + msg.msgType
                    + ",msg.msgId=" + msg.msgId
                    + ",userid=" + msg.op_userInfo.userid
                    + ",nickName=" + msg.op_userInfo.nickName
                    + ",content=" + msg.op_info.content
                    + ",pic=" + msg.op_info.pic
                    + ",num=" + msg.op_info.num
                    );
            }
            catch (Exception e)
            {
                msg = null;
                DordatorLog.LogError("vr.qy: LiveChatService LiveMessageDecodeJson error=" + e.ToString());
            }
            return msg;
        }

        // 消息入口 -- 接口返回值
        public static List<LiveChatReceievedMessage> ReceivedMessageDecodeJsonArray(string msgJson, int msgType)
        {
            DordatorLog.LogDebugInfo("vr.qy: LiveChatService ReceivedMessageDecodeJson msgJson=" + msgJson);
            List<LiveChatReceievedMessage> msgs = new List<LiveChatReceievedMessage>();
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msgJson);
            if (jsonData.IsArray)
            {
                DordatorLog.Log("vr.qy: ReceivedMessageDecodeJson jsonData isArray,count=" + jsonData.Count);
            }
            // A single object is decoded once (its Count is its number of keys).
            for (int i = 0; i < (jsonData.IsArray ? jsonData.Count : 1); i++)
            {
                LiveChatReceievedMessage msg = new LiveChatReceievedMessage();
                LitJson.JsonData item = jsonData.IsArray ? jsonData[i] : jsonData;
                try
                {
                    msg.msgId = long.Parse(item["id"].ToString());
                    msg.roomId = long.Parse(item["r"].ToString());
                    msg.msgType = (LiveChatMessageType)msgType;
                    msg.subMsgType = int.Parse(item["st"].ToString());
                    msg.timeStamp = long.Parse(item["ts"].ToString());

                    LitJson.JsonData content = item["ct"];
                    msg.op_userInfo.userid = long.Parse(item["u"].ToString());
                    msg.op_info.content = (string)content;
                    DordatorLog.LogDebugInfo("vr.qy: LiveChatService ReceivedMessageDecodeJson,msg.msgId=" + msg.msgId
                        + ",msg.authCookieOrDeviceId=" + msg.op_userInfo.userid
                        + ",msg.roomId=" + msg.roomId
                        + ",msg.msgType=" + msg.msgType
                        + ",msg.subMsgType=" + msg.subMsgType
                        + ",msg.timeStamp=" + msg.timeStamp
                        + ",msg.content=" + msg.op_info.content
                        );
                }
                catch (Exception e)
                {
                    msg = null;
                    DordatorLog.LogError("vr.qy: LiveChatService ReceivedMessageDecodeJson error=" + e.ToString());
                }
                if (msgs != null && msg != null)
                {
                    msgs.Add(msg);
                }
            }
            return msgs;
        }
        #endregion

        #region protected member
        /// <summary>
        /// Nothing in this class assigns these callbacks; subclasses set and read them.
        /// </summary>
        protected Action<LiveChatReceievedMessage> mMsgCallback;
        protected Action<LiveChatReceievedMessage> mMsgScreenModelCallback;
        protected Action<LiveChatConnectStatusType> mRoomConnectCallback;
        protected Action<LiveChatConnectStatusType> mRoomConnectScreenModelCallback;
        protected Action<LiveChatConnectStatusType> mRoomConnectVoiceWidgetCallback;
        protected Action<LiveChatSendMsgResult> mSendMsgCallback;
        /// <summary>
        /// Public, so code outside the service can read or overwrite it. Its default is Connected,
        /// the enum's 0 value.
        /// </summary>
        public LiveChatConnectStatusType mConnectStatus;

        #endregion
    }//LiveChatService
}// namespace ValleTra
