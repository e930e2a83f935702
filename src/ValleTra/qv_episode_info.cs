using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_episode_info
    {
        public System.UInt64 qpId;
        public uint epProbation;
        public System.IntPtr vidPtr;
        public uint type;
        public System.IntPtr namePtr;
        public System.IntPtr subordinateTitlePtr;
        public System.IntPtr picPtr;
        public System.IntPtr panoPicPtr;
        public uint len;
        public System.IntPtr timePtr;
        public System.IntPtr scorePtr;
        public uint is3D;
        public int typeOf3D;
        public uint videoType;
        public float viewAngleX;
        public float viewAngleY;
        public float zoomRate;
        public uint renderingType;
        public System.IntPtr payMarkPtr;
        public uint order;
        public System.UInt64 bsRate;
        public System.IntPtr properTitlePtr;
        public Int64 playCount;
        public int albumSourceType;
        public int upDownStatus;
        public int isSensitive;

#if UNITY_ANDROID || UNITY_EDITOR
        public IntPtr sensitivePersonPtr;
#endif

        public String vid;
        public String name;
        public String subordinateTitle;
        public String pic;
        public String panoPic;
        public String time;
        public String score;
        public String payMark;
        public String properTitle;

#if UNITY_ANDROID || UNITY_EDITOR
        public String sensitivePerson;
#endif

        public void MarshalData()
        {
            vid = StringUtil.GetString(vidPtr);
            name = StringUtil.GetString(namePtr);
            subordinateTitle = StringUtil.GetString(subordinateTitlePtr);
            pic = StringUtil.GetString(picPtr);
            panoPic = StringUtil.GetString(panoPicPtr);
            time = StringUtil.GetString(timePtr);
            score = StringUtil.GetString(scorePtr);
            payMark = StringUtil.GetString(payMarkPtr);
            properTitle = StringUtil.GetString(properTitlePtr);

#if UNITY_ANDROID || UNITY_EDITOR
            sensitivePerson = StringUtil.GetString(sensitivePersonPtr);
#endif
        }

    }

}
