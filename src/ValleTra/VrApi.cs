using UnityEngine;

namespace ValleTra
{
    public class VrApi
    {
        /// <summary>
        /// Built once when the type is initialized; GetVrApi always returns this instance.
        /// </summary>
        private static readonly VrApi mInstance = new VrApi();

        public static VrApi GetVrApi()
        {
            return mInstance;
        }

        public string Uuid
        {
            // Never null: a null from Util.GetUUID becomes an empty string.
            get { return Util.GetUUID(GetDecrypKey()) ?? string.Empty; }
        }

        public string GetDecrypKey()
        {
            return StringUtil.GetString(DordatorVideo.qvGetDecrypKey()) ?? string.Empty;
        }

        public int GetAuthCookie(out qv_authcookie authCookie)
        {
            int status = DordatorVideo.qvGetAuthCookie(out authCookie);
            // Fields are marshalled only on status 0; on failure the struct comes back as the
            // native call left it.
            if (status == 0)
            {
                authCookie.MarshalData();
            }
            return status;
        }

        public int GetUserInfo(string authCookie, out qv_user_info userInfo, out qv_status_description reason)
        {
            int status = DordatorVideo.qvUserInfo(authCookie, out userInfo, out reason);
            if (status == 0)
            {
                userInfo.MarshalData();
            }
            return status;
        }

        public int QueryTotalPlayMenuItemCount(ulong qpId, ref uint count)
        {
            // The incoming count is never read; the native call overwrites it.
            return DordatorVideo.qvQueryTotalPlayMenuItemCount(qpId, out count);
        }

        public int QueryPlayMenuItems(ulong qpId, uint queryCount, int startIndex)
        {
            // startIndex must not be negative, since it is cast to uint.
            return DordatorVideo.qvQueryPlayMenuItems(qpId, queryCount, (uint)startIndex);
        }

        public int GetPlayMenuItemCount(ulong qpId, ref uint count)
        {
            return DordatorVideo.qvGetPlayMenuItemCount(qpId, out count);
        }

        public int GetPlayMenuItem(ulong qpId, uint index, ref qv_play_menu_item item)
        {
            // The incoming item is overwritten, and only status 0 marshals it.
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
