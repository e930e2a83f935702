/*
 * Drives the look of a RawImage menu button through normal, hover, selected and disabled states by
 * swapping textures and tint colors, and passes each state to an optional child ButtonTextBase. In
 * plain mode, hover and out defer to the MenuButton base. With bActiveMode set, hovering starts
 * the camera's ActiveRadial instead, which calls HandleActive after its dwell delay; leaving stops
 * the radial and fires the cancel callback. Callers register those two callbacks through
 * SetHandleActive and SetHandleCancel before the pointer arrives. While mIsSelected is true, hover
 * and out leave the visuals alone.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VRStandardAssets.Menu
{
	public class TextureButton : MenuButton 
	{
		public Texture 		NormalText;
		public Texture 		OverText;
		public Texture 		DisableText;
		public Texture 		SelectedText;
		public Color 		OverColor;
		public Color 		OutColor;
		public Color 		DisableColor;
		public Color 		SelectedColor;
        /// <summary>
        /// When true, Awake takes both radials from the script manager, and HandleOver/HandleOut
        /// run the activation path instead of the base class path.
        /// </summary>
        public bool bActiveMode = false;
        /// <summary>
        /// Awake reassigns this from the first ButtonTextBase on this object or its children, so
        /// any inspector value is replaced, possibly with null.
        /// </summary>
        public ValleTra.ButtonTextBase ButtonList = null;
        /// <summary>
        /// These extra objects are activated while the pointer is over the button and deactivated
        /// on out.
        /// </summary>
        public List<GameObject> ShowImage = new List<GameObject>();
        public bool IsActive
        {
            get { return mIsActive;}
        }
        private RawImage 	mImage;
        private Color 		mColor;
        private bool        mIsActive;
        /// <summary>
        /// Only OnSelected sets this, and only when SelectedColor has non-zero alpha; while it is
        /// true, hover and out do not change the visuals.
        /// </summary>
        private bool        mIsSelected;
        private Utils.ActiveRadial mActiveRadial;
        private System.Object mHandleActiveParam;
        private System.Object mHandleCancelParam;
        private HandleCallBack mOnHandleCanel;
        private HandleCallBack mOnHandleActive;
		void Awake()
        {
           
			mImage = gameObject.GetComponent<RawImage>();
			mColor = mImage.color;
            ButtonList = transform.GetComponentInChildren<ValleTra.ButtonTextBase>();
            if (bActiveMode)
            {
                // ActiveRadial registers itself with the script manager in its own Awake, so this
                // lookup finds it only after that Awake has run.
                mActiveRadial = mScriptMgr.CameraActiveRadial;
                mSelectionRadial = mScriptMgr.CameraSelectionRadial;
            }
        }
        /// <summary>
        /// Runs the same handlers Unity calls on enable and disable, so callers can switch directly
        /// between the normal and disabled looks.
        /// </summary>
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
			if(NormalText != null && mImage != null)
			{
                mImage.texture = this.NormalText;
            }

            // A color with zero alpha counts as not configured and is skipped. Every color below
            // uses the same test, so a fully transparent tint is never applied.
            if(this.OutColor.a != 0)
            {
                mImage.color = this.OutColor;
            }

            if (ButtonList)
                ButtonList.OnOut();
        }

		override protected void OnDisable()
		{
			base.OnDisable();
            // Clears hover first, which may apply the normal look; the disabled texture and color
            // assigned afterwards then take effect.
            HandleOut();

            if (DisableText != null && mImage != null)
            {
                mImage.texture = this.DisableText;
            }
            if (DisableColor.a != 0)
            {
                mImage.color = this.DisableColor;
            }

            if (ButtonList)
                ButtonList.OnOut();
        }
        public void SetHandleActive(System.Object param, HandleCallBack OnHandleActive)
        {
            mHandleActiveParam = param;
            mOnHandleActive = OnHandleActive;
        }
        public void SetHandleCancel(System.Object param, HandleCallBack OnHandleCancel)
        {
            mHandleCancelParam = param;
            mOnHandleCanel = OnHandleCancel;
        }
        override protected void HandleSelected()
		{
			if (Enabled == false)
				return;

            base.HandleSelected();
            OnSelected(true);
		}

        public void OnSelected(bool select)
        {
            if (SelectedColor.a != 0)
            {
                mIsSelected = select;
                if (select)
                {
                    mImage.color = SelectedColor;
                }
                else
                {
                    mImage.color = OutColor;
                }
            }

            // The texture does not depend on select: it is SelectedText when assigned and
            // NormalText otherwise, even when deselecting.
            if (SelectedText != null)
            {
                mImage.texture = SelectedText;
            }
            else
            {
                mImage.texture = NormalText;
            }

            if (ButtonList)
                ButtonList.OnSelect(select);
        }

        private void HandleActive()
        {
            if (mOnHandleActive != null)
            {
                mOnHandleActive(mHandleActiveParam);
            }
        }

        private void HandleCancel()
        {
            if (mOnHandleCanel != null)
            {
                mOnHandleCanel(mHandleCancelParam);
            }
        }

        public override void HandleOver()
		{
            // Active mode shows the camera's active bar, gives HandleActive to the radial as its
            // completion callback and starts the dwell timer. Because base.HandleOver is not
            // called here, it invokes mOnHandleOver with mHandleOverParam itself.
            if (bActiveMode)
            {
                ValleTra.ScriptManager.GetInstance().CameraController.CameraView.UiActtiveBar.SetActive(true);
                mActiveRadial.SetActiveEvent(HandleActive);
                mActiveRadial.Enter(this.gameObject);
                mIsActive = true;
                if (mOnHandleOver != null)
                {
                    mOnHandleOver(mHandleOverParam);
                }
            }
            else
            {
                base.HandleOver();
            }

            // The callbacks above have already run; only the visual update is skipped while the
            // button is disabled or selected.
            if (Enabled == false || mIsSelected)
                return;

			if (OverText != null && mImage != null)
			{
				mImage.texture = OverText;
			}
			if(OverColor.a != 0)
			{
				mImage.color = this.OverColor;
			}

            for (int i = 0; i < ShowImage.Count; i++)
            {
                ShowImage[i].SetActive(true);
            }

            if(ButtonList)
                ButtonList.OnOver();
        }

		public override void HandleOut()
		{
            if (bActiveMode)
            {
                // Drops the radial's completion callback and stops it, then reports the cancel and
                // invokes the base's out callback directly.
                mActiveRadial.RemoveActiveEvent(null);
                mActiveRadial.Leave();
                HandleCancel();
                mIsActive = false;
                if (mOnHandleOut != null)
                {
                    mOnHandleOut(mHandleOutParam);
                }
            }
            else
            {
                base.HandleOut();
            }

            if (Enabled == false || mIsSelected)
				return;

			if(NormalText != null && mImage != null)
			{
				mImage.texture = NormalText;
			}
			if(OutColor.a != 0)
			{
				mImage.color = this.OutColor;
			}

            for (int i = 0; i < ShowImage.Count; i++)
            {
                ShowImage[i].SetActive(false);
            }

            if (ButtonList)
                ButtonList.OnOut();
        }
	}
}
