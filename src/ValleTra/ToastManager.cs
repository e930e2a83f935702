namespace ValleTra
{
    /// <summary>
    /// Shows one toast at a time; a newer toast replaces the one shown, and closing a toast that
    /// is no longer shown does nothing.
    /// </summary>
    public class ToastManager
    {
        private static ToastManager mInstance;

        public static ToastManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ToastManager();
            }
            return mInstance;
        }

        public Toast CurrentToast { get; private set; }

        public void ShowToast(Toast toast)
        {
            CurrentToast = toast;
            DordatorLog.LogKeyInfo("ToastManager.ShowToast: " + toast.PageName + " " + toast.Text);
        }

        public void CloseToast(Toast toast)
        {
            if (CurrentToast == toast)
            {
                CurrentToast = null;
            }
        }
    }
}
