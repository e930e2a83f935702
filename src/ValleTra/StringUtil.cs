using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValleTra
{
    public static class StringUtil
    {
        // Native strings are UTF-8 (titles are Chinese); a null pointer stays null.
        public static string GetString(IntPtr p)
        {
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(p);
        }

        public static string GetString(string s)
        {
            // Null becomes empty, so callers need no check.
            return s ?? string.Empty;
        }

        public static bool IsEmpty(string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static string JonitWithNull(params object[] objs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object o in objs)
            {
                // No separator: ("a", null, 3) gives "anull3".
                sb.Append(o == null ? "null" : o.ToString());
            }
            return sb.ToString();
        }

        // "mm:ss", or "HH:mm:ss" from one hour on.
        public static string GetVideoLengthString(uint seconds)
        {
            // e.g. 3725 gives 01:02:05 and 125 gives 02:05. Hours do not wrap at 24.
            uint h = seconds / 3600, m = seconds / 60 % 60, s = seconds % 60;
            return h > 0 ? string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s) : string.Format("{0:D2}:{1:D2}", m, s);
        }
    }
}
