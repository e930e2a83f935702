/*
 * User profile for one uid read from native memory. Three text pointers become strings through
 * MarshalData, and the uid and four counters are read directly.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_user_info_per_uid
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public System.IntPtr iconPtr;
        [MarshalAs(UnmanagedType.LPStr)]
        public System.IntPtr nicknamePtr;
        [MarshalAs(UnmanagedType.LPStr)]
        public System.IntPtr self_introPtr;
        /// <summary>
        /// After three pointers, uid is at offset 24 on 64-bit, and the four UInt32 counters fill
        /// offsets 32 to 47.
        /// </summary>
        public UInt64 uid;
        public UInt32 public_play_count;
        public UInt32 public_video_count;
        public UInt32 followed_count;
        public UInt32 following_count;


        public String icon;
        public String nickname;
        public String self_intro;
        /// <summary>
        /// Run this before reading icon, nickname or self_intro.
        /// </summary>
        public void MarshalData()
        {
            icon = StringUtil.GetString(iconPtr);
            nickname = StringUtil.GetString(nicknamePtr);
            self_intro = StringUtil.GetString(self_introPtr);
        }

    }
}
