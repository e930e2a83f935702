/*
 * Native-layout record made only of four string pointers. MarshalData converts all four of them
 * into the matching managed strings.
 */
using System;
using System.Runtime.InteropServices;

namespace ValleTra
{
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_movie_hall_abstract
    {

        public System.IntPtr urlPtr;
        public System.IntPtr idPtr; //电影厅id
        /// <summary>
        /// The colours arrive as text rather than numeric values, so the caller has to parse them
        /// in whatever format native code supplies.
        /// </summary>
        public System.IntPtr openMainColorPtr;
        public System.IntPtr closeMainColorPtr;

        public String url;
        public String id;
        public String openMainColor;
        public String closeMainColor;

        public void MarshalData()
        {
            url = StringUtil.GetString(urlPtr);
            id = StringUtil.GetString(idPtr);
            openMainColor = StringUtil.GetString(openMainColorPtr);
            closeMainColor = StringUtil.GetString(closeMainColorPtr);
        }
    }
}
