/*
 * Native-layout pair of a name pointer and an integer id; MarshalData copies the name text into
 * the managed name field.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_head_display_adapt_abstract
    {

        public System.IntPtr namePtr;
        public int id;
        public String name;
        public void MarshalData()
        {
            name = StringUtil.GetString(namePtr);
        }
    }

}
