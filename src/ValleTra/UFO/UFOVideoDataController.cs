/*
 * Connects one live room's chat for a VR view: it joins and leaves the room through the live chat
 * service, sends user messages, and fetches the shortcut bullet-screen list and the current user's
 * uid. Blocking VrApi calls run as TVAPI thread-pool tasks, and their results are handed to a
 * callback, so shortcut data, send parameters and the uid all arrive asynchronously. The
 * connect-status callback records mConnectStatus, which GetMessageParams reads on a pool thread,
 * so a message is sent only after the room has reported Connected. A successful send-parameter
 * lookup fills mUid, which Uid and GetUid reuse afterwards.
 */
using static ValleTra.LiveChatService;
using System;
using System.Collections;
using UnityEngine;
using VRThreadPool;

namespace ValleTra.UFO
{
	/// <summary>
	/// 赭石界面数据管理器
	/// </summary>
	public class UFOVideoDataController
	{
		/// <summary>
		/// Resolved when the controller is constructed, so an instance keeps using the service
		/// object returned at that moment.
		/// </summary>
		private LiveChatService mLiveChatService = VRServiceManager.GetLiveChatService();
		private System.Action<CbParam> mCallBack;
		private ulong mRoomId;
		/// <summary>
		/// Last status reported by the service; GetMessageParams reads it on a thread-pool thread
		/// to decide whether a message may be sent.
		/// </summary>
		private LiveChatService.LiveChatConnectStatusType mConnectStatus;
		/// <summary>
		/// Set when a non-settled status triggers the single reconnect attempt, and cleared again
		/// by a settled status.
		/// </summary>
		private bool mReconnectTried;
		private System.Action<LiveChatService.LiveChatReceievedMessage> mLiveChatMsgReceiveCallback;
		/// <summary>
		/// Null until GetMessageParams gets user info successfully; GetUid then returns it without
		/// querying VrApi again.
		/// </summary>
		private string mUid;

		public UFOVideoDataController(ulong roomId)
		{
			mRoomId = roomId;
		}


		/// <summary>
		/// 连接状态
		/// </summary>
		private LiveChatService.LiveChatConnectStatusType ConnectStatus
		{
			get { return mConnectStatus; }
		}
		/// <summary>
		/// 当前用户uid
		/// </summary>
		public string Uid
		{
			get	{ return mUid; }
		}

		/// <summary>
		/// 获取快捷弹幕数据
		/// </summary>
		public void QueryShortCutMessage(System.Action<VRThreadPool.ClientHandle, VRThreadPool.TaskStatus, object> DataReadyCb)
		{
			DordatorLog.LogKeyInfo("UFOVideoDataController.QueryShortCutMessage");
			// GetShortCutMsgFromSetver runs on the TVAPI pool, and its CbParam result is passed to
			// DataReadyCb as the third argument.
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, GetShortCutMsgFromSetver, DataReadyCb, "UFOVideoDataController:QueryShortCutMessage");
		}

		/// <summary>
		/// 连接直播间
		/// </summary>
		/// <param name="liveChatMsgReceiveCallback"></param>
		public void ConnectRoom(System.Action<LiveChatReceievedMessage> liveChatMsgReceiveCallback)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.ConnectRoom");
			// Stored so DisConnectRoom can hand the same delegate back to the service, and so the
			// reconnect path can reuse it.
			mLiveChatMsgReceiveCallback = liveChatMsgReceiveCallback;
			mLiveChatService.ConnectRoom(DordatorPlayType.Live, (long)mRoomId, liveChatMsgReceiveCallback, LiveChatConnectStatusCallback);
		}

		/// <summary>
		/// 断开直播间连接
		/// </summary>
		public void DisConnectRoom()
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.DisConnectRoom");
			// Passes the delegate stored by the last ConnectRoom; if ConnectRoom was never called,
			// this is null.
			mLiveChatService.DisconnectRoom(mLiveChatMsgReceiveCallback);
		}

		/// <summary>
		/// 发送消息
		/// </summary>
		public void SendMessage(string msg)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.SendMessage");
			LiveChatService.LiveChatMessageParam param = new LiveChatMessageParam();
			param.roomId = (long)mRoomId;
			param.content = msg;

			//在线程池中获取AuthCookie，用户昵称，头像
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, parameter => { return GetMessageParams(param); }, GetMessageParamsCallback, "UFOVideoDataController:SendMessage");
		}

		/// <summary>
		/// 聊天室连接状态回调
		/// </summary>
		private void LiveChatConnectStatusCallback(LiveChatService.LiveChatConnectStatusType connectStatus)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.LiveChatMsgReceiveCallback:connectStatus = " + JsonUtility.ToJson(connectStatus));
			// Stored before the retry decision so that a send queued from now on sees the newest
			// status.
			mConnectStatus = connectStatus;
			// Connected, Disconnected and UserLoginConnected are the only statuses treated as
			// settled. Any other status starts one new connect attempt with the same handler, and
			// no further attempt is made until a settled status is reported.
			if (connectStatus != LiveChatConnectStatusType.Connected
					&& connectStatus != LiveChatService.LiveChatConnectStatusType.Disconnected
					&& connectStatus != LiveChatService.LiveChatConnectStatusType.UserLoginConnected)
			{
				if (!mReconnectTried)
				{
					mReconnectTried = true;
					ConnectRoom(mLiveChatMsgReceiveCallback);
				}
			}
			else
			{
				mReconnectTried = false;
			}
		}

		/// <summary>
		/// 获取消息参数
		/// </summary>
		private object GetMessageParams(object paramObj)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParams");

			// Only Connected passes here; UserLoginConnected, although the status callback treats
			// it as settled, still makes this return null, so nothing is sent.
			if (mConnectStatus != LiveChatService.LiveChatConnectStatusType.Connected)
			{
				DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParams: Error! mConnectStatus = " + mConnectStatus.ToString());
				return null;
			}

			qv_authcookie authCookie;
			int status = VrApi.GetVrApi().GetAuthCookie(out authCookie);
			if (status == 0)
			{
				// SendMessage queues a LiveChatMessageParam, so the cast holds; its fields are
				// filled in place and the same object is returned.
				LiveChatMessageParam param = (LiveChatMessageParam)paramObj;
				param.authCookie = authCookie.authcookie;

				qv_user_info userInfo;
				userInfo = new qv_user_info();
				qv_status_description reason;
				reason = new qv_status_description();
				int status1 = VrApi.GetVrApi().GetUserInfo(authCookie.authcookie, out userInfo, out reason);
				if (status1 == 0)
				{
					param.nickName = userInfo.nick_name;
					param.icon = userInfo.icon;
					// Cached so that Uid and later GetUid calls can answer without another VrApi
					// round trip.
					mUid = userInfo.uid;
					DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParams:param:roomId = " + param.roomId);
					return param;
				}
				else
				{
					DordatorLog.LogError("UFOVideoDataController.GetMessageParams:GetUserInfo error!status =" + status1);
				}
			}
			else
			{
				DordatorLog.LogError("UFOVideoDataController.GetMessageParams:GetAuthCookie error!status =" + status);
			}
			return null;
		}

		/// <summary>
		/// 获取消息参数回调
		/// </summary>
		private void GetMessageParamsCallback(VRThreadPool.ClientHandle handle, TaskStatus sta, object paramObj)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParamsCallback");
			// Null means GetMessageParams failed, either because the room was not Connected or
			// because a VrApi call returned a nonzero status; the message is dropped with only a
			// log entry.
			if (paramObj == null)
			{
				DordatorLog.LogError("UFOVideoDataController.GetMessageParamsCallback: Error! paramObj = null");
				return;
			}
			LiveChatMessageParam param = (LiveChatMessageParam)paramObj;
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParamsCallback:param:roomId = " + param.roomId);

			// The send result is only logged, so callers of SendMessage learn nothing of success
			// or failure.
			mLiveChatService.SendChatMsg(param, delegate (LiveChatSendMsgResult msgResult)
			{
				DordatorLog.LogDebugInfo("UFOVideoDataController.GetMessageParamsCallback:result = " + JsonUtility.ToJson(msgResult));
			});
		}

		/// <summary>
		/// 线程池任务：获取快捷弹幕数据
		/// </summary>
		private object GetShortCutMsgFromSetver(object param)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetData");

			uint bulletScreenCnt = 0;
			int status = VrApi.GetVrApi().QueryBulletScreens(out bulletScreenCnt);

			CbParam cbParam;
			cbParam = new CbParam();
			// Count holds the number VrApi reported, even if fetching some entries below fails;
			// for example, a count of 3 with index 1 failing gives Count 3 but only two strings.
			cbParam.Count = bulletScreenCnt;
			cbParam.Status = status;
			if (status == 0)
			{
				// ShortCutMessages is assigned only when status is 0, so a consumer should check
				// Status before reading it.
				cbParam.ShortCutMessages = new ArrayList();
				for (int kk = 0; kk < bulletScreenCnt; kk++)
				{
					qv_pchar_wrapper bulletScreen;
					int ret = VrApi.GetVrApi().GetBulletScreen((uint)kk, out bulletScreen);
					if (ret == 0)
					{
						cbParam.ShortCutMessages.Add(StringUtil.GetString(bulletScreen.pchar));
					}
				}
			}
			return cbParam;
		}



		/// <summary>
		/// 通过线程池获取当前用户uid
		/// </summary>
		public void GetUidByThread(System.Action<VRThreadPool.ClientHandle, VRThreadPool.TaskStatus, object> GetUidCallback)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetUidByThread()");
			// When the user is not logged in, no task is queued and GetUidCallback is never
			// invoked.
			if (VRServiceManager.GetLoginService().GetLoginType() == LoginType.NotLogin)
			{
				DordatorLog.LogDebugInfo("UFOVideoDataController.GetUidByThread:用户未登录！ ");
				return;
			}
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, GetUid, GetUidCallback, string.Empty);
		}

		/// <summary>
		/// 线程池任务：获取uid
		/// </summary>
		private object GetUid(object param)
		{
			DordatorLog.LogDebugInfo("UFOVideoDataController.GetUid:param = " + JsonUtility.ToJson(param));

			// A uid cached by a successful send lookup is returned first; a uid fetched below is
			// returned but not stored in mUid.
			if (mUid != null)
			{
				return mUid;
			}
			qv_authcookie authCookie;
			int status = VrApi.GetVrApi().GetAuthCookie(out authCookie);
			if (status == 0)
			{
				qv_user_info userInfo;
				userInfo = new qv_user_info();
				qv_status_description reason;
				reason = new qv_status_description();
				int status1 = VrApi.GetVrApi().GetUserInfo(authCookie.authcookie, out userInfo, out reason);
				if (status1 == 0)
				{
					return userInfo.uid;
				}
				else
				{
					DordatorLog.LogError("UFOVideoDataController.GetUid:GetUserInfo error!status =" + status1);
				}
			}
			else
			{
				DordatorLog.LogError("UFOVideoDataController.GetUid:GetAuthCookie error!status =" + status);
			}
			// Null reaches the callback when either VrApi call fails.
			return null;
		}

	}
}
