using System.IO;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Where the resources of the Android plug-in are installed on the device.
    /// </summary>
    public class PluginService
    {
        public string GetAbsolutePath()
        {
            return Path.Combine(Application.persistentDataPath, "plugin");
        }
    }
}
