/*
 * Wraps one native configuration pointer; MarshalData copies its text into config, which stays
 * unset until then.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_interactive_config
    {
        public System.IntPtr configPtr;
        public String config;
        public void MarshalData()
        {
            config = StringUtil.GetString(configPtr);
        }
    }
}
