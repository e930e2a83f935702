/*
 * Sends a comment for a room through the live-chat and TV API services, and stores a PlayerPrefs
 * flag telling whether the voice feature is being shown for the first time. A send waits until the
 * chat service reports the user-login-connected state. It then queues the publish on the TV API
 * thread pool, passing the caller's callback along.
 */
using ValleTra;
using UnityEngine;
using VRThreadPool;

public class VoiceDataController {

	public VoiceDataController() { }

	/*!
	 * 向服务器发送弹幕
	 * 
	 */
	public void SendMessageToServer(long roomId, string comment, System.Action<ClientHandle, TaskStatus, object> callback) {
		DordatorLog.LogDebugInfo("VoiceDataController.SendMessage()");
		// If the user is already connected, the comment is sent at once. Otherwise a status
		// callback is registered in the VoiceWidget slot. Other statuses are ignored and the
		// callback stays registered until the first connected status arrives.
		if (VRServiceManager.GetLiveChatService().mConnectStatus == LiveChatService.LiveChatConnectStatusType.UserLoginConnected)
		{
			SendMessageAfterLoginConnected(roomId, comment, callback);
		} else {
			VRServiceManager.GetLiveChatService().SetCallback(
				null,
				(LiveChatService.LiveChatConnectStatusType connectStatus) => {

				DordatorLog.LogDebugInfo("VoiceDataController.SendMessageAfterLoginConnected:connectStatus = ", connectStatus);
				if (connectStatus == LiveChatService.LiveChatConnectStatusType.UserLoginConnected)
					{
						SendMessageAfterLoginConnected(roomId, comment, callback);
					
						// 清除
						VRServiceManager.GetLiveChatService().SetCallback(
								null,
								null,
								LiveChatService.LiveChatCallbackFromType.VoiceWidget
							);
					}
				},
				LiveChatService.LiveChatCallbackFromType.VoiceWidget
				);
		}
	}

	private void SendMessageAfterLoginConnected(long roomId, string comment, System.Action<ClientHandle, TaskStatus, object> callback) {
		
		DordatorLog.LogDebugInfo("VoiceDataController.SendMessageAfterLoginConnected:roomId = ", roomId, "comment = ", comment);
		VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, new UserTask((System.Object param) => {
			return VRServiceManager.GetTVApiService().PublishComment(roomId, comment);
		}), callback, "VoiceDataController:SendMessage", null);
	}

    /*!
	 * 是否第一次展示 用
	 * 
	 */
    private const string VOICE_FIRST_SHOW_KEY = "voice_first_show_key";
    public bool IsFirstShow() {
        // A missing key counts as a first show. A stored 0 means true and any other value means
        // false, which matches SaveIsFirstShow writing 0 for true and 1 for false.
        if (PlayerPrefs.HasKey(VOICE_FIRST_SHOW_KEY)) {
            return PlayerPrefs.GetInt(VOICE_FIRST_SHOW_KEY) == 0 ? true : false;
        }
        return true;
    }

    public void SaveIsFirstShow(bool IsFirstShow) {

        if (IsFirstShow) {
            PlayerPrefs.SetInt(VOICE_FIRST_SHOW_KEY, 0);
        } else {
            PlayerPrefs.SetInt(VOICE_FIRST_SHOW_KEY, 1);
        }
    }
}
