/*
 * Display adaptation values read from native memory in sequential order; MarshalData copies the
 * single text pointer into pic.
 */
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_head_display_adapt_info
    {
        public int screenDistance;
        public int lensSpacing;
        public int alignment;
        public float offset;
        public float k1;
        public float k2;
        public int andleUp;
        public int andleDown;
        public int andleIn;
        public int andleOut;
        public int supportPress;
        /// <summary>
        /// The eleven four-byte fields before it end at 44, so on 64-bit padding places picPtr at
        /// 48.
        /// </summary>
        public System.IntPtr picPtr;
        public String pic;
        public void MarshalData()
        {
            pic = StringUtil.GetString(picPtr);
        }
    }

}
