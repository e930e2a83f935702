/*
 * Sequential struct for renewal state reported by native code: six uint flags, then two text
 * pointers that MarshalData copies into newAuthcookie and RenewMsg.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_authcookie_renew_pub_info
    {
        /// <summary>
        /// Each flag is a four-byte uint, so the six together end at 24 and newAuthcookiePtr starts
        /// there aligned.
        /// </summary>
        public uint isNeedRenew;
        public uint isCbReturn;
        public uint isCbSucceed;
        public uint isRenewFinish;
        public uint isRenewSucceed;
        public uint isAuthcookieChanged;
        public System.IntPtr newAuthcookiePtr;
        public System.IntPtr RenewMsgPtr;
        public String newAuthcookie;
        public String RenewMsg;

        public void MarshalData()
        {
            newAuthcookie = StringUtil.GetString(newAuthcookiePtr);
            RenewMsg = StringUtil.GetString(RenewMsgPtr);
        }
    }
}
