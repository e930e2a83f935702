using VRThreadPool;

namespace ValleTra
{
    /// <summary>
    /// Login through a passport SDK: the SDK holds the login state; the content API's session
    /// cookie is turned into a profile (VrApi) and handed to the SDK.
    /// </summary>
    public abstract class LiteLoginService : LoginService
    {
        private qv_user_info mVRApiUserInfo;

        public override int Initialize(object param)
        {
            mIsInitialized = true;
            return Status.Succeeded;
        }

        public override int Uninitialize()
        {
            mIsInitialized = false;
            return Status.Succeeded;
        }

        public override string GetAuthCookie()
        {
            return IsLogin() ? GetAuthCookieBySDK() : string.Empty;
        }

        public override qv_user_info GetUserInfo()
        {
            return GetUserInfoBySDK();
        }

        public override LoginType GetLoginType()
        {
            return IsLogin() ? LoginType.Lite : LoginType.NotLogin;
        }

        public abstract void UpdateUserInfo(string authCookie, bool isSubAccount, RequestCallback requestCallback);
        protected abstract string GetAuthCookieBySDK();
        protected abstract qv_user_info GetUserInfoBySDK();
        protected abstract void LoginUpdateUserInfo(string authCookie, bool isSubAccount, RequestCallback requestCallback);
        protected abstract void LogoutBySDK(RequestCallback requestCallback);

        /// <summary>
        /// Fetches the profile of authCookie on the login pool; on success GetUserInfoByVRApi returns
        /// it. A non-null uid must match the fetched one. The callback runs on the main thread.
        /// </summary>
        protected void UpdateUserInfoByVRApi(string authCookie, string uid, RequestCallback requestCallback)
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.Login, (param) =>
            {
                qv_user_info userInfo;
                qv_status_description reason;
                int status = VrApi.GetVrApi().GetUserInfo(authCookie, out userInfo, out reason);
                if (status != 0)
                {
                    return StringUtil.GetString(reason.msg) ?? ("user info error " + status);
                }
                return uid == null || uid == userInfo.uid ? (object)userInfo : "user info of another uid";
            }, (handle, taskStatus, result) =>
            {
                if (taskStatus.Success && result is qv_user_info)
                {
                    mVRApiUserInfo = (qv_user_info)result;
                }
                if (requestCallback == null)
                {
                    return;
                }
                if (!taskStatus.Success)
                {
                    requestCallback.OnNetworkError();
                }
                else if (result is qv_user_info)
                {
                    requestCallback.OnSuccess();
                }
                else
                {
                    requestCallback.OnFailed((string)result);
                }
            }, "LiteLoginService.UpdateUserInfoByVRApi");
        }

        protected qv_user_info GetUserInfoByVRApi()
        {
            return mVRApiUserInfo;
        }
    }
}
