/*
 * Controls the camera's gaze reticle: the center-point image, its placement in 3D space, and a
 * separate guide arrow with a caption. Awake registers the instance as the script manager's
 * CameraReticle, caches the camera view's elements, and records the reticle's starting scale and
 * rotation, which the SetPosition overloads scale from. The overloads place the reticle either a
 * fixed distance along a ray or at a raycast hit. ShowGuideReticle swaps the center point for the
 * arrow until HideGuideReticle restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using ValleTra;

namespace VRStandardAssets.Utils
{
    public class Reticle : MonoBehaviour
    {
        private AbstractCameraView mCameraView;
        [SerializeField] private bool m_UseNormal = false;  // Whether the reticle reflects the normal of the surface it is over.
        public bool UseNormal
        {
            get { return m_UseNormal; }
            set { m_UseNormal = value; }
        }
        public enum GuideReticleDirection
        {
            UP = 0,
            DOWN = 1,
            LEFT = 2,
            RIGHT = 3,
        }

        public enum GuideReticleTextPos
        {
            AboveReticle = 0,
            BelowReticle = 1,
        }
        private Image m_Image;
        private Transform m_ReticleTransform;
        public Transform ReticleTransform
        {
            get { return m_ReticleTransform; }
        }
        [SerializeField] private float m_DefaultDistance = 5f;                   // The default distance away from the camera the reticle is placed.

        private Transform m_Camera;
        private RawImage mImageGuide;
        private Text mGuideText;
        private Vector3 m_OriginalScale;                                         // The original scale of the reticle.
        private Quaternion m_OriginalRotation;                                   // The original rotation of the reticle.

        /// <summary>
        /// Blocks repeat calls to ShowGuideReticle; only HideGuideReticle clears it.
        /// </summary>
        private bool mGuideReticleShow;

        void Awake()
        {
			ScriptManager.GetInstance().CameraReticle = this;
            mCameraView = ScriptManager.GetInstance().CameraController.CameraView;
            m_Image = mCameraView.UiCenterPoint.GetComponent<Image>();
            m_ReticleTransform = mCameraView.GuiReticle.transform;
            m_Camera = mCameraView.MainCamera.transform;
            mImageGuide = mCameraView.GuideReticle.GetComponent<RawImage>();
            mGuideText = mCameraView.GuideReticleText;
            mCameraView.UIActiveReticle.SetActive(false);
            // Hiding the guide also re-enables the center image through Show, so the reticle
            // starts visible.
            HideGuideReticle();

            // The scale captured here is the unit that SetPosition multiplies by distance.
            m_OriginalScale = m_ReticleTransform.localScale;
            m_OriginalRotation = m_ReticleTransform.localRotation;
        }

        public void Hide()
        {
            m_Image.enabled = false;
        }

        public void Show()
        {
            m_Image.enabled = true;
        }
        public void ShowGuideReticle( string guideString, GuideReticleDirection direction = GuideReticleDirection.UP, GuideReticleTextPos pos = GuideReticleTextPos.BelowReticle )
        {
            // The active bar is hidden on every call, even when the guide is already showing and
            // the rest returns early.
            ScriptManager.GetInstance().CameraReticle.mCameraView.UiActtiveBar.SetActive(false);
            // A second call while the guide is shown is ignored entirely, so new text or a new
            // direction needs HideGuideReticle first.
            if (mGuideReticleShow)
            {
                return;
            }
            Hide();
            mImageGuide.enabled = true;
            mGuideText.enabled = true;
            mGuideText.text = guideString;
            var color = mGuideText.color;
            // The caption's alpha is forced to 1 whatever it was before.
            color.a = 1;
            mGuideText.color = color;
            Vector2 vec = mImageGuide.gameObject.GetComponent<RectTransform>().anchoredPosition;
            // The caption is placed 1.34 units above or below the arrow's anchored position; any
            // value other than AboveReticle counts as below.
            if ((int)pos == (int)GuideReticleTextPos.AboveReticle)
            {
                vec.y += 1.34f;
                mGuideText.gameObject.GetComponent<RectTransform>().anchoredPosition = vec;
            }
            else
            {
                vec.y -= 1.34f;
                mGuideText.gameObject.GetComponent<RectTransform>().anchoredPosition = vec;
            }
            Vector3 eulerAngle = mImageGuide.gameObject.GetComponent<RectTransform>().localEulerAngles;
            // Rotates the arrow about Z: UP 0°, LEFT 90°, DOWN 180°, RIGHT 270°.
            switch (direction)
            {
                case GuideReticleDirection.UP:
                    mImageGuide.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case GuideReticleDirection.DOWN:
                    mImageGuide.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 180);
                    break;
                case GuideReticleDirection.LEFT:
                    mImageGuide.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 90);
                    break;
                case GuideReticleDirection.RIGHT:
                    mImageGuide.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 270);
                    break;
                default:
                    break;
            }
            mGuideReticleShow = true;
        }

        public void HideGuideReticle()
        {
            Show();
            mImageGuide.enabled = false;
            mGuideText.enabled = false;
            mGuideReticleShow = false;
        }

        public void SetTransparent(bool isTransparent)
        {
            Color color = m_Image.color;
            m_Image.color = new Color(color.r, color.g, color.b, (isTransparent ? 0 : 1));
        }

        public bool IsShowing()
        {
            // Both conditions must hold, so after SetTransparent(true) the image stays enabled but
            // this returns false.
            return m_Image.enabled && m_Image.color.a > 0;
        }

        public void SetPosition()
        {
            // Placing the reticle at that default distance.
            Transform trans = RayEmit.GetInstance().GetRayEmitter();
            // Uses the RayEmit emitter's pose, not the camera transform cached in m_Camera.
            m_ReticleTransform.position = trans.position + trans.forward * m_DefaultDistance;
            // Scale the reticle so that it has the same size, regardless of the ray's length.
            m_ReticleTransform.localScale = m_OriginalScale * m_DefaultDistance;
            m_ReticleTransform.localRotation = m_OriginalRotation;
        }
        public void SetPosition(Vector3 position, Vector3 forward)
        {
            // Placing the reticle at that default distance.
            m_ReticleTransform.position = position + forward * m_DefaultDistance;
            // Scale the reticle so that it has the same size, regardless of the ray's length.
            m_ReticleTransform.localScale = m_OriginalScale * m_DefaultDistance;
            m_ReticleTransform.localRotation = m_OriginalRotation;
        }

        public void SetPosition(RaycastHit hit)
        {
            m_ReticleTransform.position = hit.point;
            // Scale grows in proportion to distance, which keeps the apparent size constant: a hit
            // 2 units away gives twice the original scale, and the default distance of 5 gives
            // five times.
            m_ReticleTransform.localScale = m_OriginalScale * hit.distance;

            // With UseNormal, the world rotation turns the reticle's forward axis onto the surface
            // normal; otherwise its original local rotation is restored.
            if (m_UseNormal)
                m_ReticleTransform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
            else
                m_ReticleTransform.localRotation = m_OriginalRotation;
        }
    }
}
