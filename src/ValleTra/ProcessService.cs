using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Information the app's processes share, kept as PlayerPrefs strings under "group.key".
    /// </summary>
    public class ProcessService
    {
        public string GetSharedInfoAsString(string group, string key)
        {
            return PlayerPrefs.GetString(group + "." + key, string.Empty);
        }
    }
}
