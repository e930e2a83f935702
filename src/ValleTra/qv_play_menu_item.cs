/*
 * Sequential struct for one play menu entry read from native memory. Integer fields are read
 * directly, and six text pointers are converted to strings by MarshalData. Read the string fields
 * only after that call.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_play_menu_item
    {
        public System.UInt64 qpId;
        /// <summary>
        /// On 64-bit, epProbation sits at offset 8. Four padding bytes follow so that vidPtr starts
        /// aligned at 16.
        /// </summary>
        public int epProbation; 
        public System.IntPtr vidPtr;
        public int type;
        public System.IntPtr namePtr;
        /// <summary>
        /// This is a UInt64, so it takes eight bytes at offset 40 on 64-bit. Changing its type
        /// would move every later field.
        /// </summary>
        public System.UInt64 len;
        public int is3D;
        public int videoType;
        public int order;
        public System.IntPtr payMarkPtr;
        public System.IntPtr picPtr;
        public int chnId;
        public int tvsets;
        public int episodesNum;
        public System.IntPtr latesttimePtr;
        public System.IntPtr scorePtr;
        public int panoType;
        public int albumSourceType;

        public String vid;
        public String name;
        public String payMark;
        public String pic;
        public String latesttime;
        public String score;

        /// <summary>
        /// Copies only the six pointer fields. The numeric fields and the pointers themselves are
        /// left untouched.
        /// </summary>
        public void MarshalData()
        {
            vid = StringUtil.GetString(vidPtr);
            name = StringUtil.GetString(namePtr);
            payMark = StringUtil.GetString(payMarkPtr);
            pic = StringUtil.GetString(picPtr);
            latesttime = StringUtil.GetString(latesttimePtr);
            score = StringUtil.GetString(scorePtr);
        }

    }

}
