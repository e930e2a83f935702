using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Live chat through the phone's chat SDK: joining, leaving and sending are asked of the phone
    /// side through the Java bridge, and the phone side reports room messages ("msgType|json") and
    /// connection changes (the status number) as native messages. Callbacks run on the main thread.
    /// </summary>
    public class AndroidLiveChatService : LiveChatService
    {
        /// <summary>
        /// Key under which the phone side posts room messages as "msgType|json".
        /// </summary>
        public const string MessageKeyReceived = "LiveChatService_MessageKeyReceived";
        /// <summary>
        /// Key under which the phone side posts the connection status as a number in a string.
        /// </summary>
        public const string MessageKeyConnectStatus = "LiveChatService_MessageKeyConnectStatus";

        private AndroidJavaObject mJavaService;
        private long mRoomId;
        private long mMsgSeqId;

        public override int Initialize(object param)
        {
            AndroidJavaClass serviceManager = new AndroidJavaClass("com.dordator.vr.service.VRServiceManager");
            mJavaService = serviceManager.CallStatic<AndroidJavaObject>("getLiveChatService");
            // Receivers are registered with the same method groups that OnApplicationQuit
            // unregisters.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyReceived, OnNativeReceived);
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyConnectStatus, OnNativeConnectStatus);
            return base.Initialize(param);
        }

        public override void OnApplicationQuit(object param)
        {
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageKeyReceived, OnNativeReceived);
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageKeyConnectStatus, OnNativeConnectStatus);
        }

        public override void ConnectRoom(DordatorPlayType playType, long roomId, Action<LiveChatReceievedMessage> msgCallback, Action<LiveChatConnectStatusType> roomConnectCallback)
        {
            DordatorLog.LogDebugInfo("AndroidLiveChatService.ConnectRoom: roomId=" + roomId + ", authType=" + GetAuthenticationType());
            // The room id is stored before the Java call, so messages for the new room already
            // pass the room filter in Deliver.
            mRoomId = roomId;
            mMsgCallback = msgCallback;
            mRoomConnectCallback = roomConnectCallback;
            mJavaService.Call("connectRoom", roomId, GetAuthenticationType(), GetAuthCookieOrDeviceId(), (int)LiveChatAgentType.AndroidVR);
        }

        public override void SetCallback(Action<LiveChatReceievedMessage> msgCallback, Action<LiveChatConnectStatusType> roomConnectCallback, LiveChatCallbackFromType callbackType)
        {
            if (callbackType == LiveChatCallbackFromType.VideoPage)
            {
                mMsgCallback = msgCallback;
                mRoomConnectCallback = roomConnectCallback;
            }
            else if (callbackType == LiveChatCallbackFromType.ScreenModel)
            {
                mMsgScreenModelCallback = msgCallback;
                mRoomConnectScreenModelCallback = roomConnectCallback;
            }
            else
            {
                mRoomConnectVoiceWidgetCallback = roomConnectCallback;
            }
        }

        public override void DisconnectRoom(Action<LiveChatReceievedMessage> msgCallback)
        {
            DordatorLog.LogDebugInfo("AndroidLiveChatService.DisconnectRoom: roomId=" + mRoomId);
            // Only the caller's own message callback is cleared; one set by another page since
            // then stays, and the screen-model callback is left alone.
            if (mMsgCallback == msgCallback)
            {
                mMsgCallback = null;
            }
            mJavaService.Call("disconnectRoom", mRoomId);
            // With the id back at 0, Deliver drops any late message that still carries the old
            // room id.
            mRoomId = 0;
            ReportStatus(LiveChatConnectStatusType.Disconnected);
            mRoomConnectCallback = null;
        }

        public override void SendChatMsg(LiveChatMessageParam msgParam, Action<LiveChatSendMsgResult> sendMsgCallback)
        {
            LiveChatSendMsgResult result = new LiveChatSendMsgResult();
            // Sent only for the room now held and only while Connected or UserLoginConnected;
            // otherwise nothing goes to the phone side.
            result.sendResult = msgParam.roomId == mRoomId && (mConnectStatus == LiveChatConnectStatusType.Connected || mConnectStatus == LiveChatConnectStatusType.UserLoginConnected);
            result.errorCode = result.sendResult ? string.Empty : "not connected";
            // The sequence advances even on refused sends, so ids start at 1 and never repeat
            // within this service.
            result.msgSeqId = ++mMsgSeqId;
            // Only the latest send callback is kept; the result, sent or not, is reported on the
            // main thread.
            mSendMsgCallback = sendMsgCallback;
            if (result.sendResult)
            {
                mJavaService.Call("sendChatMsg", msgParam.roomId, result.msgSeqId, GetAuthenticationType(), GetAuthCookieOrDeviceId(), msgParam.nickName, msgParam.icon, msgParam.content);
            }
            RunOnMainThread(_ =>
            {
                if (mSendMsgCallback != null)
                {
                    mSendMsgCallback(result);
                }
            });
        }

        private void OnNativeReceived(object param)
        {
            // A non-string param becomes empty, which has no '|' and is logged as bad.
            string value = param as string ?? string.Empty;
            // Only the first '|' splits, so the json may hold more of them: "1|{...}" gives type 1
            // and "{...}".
            int split = value.IndexOf('|');
            int msgType;
            if (split < 0 || !int.TryParse(value.Substring(0, split), out msgType))
            {
                DordatorLog.LogError("AndroidLiveChatService.OnNativeReceived: bad message " + value);
                return;
            }
            string json = value.Substring(split + 1);
            RunOnMainThread(_ =>
            {
                // Chat messages come as a JSON array and are delivered one by one; other types are
                // one object, and a null decode is dropped.
                if (msgType == (int)LiveChatMessageType.ChatMsg)
                {
                    ReceivedMessageDecodeJsonArray(json, msgType).ForEach(Deliver);
                }
                else
                {
                    LiveChatReceievedMessage msg = LiveMessageDecodeJson(json, msgType);
                    if (msg != null)
                    {
                        Deliver(msg);
                    }
                }
            });
        }

        private void OnNativeConnectStatus(object param)
        {
            int status;
            // A status that is not a number is ignored.
            if (int.TryParse(param as string, out status))
            {
                ReportStatus((LiveChatConnectStatusType)status);
            }
        }

        private void Deliver(LiveChatReceievedMessage msg)
        {
            // Messages for any other room are dropped.
            if (msg.roomId != mRoomId)
            {
                return;
            }
            if (mMsgCallback != null)
            {
                mMsgCallback(msg);
            }
            if (mMsgScreenModelCallback != null)
            {
                mMsgScreenModelCallback(msg);
            }
        }

        private void ReportStatus(LiveChatConnectStatusType status)
        {
            RunOnMainThread(_ =>
            {
                // The status is stored only when the queued action runs, so SendChatMsg sees it
                // after that.
                mConnectStatus = status;
                // Every status goes to all three listeners; unset ones are skipped.
                Action<LiveChatConnectStatusType>[] callbacks = { mRoomConnectCallback, mRoomConnectScreenModelCallback, mRoomConnectVoiceWidgetCallback };
                foreach (Action<LiveChatConnectStatusType> callback in callbacks)
                {
                    if (callback != null)
                    {
                        callback(status);
                    }
                }
            });
        }

        private void RunOnMainThread(Action<object> action)
        {
            // Actions queued on the update event are how results reach the main thread.
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, action);
        }
    }
}
