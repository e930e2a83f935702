using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Scrolls a title sideways while it has the gaze focus and puts it back when the focus goes.
    /// </summary>
    public class ScrollText : MonoBehaviour
    {
        private const float mSpeed = 0.2f;
        private Vector3 mStartPos;
        private bool mFocused;

        public void OnFocus(int index)
        {
            if (!mFocused)
            {
                mStartPos = transform.localPosition;
                mFocused = true;
            }
        }

        public void OnOutFocus(int index)
        {
            if (mFocused)
            {
                mFocused = false;
                transform.localPosition = mStartPos;
            }
        }

        void Update()
        {
            if (mFocused)
            {
                transform.localPosition -= new Vector3(mSpeed * Time.deltaTime, 0, 0);
            }
        }
    }
}
