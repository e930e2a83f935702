/*
 * Manufacturer summary with id and count; MarshalData turns the name and initial pointers into
 * managed strings.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_head_display_manufacture_abstract
    {

        public System.IntPtr namePtr;
        public int id;
        public uint count;
        /// <summary>
        /// On 64-bit, id and count fill offsets 8 to 15, so initialPtr lands aligned at 16.
        /// </summary>
        public System.IntPtr initialPtr;
        public String name;
        public String initial;
        public void MarshalData()
        {
            name = StringUtil.GetString(namePtr);
            initial = StringUtil.GetString(initialPtr);
        }
    }

}
