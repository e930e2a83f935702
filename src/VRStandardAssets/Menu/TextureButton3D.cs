/*
 * Gives a MeshRenderer-based menu button normal, hover and disabled texture and tint switching by
 * writing to the renderer's material. Hover and out first run the MenuButton base handlers, then
 * change visuals only while Enabled is true. An optional child named "text" is passed to Util.Show
 * on hover and to Util.Hide on out.
 */
using UnityEngine;

namespace VRStandardAssets.Menu
{
	public class TextureButton3D : MenuButton {
		public Texture NormalText;
		public Texture OverText;
		public Texture DisableText;
		public Color OverColor;
		public Color OutColor;
		public Color DisableColor;
		private MeshRenderer mImage;
		private Color mColor;
        private GameObject mText;
        void Awake()
		{
			mImage = gameObject.GetComponent<MeshRenderer>();
            // The "text" child is optional; without it mText stays null and the hover and out
            // steps skip it.
            if (gameObject.transform.FindChild("text") )
            {
                mText = gameObject.transform.FindChild("text").gameObject;
            }
		}
        public void SetEnable(bool enable)
        {
            if (enable)
            {
                this.OnEnable();
            }
            else
            {
                this.OnDisable();
            }
        }

        override protected void OnEnable()
		{
            base.OnEnable();
            if (NormalText != null && mImage != null )
			{
                mImage.material.mainTexture = this.NormalText;
            }

            // Zero alpha marks a color as unset, so that color is left untouched here and in the
            // checks below.
            if(this.OutColor.a != 0)
            {
                mImage.material.color = this.OutColor;
            }
        }

		override protected void OnDisable()
		{
			base.OnDisable();
            if (DisableText != null && mImage != null)
            {
                mImage.material.mainTexture = this.DisableText;
            }
            if (DisableColor.a != 0)
            {
                mImage.material.color = this.DisableColor;
            }
        }

		public override void HandleOver()
		{
            base.HandleOver();
            if(Enabled == false)
				return;

			if(OverText != null && mImage != null)
			{
                mImage.material.mainTexture = this.OverText;
            }
			if(OverColor.a != 0)
			{
                mImage.material.color = this.OverColor;
            }
            if (mText)
            {
                Util.Show(mText, false);
            }
        }

		public override void HandleOut()
		{
            base.HandleOut();
            if (Enabled == false)
				return;

			if(NormalText != null && mImage != null)
			{
				mImage.material.mainTexture = this.NormalText;
			}
			if(OutColor.a != 0)
			{
                mImage.material.color = this.OutColor;
            }

            if (mText)
            {
                Util.Hide(mText, false);
            }
        }
	}
}
