namespace ValleTra
{
    /// <summary>
    /// Sign-in service; subclasses report whether a user is signed in and give the auth cookie,
    /// user info and login type.
    /// </summary>
    public abstract class LoginService : VRService
    {
        public interface LoginCallback
        {
            void OnSuccess();
            void OnFailed(string msg);
            void OnNetworkError();
            void OnNewDeviceH5();
            void OnNewDevice();
            void OnInsecure(string authcookie);
            void OnNeedVcode(string msg);
        }

        /// <summary>
        /// The shorter outcome set, for requests that can only succeed, fail with a message or fail
        /// on the network.
        /// </summary>
        public interface RequestCallback
        {
            void OnSuccess();
            void OnFailed(string msg);
            void OnNetworkError();
        }

        public abstract bool IsLogin();
        public abstract string GetAuthCookie();
        public abstract qv_user_info GetUserInfo();
        public abstract LoginType GetLoginType();
    }
}
