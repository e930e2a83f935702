namespace ValleTra.NativePanel
{
    /// <summary>
    /// Hands the phone side a native panel to open, or the app's own 2D side, through the Java
    /// bridge of the current activity.
    /// </summary>
    public class AndroidNativePanelUtil : INativePanelUtil
    {
        public void OpenNativePanel(string activityName, string param)
        {
            JNICallUtili.ConnectToActivity().Call("openNativePanel", activityName, param);
        }

        public void FinishUnity(bool isRealFinish, string param)
        {
            JNICallUtili.ConnectToActivity().Call("finishUnity", isRealFinish, param);
        }
    }
}
