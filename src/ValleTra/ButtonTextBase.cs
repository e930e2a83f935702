/*
 * Recolors a UI Text for hover, unhover and selection; while selected, hover events leave the
 * color alone.
 */
using UnityEngine;
using VRStandardAssets.Utils;
namespace ValleTra
{
	/// <summary>
	/// 按钮的文本控制
	/// </summary>
	public class ButtonTextBase : MonoBehaviour {

        public Color OverColor;
        public Color OutColor;
        public Color SelectedColor;

        public UnityEngine.UI.Text mText;
		private bool mIsSelected;

		private void Awake()
		{
            // Falls back to a Text on the same object when none is assigned; if none is found,
            // every method becomes a no-op.
            if (mText == null)
            {
                mText = gameObject.GetComponent<UnityEngine.UI.Text>();
            }
		}

        public void OnOver()
        {
            if (mText && !mIsSelected)
            {
                mText.color = OverColor;
            }
        }

        public void OnOut()
        {
			if ( mText && !mIsSelected )
			{
				mText.color = OutColor;
			}
        }

		public void OnSelect(bool select)
		{
			if (mText)
			{
				mIsSelected = select;
				// Deselecting always restores OutColor, even if the pointer is still over the
				// button.
				mText.color = select ? SelectedColor : OutColor;
			}
		}
	}
}
