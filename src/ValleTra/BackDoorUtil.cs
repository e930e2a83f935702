using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Debug back door: stores the choices in PlayerPrefs, read at the next start (DordatorLog.Initialize
    /// reads the log level).
    /// </summary>
    public static class BackDoorUtil
    {
        // 0 release server, 1 test server.
        public static void SwitchServer(uint server)
        {
            PlayerPrefs.SetInt(PlayerPrefsKey.BackDoorServerPrefStr, (int)server);
            PlayerPrefs.Save();
        }

        // "1" release pingback, "4" test pingback.
        public static void SetPingbackMode(string mode)
        {
            PlayerPrefs.SetString(PlayerPrefsKey.BackDoorPingbackPrefStr, mode);
            PlayerPrefs.Save();
        }

        // A DordatorLog.LogLevel value.
        public static void SetLogLevel(int level)
        {
            PlayerPrefs.SetInt(PlayerPrefsKey.BackDoorLogLevelPrefStr, level);
            PlayerPrefs.Save();
        }
    }
}
