/*
 * Wraps one native log string pointer; MarshalData copies its text into log for managed use.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_log_info
    {
        public System.IntPtr logPtr;
        public String log;
        public void MarshalData()
        {
            log = StringUtil.GetString(logPtr);
        }
    }
}
