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

        public int QueryTotalPlayMenuItemCount(ulong qpId, ref uint count)
        {
            return DordatorVideo.qvQueryTotalPlayMenuItemCount(qpId, out count);
        }

        public int QueryPlayMenuItems(ulong qpId, uint queryCount, int startIndex)
        {
            return DordatorVideo.qvQueryPlayMenuItems(qpId, queryCount, (uint)startIndex);
        }

        public int GetPlayMenuItemCount(ulong qpId, ref uint count)
        {
            return DordatorVideo.qvGetPlayMenuItemCount(qpId, out count);
        }

        public int GetPlayMenuItem(ulong qpId, uint index, ref qv_play_menu_item item)
        {
            int status = DordatorVideo.qvGetPlayMenuItem(qpId, index, out item);
            if (status == 0)
            {
                item.MarshalData();
            }
            return status;
        }

        public int GetAlbumFatherCollectionCount(ulong qpId, out uint count)
        {
            return DordatorVideo.qvGetAlbumFatherCollectionCount(qpId, out count);
        }

        public int GetAlbumFatherCollection(ulong qpId, uint index, out uint fatherQpId)
        {
            return DordatorVideo.qvGetAlbumFatherCollection(qpId, index, out fatherQpId);
        }

        public int QueryBulletScreens(out uint count)
        {
            return DordatorVideo.qvQueryBulletScreens(out count);
        }

        public int GetBulletScreen(uint index, out qv_pchar_wrapper bulletScreen)
        {
            return DordatorVideo.qvGetBulletScreen(index, out bulletScreen);
        }
    }
}
