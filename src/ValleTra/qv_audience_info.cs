/*
 * Sequential struct that receives audience data from native memory; MarshalData turns the icon
 * pointer into the managed userIcon string.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_audience_info
    {
        public System.IntPtr userIconPtr;
        public int badgeLevel;
        public int guardLevel; 
        public String userIcon;
        public void MarshalData()
        {
            userIcon = StringUtil.GetString(userIconPtr);
        }
    }
}
