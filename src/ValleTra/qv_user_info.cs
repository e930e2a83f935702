/*
 * Account details read from native memory in sequential layout. level, vipType, surplus and
 * account_type are read directly as integers, and eleven text pointers are turned into strings by
 * MarshalData. Run it before reading any string field.
 */
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_user_info
    {

        public System.IntPtr namePtr;
        public int level;
        public int vipType;
        public System.IntPtr statusPtr;
        public System.IntPtr typePtr;
        /// <summary>
        /// On 64-bit, surplus sits at 32. Four padding bytes follow so that deadline_tPtr starts at
        /// 40.
        /// </summary>
        public int surplus;
        /// <summary>
        /// Both deadline values arrive as text. Any date comparison has to parse the copied
        /// strings.
        /// </summary>
        public System.IntPtr deadline_tPtr;
        public System.IntPtr deadline_datePtr;
        public System.IntPtr phonePtr;
        public System.IntPtr self_introPtr;
        public System.IntPtr iconPtr;
        /// <summary>
        /// uid is text in this struct. Code comparing it with numeric ids must convert it first.
        /// </summary>
        public System.IntPtr uidPtr;
        public System.IntPtr user_namePtr;
        public System.IntPtr nick_namePtr;
        /// <summary>
        /// This is the only field after the pointers. On 64-bit it lands at offset 104.
        /// </summary>
        public int account_type;

        public String name;
        public String status;
        public String type;
        public string deadline_t;
        public string deadline_date;
        public String phone;
        public String self_intro;
        public String icon;
        public String uid;
        public String user_name;
        public String nick_name;

        /// <summary>
        /// Maps each of the eleven pointers to the string of the matching name, overwriting earlier
        /// values. The integer fields are not touched.
        /// </summary>
        public void MarshalData()
        {
            name = StringUtil.GetString(namePtr);
            status = StringUtil.GetString(statusPtr);
            type = StringUtil.GetString(typePtr);
            deadline_t = StringUtil.GetString(deadline_tPtr);
            deadline_date = StringUtil.GetString(deadline_datePtr);
            phone = StringUtil.GetString(phonePtr);
            self_intro = StringUtil.GetString(self_introPtr);
            icon = StringUtil.GetString(iconPtr);
            uid = StringUtil.GetString(uidPtr);
            user_name = StringUtil.GetString(user_namePtr);
            nick_name = StringUtil.GetString(nick_namePtr);
        }

    }

}
