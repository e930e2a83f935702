using System;

namespace ValleTra.NativePanel
{
    /// <summary>
    /// Opens and closes the panels that the native side draws.
    /// </summary>
    public class NativePanelCtrl
    {
        [Serializable]
        public class NativePanelParam
        {
            public string nativePanelName = string.Empty;
            public string msgKeyToUnityWhenNativePanelClosed = string.Empty;
            public string srcPanelStatistic = string.Empty;
        }
    }
}
