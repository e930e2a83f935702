using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Takes the play request that the native 2D side sends as JSON and keeps it for the video
    /// page.
    /// </summary>
    public class TwoDVideoPlayMessageHandler
    {
        private static TwoDVideoPlayMessageHandler mInstance;

        public static TwoDVideoPlayMessageHandler GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new TwoDVideoPlayMessageHandler();
            }
            return mInstance;
        }

        public Entry.EntryInfoStruct? PendingEntry { get; private set; }

        public void Init()
        {
            PendingEntry = null;
        }

        public void HandleTwoDPlayMessage(string bizParamJson)
        {
            DordatorLog.LogKeyInfo("TwoDVideoPlayMessageHandler: " + bizParamJson);
            PendingEntry = JsonUtility.FromJson<Entry.EntryInfoStruct>(bizParamJson);
        }
    }
}
