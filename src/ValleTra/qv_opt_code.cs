/*
 * Carries native opt_code and expire pointers; MarshalData copies both into managed strings.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_opt_code
    {
        public System.IntPtr opt_codePtr;
        /// <summary>
        /// expire is text, not a time type, so comparisons need parsing first.
        /// </summary>
        public System.IntPtr expirePtr;
        public String opt_code;
        public String expire;

        public void MarshalData()
        {
            opt_code = StringUtil.GetString(opt_codePtr);
            expire = StringUtil.GetString(expirePtr);
        }
    }
}
