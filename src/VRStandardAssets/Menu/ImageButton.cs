/*
 * Drives the look of a gaze-driven menu button by swapping the Image's sprite, tint and visibility
 * between normal, over, selected and disabled states. It forwards the same transitions to a
 * ButtonTextBase found in Awake. A colour with zero alpha counts as unset and leaves the current
 * tint alone. In active mode, gazing over the button arms the camera's active radial with
 * HandleActive instead of running the base handling, and leaving calls the cancel handler. A
 * selected button keeps its selected look through over and out events, and the state methods rely
 * on the Image fetched in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using VRStandardAssets.Menu;
using UnityEngine.UI;
namespace VRStandardAssets.Menu
{
    // Menu button supporting image.
    public class ImageButton : MenuButton
    {
        public Sprite NormalText;
        public Sprite OverText;
        public Sprite DisableText;

        public Color OverColor;
        public Color OutColor;

        public Color DisableColor;
        public Color SelectedColor;

        /// <summary>
        /// Awake overwrites this with the first ButtonTextBase on this object or its children, so
        /// an Inspector assignment is replaced.
        /// </summary>
        public ValleTra.ButtonTextBase ButtonList;
        /// <summary>
        /// When true, the Image is hidden in the normal (out) state and shown while hovered,
        /// selected or disabled.
        /// </summary>
        public bool mOutIsInvisible = false;

        private Image mImage;
        private bool mIsActive = false;
        public bool IsActive
        {
            get { return mIsActive;}
        }

        // this mode is use activeradial and must be have activeradial in scriptmgr
        public bool bActiveMode = false;
        /// <summary>
        /// While true, HandleOver and HandleOut skip their visual changes, and OnEnable applies the
        /// selected look.
        /// </summary>
        public bool mIsSelected = false;

        private object mHandleActiveParam;
        private object mHandleCancelParam;
        private HandleCallBack mOnHandleCanel;
        private HandleCallBack mOnHandleActive;
        private ActiveRadial mActiveRadial;
        public string Tag;

        /// <summary>
        /// These objects are shown while the gaze is over the button and hidden again on out.
        /// </summary>
        public List<GameObject> ShowImage = new List<GameObject >();

        private void Awake()
        {
            mImage = this.gameObject.GetComponent<Image>();
            ButtonList = this.transform.GetComponentInChildren<ValleTra.ButtonTextBase>();

            // use it, in scence must is has active radial
            if (bActiveMode)
            {
                mActiveRadial = mScriptMgr.CameraActiveRadial;
                mSelectionRadial = mScriptMgr.CameraSelectionRadial;
            }

            if (mOutIsInvisible)
            {
                mImage.enabled = false;
            }
        }

        /// <summary>
        /// Runs the enable or disable handlers directly rather than toggling the component.
        /// Enabling an already Enabled button does nothing, but disabling always runs OnDisable
        /// again.
        /// </summary>
        public void SetEnable(bool enable)
        {
            if (enable && Enabled)
                return;
            if (enable) {
                OnEnable();
            }
            else{
                OnDisable();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (mIsSelected)
            {
                // Zero alpha means no selected colour is set, so the out colour is used instead,
                // which also hides the image when mOutIsInvisible is set.
                if (SelectedColor.a != 0)
                {
                    mImage.color = SelectedColor;
                    if (mOutIsInvisible) { 
                        mImage.enabled = true;
                    }
                }
                else if (OutColor.a != 0)
                {
                    mImage.color = OutColor;
                    if (mOutIsInvisible)
                    {
                        mImage.enabled = false;
                    }
                }

                if (ButtonList) {
                    ButtonList.OnSelect(true);
                }
            }
            else
            {
                if (NormalText != null && mImage != null)
                {
                    mImage.sprite = NormalText;
                }

                if (OutColor.a != 0)
                {
                    mImage.color = OutColor;
                    if (mOutIsInvisible)
                    {
                        mImage.enabled = false;
                    }
                }

                if (ButtonList) {
                    ButtonList.OnOut();
                }
            }
        }

        protected override void OnDisable()
        {
            // A button under the gaze leaves it while it still counts as enabled, so the radial and
            // the hover look are reset and the out callback fires.
            if (mProSelectionRadial != null && gameObject == mProSelectionRadial.mOverObj)
                HandleOut();
            base.OnDisable();
            // Called on every disable. Its visual reset is skipped whenever Enabled is false or
            // the button is selected, so the disabled sprite and colour set below are what
            // remains.
            HandleOut();

            if (DisableText != null && mImage != null)
            {
                mImage.sprite = DisableText;
            }

            if (DisableColor.a != 0)
            {
                mImage.color = DisableColor;
            }

            // A disabled button stays visible even when the out state would hide it.
            if (mOutIsInvisible) {
                mImage.enabled = true;
            }
        }

        /// <summary>
        /// Stores the handler and the argument that HandleActive passes to it; a later call
        /// replaces both.
        /// </summary>
        public void SetHandleActive(object param, HandleCallBack OnHandleActive)
        {
            mHandleActiveParam = param;
            mOnHandleActive = OnHandleActive;
        }

        public void SetHandleCancel(object param, HandleCallBack OnHandleCancel)
        {
            mHandleCancelParam = param;
            mOnHandleCanel = OnHandleCancel;
        }

        /// <summary>
        /// Selection is recorded only when SelectedColor has nonzero alpha. For example, with alpha
        /// 0, OnSelected(true) leaves mIsSelected and the tint unchanged and only tells ButtonList.
        /// </summary>
        public void OnSelected(bool select)
        {
            if (SelectedColor.a != 0)
            {
                mIsSelected = select;
                if (select) { 
                    mImage.color = SelectedColor;
                }
                else
                {
                    mImage.color = OutColor;
                }
                if (mOutIsInvisible) {
                    mImage.enabled = select;
                }
            }

            if (ButtonList)
            {
                ButtonList.OnSelect(select);
            }
        }

        void HandleActive()
        {
            if (mOnHandleActive != null)
            {
                mOnHandleActive(mHandleActiveParam);
            }
        }

        void HandleCancel()
        {
            if (mOnHandleCanel != null)
            {
                mOnHandleCanel(mHandleCancelParam);
            }
        }

        public override void HandleOver()
        {
            // In active mode the button shows the camera's active bar, registers HandleActive with
            // the radial and raises the over callback itself instead of running the base handling.
            if (bActiveMode)
            {
                ValleTra.ScriptManager.GetInstance().CameraController.CameraView.UiActtiveBar.SetActive(true);
                mActiveRadial.SetActiveEvent(HandleActive);
                mActiveRadial.Enter(this.gameObject);
                mIsActive = true;
                if (mOnHandleOver != null)
                    mOnHandleOver(mHandleOverParam);
            }
            else
            {
                base.HandleOver();
            }

            // A selected or disabled button keeps its current look under the gaze.
            if (!Enabled || mIsSelected)
                return;

            if (OverText != null && mImage != null)
            {
                mImage.sprite = OverText;
            }

            if (OverColor.a != 0)
            {
                mImage.color = OverColor;
            }

            if (ButtonList) {
                ButtonList.OnOver();
            }

            foreach (var image in ShowImage) {
                image.SetActive(true);
            }

            if (mOutIsInvisible)
            {
                mImage.enabled = true;
            }
        }

        // popout
        public override void HandleOut()
        {
            // Without a radial the base out handling runs, even in active mode. When a radial is
            // present, leaving always fires the cancel handler.
            if (bActiveMode && mActiveRadial != null)
            {
                mActiveRadial.RemoveActiveEvent(null);
                mActiveRadial.Leave();
                HandleCancel();

                mIsActive = false;
                if (mOnHandleOut != null)
                    mOnHandleOut(mHandleOutParam);
            }
            else
            {
                base.HandleOut();
            }

            if (!Enabled || mIsSelected)
                return;

            if (NormalText != null && mImage != null)
            {
                mImage.sprite = NormalText;
            }

            if (OutColor.a != 0 && mImage != null)
            {
                mImage.color = OutColor;
            }

            if (ButtonList) {
                ButtonList.OnOut();
            }

            foreach (var image in ShowImage)
            {
                image.SetActive(false);
            }

            if (mOutIsInvisible && mImage != null)
            {
                mImage.enabled = false;
            }
        }

        /// <summary>
        /// Returns true only when an over sprite is set and currently shown, so a null OverText
        /// never counts as over.
        /// </summary>
        public bool IsOver() {
            return mImage.sprite != null && mImage.sprite == OverText;
        }

        /// <summary>
        /// Sets only the sprite and leaves the colour, visibility and text child as they are.
        /// </summary>
        public void ForceUpdateSprite(bool isOver) {
            mImage.sprite = isOver ? OverText : NormalText;
        }
    }
}
