using UnityEngine;
using UnityEngine.UI;

namespace ValleTra
{
    /// <summary>
    /// One-line title of at most mMaxChars characters: a longer title is cut and shown with "...",
    /// and loops through its full text while it has the gaze focus.
    /// </summary>
    public class LoopedText : MonoBehaviour
    {
        private const float mStepTime = 0.3f;
        private Text mText;
        private int mMaxChars = int.MaxValue;
        private string mFullText = string.Empty;
        private bool mFocused;
        private int mOffset;
        private float mElapsed;

        public void Initialize(Text text, int maxChars)
        {
            mText = text;
            mMaxChars = maxChars;
        }

        /// <summary>
        /// Keeps the full text and returns what is shown while not focused.
        /// </summary>
        public string OnSetText(string text)
        {
            mFullText = text ?? string.Empty;
            mOffset = 0;
            return Shorten();
        }

        public void OnFocus(int index)
        {
            mFocused = mFullText.Length > mMaxChars;
            mOffset = 0;
            mElapsed = 0;
        }

        public void OnOutFocus(int index)
        {
            mFocused = false;
            SetShown(Shorten());
        }

        private string Shorten()
        {
            return mFullText.Length > mMaxChars ? mFullText.Substring(0, mMaxChars) + "..." : mFullText;
        }

        private void SetShown(string text)
        {
            if (mText != null)
            {
                mText.text = text;
            }
        }

        void Update()
        {
            if (!mFocused)
            {
                return;
            }
            mElapsed += Time.deltaTime;
            if (mElapsed < mStepTime)
            {
                return;
            }
            mElapsed = 0;
            string loop = mFullText + "    ";
            mOffset = (mOffset + 1) % loop.Length;
            string shown = (loop.Substring(mOffset) + loop.Substring(0, mOffset));
            SetShown(shown.Substring(0, mMaxChars));
        }
    }
}
