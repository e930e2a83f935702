/*
 * Holds a native auth cookie pointer; MarshalData copies the text behind it into authcookie for
 * managed use.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_authcookie
    {
        public System.IntPtr authcookiePtr;
        public String authcookie;

        public void MarshalData()
        {
            authcookie = StringUtil.GetString(authcookiePtr);
        }
    }
}
