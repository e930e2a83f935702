/*
 * A toast records its page name and its last shown text, and passes itself to ToastManager to be
 * shown or closed.
 */
namespace ValleTra
{
    public class Toast
    {
        private string mPageName = null;
        private string mText = null;

        public Toast(string pageName = null)
        {
            mPageName = pageName;
        }

        public string PageName
        {
            get
            {
                return mPageName;
            }
        }

        public string Text
        {
            get
            {
                return mText;
            }
        }

        /// <summary>
        /// 展示Toast
        /// </summary>
        /// <param name="text">展示的文案</param>
        public void Show(string text)
        {
            DordatorLog.LogKeyInfo("Toast.show:text = ", text);
            // Text stays null until the first Show. It is stored before the manager call, so Text
            // already holds the new value when ToastManager receives this toast.
            mText = text;
            ToastManager.GetInstance().ShowToast(this);
        }

        public void Hide()
        {
            ToastManager.GetInstance().CloseToast(this);
        }
    }
}
