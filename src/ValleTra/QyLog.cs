/*
 * Wraps a native logging library through P/Invoke. Initialize chooses a process type from a
 * platform check and passes it to qlInit with the level, the mode and Unity's persistent data
 * path. In debug builds it then forces hybrid output. The other entry points set the level or
 * mode, write one message, or fill a log_buffer, whose MarshalData turns the native pointer into a
 * managed string. The constant classes hold the int codes passed across the boundary.
 */
using System.Runtime.InteropServices;
using System;

namespace ValleTra
{
    public class QlProcessType
    {
        public const int PROCESS_NORMAL = 0;
        public const int PROCESS_CLIENT = 1;
        public const int PROCESS_SERVER = 2;
    }
    public class QlLogLevel
    {
        public const int LOG_UNKNOWN = 0;
        public const int LOG_DEFAULT = 1;
        public const int LOG_VERBOSE = 2;
        public const int LOG_DEBUG = 3;
        public const int LOG_INFO = 4;
        public const int LOG_WARN = 5;
        public const int LOG_ERROR = 6;
        public const int LOG_FATAL = 7;
        public const int LOG_SILENT = 8;
        public const int LOG_DYNAMIC = 9;
    }

    public class QlLogMode
    {
        public const int LOG_NOLOG = 0;//禁止打印log日志
        public const int LOG_HYBRID = 1;//同时打印终端日志和文件日志
        public const int LOG_CONSOLE = 2;//只打印终端日志
        public const int LOG_FILEOUTPUT = 4;//只打印文件日志
    }


    [StructLayout(LayoutKind.Sequential)]
    public struct log_buffer
    {
        public System.IntPtr data_ptr;
        private string data;
        /// <summary>
        /// Reads the string at data_ptr, so it only makes sense after qlGetLog has filled the
        /// pointer.
        /// </summary>
        public void MarshalData()
        {
            this.data = StringUtil.GetString(data_ptr);
        }
    }

    public class QyLog
    {
        private const string QL_DLL_NAME = "libqiyilog";

         /// <summary>
         /// Kept private so callers go through Initialize, which supplies the process type and the
         /// log directory.
         /// </summary>
         [DllImport(QL_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "qlInit")]
         private static extern void qlInit(int process_type, int log_level, int log_mode, string file_path);

        [DllImport(QL_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "qlSetLogLevel")]
        public static extern void qlSetLogLevel(int log_level);

        [DllImport(QL_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "qlSetLogMode")]
        public static extern void qlSetLogMode(int log_mode);

        [DllImport(QL_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "qlLog")]
        public static extern void qlLog(string module, int log_level, string msg);

        [DllImport(QL_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "qlGetLog")]
        public static extern void qlGetLog(ref log_buffer log);

        public static void Initialize(int log_level = QlLogLevel.LOG_VERBOSE, int log_mode = QlLogMode.LOG_HYBRID)
        {
            int process_type = QlProcessType.PROCESS_NORMAL;
            // Cardboard-category platforms register as a client process; every other platform
            // registers as a normal process.
            if(PlatformManager.CheckIfCardboardCategory())
                process_type = QlProcessType.PROCESS_CLIENT;

            int mode = log_mode;
            qlInit(process_type, log_level, mode, UnityEngine.Application.persistentDataPath);

            // This runs after qlInit, so in a debug build it overrides any log_mode the caller
            // passed. For example, LOG_NOLOG becomes LOG_HYBRID.
            if(UnityEngine.Debug.isDebugBuild)
                qlSetLogMode(QlLogMode.LOG_HYBRID);
        }
    }
}
