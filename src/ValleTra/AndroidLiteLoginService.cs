/*
 * Connects a Unity login service to a Java login bridge on Android through JNI. The constructor
 * gets the bridge singleton, installs a proxy callback, arranges for that callback to be cleared
 * on app quit, and then reads the first login snapshot. The login flag, auth cookie and user info
 * are cached from JSON returned by getLoginInfo and refreshed whenever the Java side reports a
 * change. A login fetches the profile, sends it to the bridge as JSON, and waits for a finished
 * message: the change callback posts true and onLogin3DFinished posts false for a non-zero result;
 * the stored callback is then completed on an update event.
 */
using System;
using UnityEngine;

namespace ValleTra
{
    public class AndroidLiteLoginService : LiteLoginService
    {
        private AndroidJavaObject mLoginBridge = null;
        private LoginBridgeCallback mLoginBridgeCallback = null;
        private bool mIsLogin = false;
        private string mAuthCookie = string.Empty;
        /// <summary>
        /// Replaced with a new instance on each successful parse in UpdateLoginInfo; left as it was
        /// when the JSON yields no object.
        /// </summary>
        private qv_user_info mUserInfo;
        /// <summary>
        /// Holds the caller's callback between the bridge login call and the finished message;
        /// written in LoginUpdateUserInfo and read in OnLogin3DFinished.
        /// </summary>
        protected RequestCallback mUpdateUserInfoRequestCallback;

        public AndroidLiteLoginService()
        {
            AndroidJavaClass loginBridgeClass = JNICallUtili.GetClass("com.sylevo.vr.common.passport.LoginBridge");
            JNICallUtili.CallStaticMethod<AndroidJavaObject>(ref mLoginBridge, loginBridgeClass, "getInstance");
            mLoginBridgeCallback = new LoginBridgeCallback(this);
			// The callback is installed before the first UpdateLoginInfo, so a change the Java
			// side reports after that read still reaches this instance.
			mLoginBridge.Call("setCallback", mLoginBridgeCallback);

            VRServiceManager
            .GetGameObjectService()
            .RegisterEventAction((int)GameObjectService.EventType.VRAPP_QUIT, (_p) =>
            {
                DordatorLog.Log("AndroidLiteLoginService : AppQuit");
                // Clearing the Java callback on quit stops the bridge from calling into the proxy
                // after the app begins shutting down.
                mLoginBridge.Call("setCallback", null);
            }, null, false);

            UpdateLoginInfo();
        }

        /// <summary>
        /// Returns whether the Java side flagged this change as coming from the 3D login screen;
        /// onLoginInfoChanged uses the result to post the finished message. If parsing fails, the
        /// cached fields keep their old values and false is returned.
        /// </summary>
        protected bool UpdateLoginInfo()
        {
            string jsonStr = string.Empty;
            JNICallUtili.CallObjectMethod<string>(ref jsonStr, mLoginBridge, "getLoginInfo");
            DordatorLog.Log("AndroidLiteLoginService : UpdateLoginInfo : length=" + (jsonStr == null ? 0 : jsonStr.Length));

            LoginInfo loginInfo = null;
            try
            {
                loginInfo = JsonUtility.FromJson<LoginInfo>(jsonStr);
            }
            catch(Exception e)
            {
                // A malformed string is only logged; loginInfo stays null and the block below is
                // skipped.
                DordatorLog.Log("AndroidLiteLoginService : UpdateLoginInfo : json exception : " + e);
            }


            bool isFromOnLogin3D = false;
            if (loginInfo != null)
            {
                // isLogin is an int flag, so any non-zero value counts as logged in, e.g. 1 gives
                // true and 0 gives false.
                mIsLogin = (loginInfo.isLogin != 0);
                if (mIsLogin)
                {
                    mAuthCookie = loginInfo.authCookie;

                    mUserInfo = new qv_user_info();
                    mUserInfo.uid = loginInfo.userId;
                    mUserInfo.name = loginInfo.userName;
                    mUserInfo.phone = loginInfo.userPhone;
                    mUserInfo.icon = loginInfo.userIcon;
                    mUserInfo.deadline_date = loginInfo.vipDeadLine;
                    mUserInfo.type = loginInfo.type;
                    mUserInfo.vipType = loginInfo.vipType;
                    mUserInfo.status = loginInfo.status;

                    //适配旅行者
                    mUserInfo.nick_name = mUserInfo.name;
                    mUserInfo.user_name = mUserInfo.name;
                }
                else
                {
                    mAuthCookie = string.Empty;
                    // The logged-out state gets an empty user info rather than null, so getters
                    // and the log below see blank fields.
                    mUserInfo = new qv_user_info();
                }
                // Read in both branches, so a logged-out snapshot can still mark itself as coming
                // from 3D login.
                isFromOnLogin3D = (loginInfo.isFromOnLogin3D != 0);
            }

            DordatorLog.Log("AndroidLiteLoginService.UpdateLoginInfo : " + isFromOnLogin3D
                                                                            + ", " + mIsLogin
                                                                            + ", " + !string.IsNullOrEmpty(mAuthCookie)
                                                                            + ", " + mUserInfo.uid
                                                                            + ", " + mUserInfo.name
                                                                            + ", " + mUserInfo.phone
                                                                            + ", " + mUserInfo.icon
                                                                            + ", " + mUserInfo.deadline_date
                                                                            + ", " + mUserInfo.type
                                                                            + ", " + mUserInfo.vipType
                                                                            + ", " + mUserInfo.status);
            return isFromOnLogin3D;
        }

        public override bool IsLogin()
        {
            return mIsLogin;
        }

        protected override string GetAuthCookieBySDK()
        {
            return mAuthCookie;
        }

        protected override qv_user_info GetUserInfoBySDK()
        {
            return mUserInfo;
        }

        public override void UpdateUserInfo(string authCookie, bool isSubAccount, RequestCallback requestCallback)
        {
        }

		/// <summary>
		/// Fetches the user profile, packs it as JSON and starts native login; requestCallback is
		/// kept and completed only after the 3D login signals it has finished; a failed fetch
		/// fails it at once.
		/// </summary>
		protected override void LoginUpdateUserInfo(string authCookie, bool isSubAccount, RequestCallback requestCallback)
        {
            DordatorLog.Log("AndroidLiteLoginService.UpdateUserInfo");
			// The profile fetch reports a single bool through the adapter class; only true moves
			// on to the bridge login.
			UpdateUserInfoByVRApi(authCookie, null ,new UpdateUserInfoRequestCallback((bool isSucceed) =>{
                if(isSucceed)
                {
                    qv_user_info userInfo = GetUserInfoByVRApi();
                    string unityJsonStr = string.Empty;
					try {
						string uname = userInfo.name;
						if (StringUtil.IsEmpty(uname)) {
							// When name is empty, the value from user_name is sent as uname
							// instead.
							uname = userInfo.user_name;
						}
						
                        LitJson.JsonData jsonData = new LitJson.JsonData();
						jsonData["code"] = "A00000";
                        jsonData["uid"] = userInfo.uid;
                        jsonData["uname"] = uname;
                        jsonData["cookie_qencry"] = authCookie;
                        jsonData["phone"] = userInfo.phone;
                        jsonData["icon"] = userInfo.icon;
                        jsonData["self_intro"] = userInfo.self_intro;

                        LitJson.JsonData vipData = new LitJson.JsonData();
						vipData["code"] = "A00000";
                        // level and surplus are turned into strings before they go into the JSON;
                        // the other fields are copied as they are.
                        vipData["level"] = userInfo.level.ToString();
                        vipData["status"] = userInfo.status;
                        vipData["deadline"] = userInfo.deadline_date;
                        vipData["surplus"] = userInfo.surplus.ToString();

                        jsonData["vip"] = vipData;

                        unityJsonStr = jsonData.ToJson();
                        DordatorLog.Log("AndroidLiteLoginService.UpdateUserInfo : response built, uid = " + userInfo.uid);
                    }
                    catch(Exception e){
                        // If building the JSON throws, unityJsonStr stays empty and the bridge
                        // login below still runs with that empty string.
                        DordatorLog.LogError("AndroidLiteLoginService.UpdateUserInfo : json exception : " + e);
                    }

                    // Storing the callback and registering the receiver before calling login puts
                    // the handler in place before the bridge can report back. A second login
                    // before the first finishes overwrites the stored callback, so only the latest
                    // caller is completed.
                    mUpdateUserInfoRequestCallback = requestCallback;
                    VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyOnLogin3DFinished, OnLogin3DFinished);
                    mLoginBridge.Call("login", unityJsonStr);
                }
                else if(requestCallback != null)
                {
                    // With a null requestCallback, a failed profile fetch is dropped without any
                    // report.
                    requestCallback.OnFailed("update user info failed");
                }
            }));
        }

        /// <summary>
        /// Unregisters itself so it runs once per login; it reports the result through an UPDATE
        /// event action, success when true and failure when false.
        /// </summary>
        protected void OnLogin3DFinished(object onLogin3DResult)
        {
            DordatorLog.Log("AndroidLiteLoginService.OnLogin3DFinished : " + onLogin3DResult);
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageKeyOnLogin3DFinished, OnLogin3DFinished);
            // Completion is put off to an update event action instead of running inside the
            // message handler. The payload is unboxed as bool; both senders pass true or false.
            VRServiceManager.GetGameObjectService().RegisterEventAction((int)GameObjectService.EventType.EVENT_ON_UPDATE, (_p) => 
            {
                if(mUpdateUserInfoRequestCallback != null)
                {
                    if((bool)onLogin3DResult)
                    {
                        mUpdateUserInfoRequestCallback.OnSuccess();
                    }
                    else
                    {
                        mUpdateUserInfoRequestCallback.OnFailed("login 3D failed");
                    }
                }
            }, null, false);
        }

        protected override void LogoutBySDK(RequestCallback requestCallback)
        {
            DordatorLog.Log("AndroidLiteLoginService.LogoutBySDK");
            // Success is reported right after the bridge call without waiting for the Java side;
            // cached login state changes only when onLoginInfoChanged arrives later.
            mLoginBridge.Call("logout");
            if(requestCallback != null)
            {
                requestCallback.OnSuccess();
            }
        }

        /// <summary>
        /// Java proxy for the bridge's callback interface; its public method names must match the
        /// Java interface methods, because AndroidJavaProxy dispatches calls by name.
        /// </summary>
        private class LoginBridgeCallback : AndroidJavaProxy
        {
            private AndroidLiteLoginService mLoginSerivce = null;
            public LoginBridgeCallback(AndroidLiteLoginService loginSerivce)
                : base("com.sylevo.vr.common.passport.LoginBridgeCallback")
            {
                mLoginSerivce = loginSerivce;
            }

            public void onLoginInfoChanged()
            {
                DordatorLog.Log("LoginBridgeCallback.onLoginStatusChanged");
                if(mLoginSerivce != null)
                {
                    // The success path of a 3D login goes through here: the refreshed snapshot
                    // carries isFromOnLogin3D, and only then is the finished message posted with
                    // true.
                    bool isFromOnLogin3D = mLoginSerivce.UpdateLoginInfo();
                    if (isFromOnLogin3D)
                    {
                        VRServiceManager.GetMessageService().SendMessage(MessageKeyOnLogin3DFinished, true);
                    }
                    // Posted on every info change, whether or not it came from the 3D login.
                    VRServiceManager.GetMessageService().SendMessage("MessageKeyPassportOptionEnd", true);
                }
            }

            public void onLogin3DFinished(int result)
            {
                DordatorLog.Log("LoginBridgeCallback.onLogin3DFinished : " + result);
                // Only a non-zero result posts a failure, e.g. 1 posts false and 0 posts nothing,
                // since success comes through onLoginInfoChanged.
                if(result != 0)
                {
                    VRServiceManager.GetMessageService().SendMessage(MessageKeyOnLogin3DFinished, false);
                }
            }
        }

        /// <summary>
        /// JsonUtility fills these public fields by matching JSON keys to field names, so renaming
        /// a field breaks parsing of that key; the int fields are read as non-zero flags.
        /// </summary>
        private class LoginInfo
        {
            public int isLogin; // 是否登录
            public string userName; // 昵称
            public string userId; // 用户id
            public string userPhone; // 手机号
            public string userIcon; // 头像url
            public string vipDeadLine; // vip到期时间
            public string authCookie; //authCookie
            public string type; //用户类型
            public int vipType; //会员类型
            public string status; //vip状态
            public int isFromOnLogin3D; // 是否来自登录3D界面
        }

        /// <summary>
        /// Adapts RequestCallback to a single bool action: OnFailed and OnNetworkError both map to
        /// false, and the failure message is not passed on.
        /// </summary>
        protected class UpdateUserInfoRequestCallback : RequestCallback
        {
            private Action<bool> mOnResult;
            public UpdateUserInfoRequestCallback(Action<bool> onResult)
            {
                mOnResult = onResult;
            }

            public void OnSuccess()
            {
                if(mOnResult != null)
                {
                    mOnResult(true);
                }
            }

            public void OnFailed(string msg)
            {
                if(mOnResult != null)
                {
                    mOnResult(false);
                }
            }

            public void OnNetworkError()
            {
                if(mOnResult != null)
                {
                    mOnResult(false);
                }
            }
        }

        /// <summary>
        /// Static so that the nested proxy and the service post and listen on the same message key.
        /// </summary>
        private static string MessageKeyOnLogin3DFinished = "AndroidLiteLoginService_MessageKeyOnLogin3DFinished";
    }
}
