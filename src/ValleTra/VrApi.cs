using System;
using UnityEngine;

namespace ValleTra
{
    public class VrApi
    {
        private static readonly VrApi mInstance = new VrApi();

        public static VrApi GetVrApi()
        {
            return mInstance;
        }

        public string Uuid
        {
            get { return Util.GetUUID(GetDecrypKey()) ?? string.Empty; }
        }

        /// <summary>
        /// The key comes only from the content-API library; without it the answer is empty.
        /// </summary>
        public string GetDecrypKey()
        {
            try
            {
                return StringUtil.GetString(DordatorVideo.qvGetDecrypKey()) ?? string.Empty;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                DordatorLog.LogWarning("VrApi.GetDecrypKey: " + e.GetType().Name);
                return string.Empty;
            }
        }

        // Sign-in is an outside service: a content-API library without it answers "not logged in".
        private const int NotLoggedIn = -1;

        public int GetAuthCookie(out qv_authcookie authCookie)
        {
            authCookie = new qv_authcookie();
            try
            {
                int status = DordatorVideo.qvGetAuthCookie(out authCookie);
                if (status == 0)
                {
                    authCookie.MarshalData();
                }
                return status;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                DordatorLog.LogWarning("VrApi.GetAuthCookie: " + e.GetType().Name);
                authCookie = new qv_authcookie();
                return NotLoggedIn;
            }
        }

        public int GetUserInfo(string authCookie, out qv_user_info userInfo, out qv_status_description reason)
        {
            userInfo = new qv_user_info();
            reason = new qv_status_description();
            try
            {
                int status = DordatorVideo.qvUserInfo(authCookie, out userInfo, out reason);
                if (status == 0)
                {
                    userInfo.MarshalData();
                }
                return status;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                DordatorLog.LogWarning("VrApi.GetUserInfo: " + e.GetType().Name);
                userInfo = new qv_user_info();
                reason = new qv_status_description();
                return NotLoggedIn;
            }
        }
    }
}
