/*
 * Draws the controller laser as a two-point line from the ray emitter to the reticle. Start builds
 * the LineRenderer on the camera view's GUI reticle and subscribes to the progress-panel message,
 * and Update then recomputes the line every frame. The line shows while a controller is connected
 * and at least one of three things holds: the reticle is showing, the playback control layer is
 * shown, or the login page is visible. Otherwise it is hidden. Start expects ScriptManager's
 * camera controller, its reticle and the main camera's platform input to be in place already.
 */
using UnityEngine;

namespace ValleTra
{
    public class ControllerLaser : MonoBehaviour
    {
        private float m_DefaultDistance = 5f;                       // The distance the unit ray should default to (indent).
        private LineRenderer mLineRender;
        private AbstractCameraView mCameraView;
        private VRStandardAssets.Utils.Reticle mReticle;

        private bool mVisible = true;

        private AbstractPlatformVRInput mPlatformInput;
        private bool mPlayReticleShown;// 追踪全屏播放控制层显示，激光灰色的时候，追踪原来激光控制动画

        public ControllerLaser()
        {
        }

        void Start()
        {
            mCameraView = ScriptManager.GetInstance().CameraController.CameraView;
            mReticle = ScriptManager.GetInstance().CameraReticle;
            mPlatformInput = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.GetComponent<AbstractPlatformVRInput>();
            mLineRender = mCameraView.GuiReticle.AddComponent<LineRenderer>();
            mLineRender.enabled = false;
            mLineRender.startWidth = 0.005f;
            mLineRender.endWidth = 0.005f;

            mLineRender.startColor = Color.green;
            mLineRender.endColor = Color.green;

            mLineRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mLineRender.material = new Material(Shader.Find("Particles/Additive"));

            // These replace the plain green set above: the line fades from opaque green at the
            // emitter to fully transparent at the reticle.
            mLineRender.startColor = new Color(0, 1, 0, 1);
            mLineRender.endColor = new Color(0, 1, 0, 0);
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnProgressPanelShow, OnProgressPanelShow);
        }

        void Update()
        {
            SetPosition();
        }

        public void SetPosition()
        {
            if (mPlatformInput.GetControllerConnected() && (mReticle.IsShowing() || mPlayReticleShown || LoginController.GetInstance().PageVisStatus == PageVisibleStatus.Visible))
            {
                UnityEngine.Transform emitterTransform = RayEmit.GetInstance().GetRayEmitter();
                UnityEngine.Transform emitterCross = mReticle.ReticleTransform;

                mLineRender.enabled = true;

                Vector3[] vecs = new Vector3[2];
                // The start point is pushed along the emitter's forward axis by the platform's
                // laser offset. An emitter at the origin facing +z with an offset of 0.1 starts
                // the line at (0, 0, 0.1).
                vecs[0] = emitterTransform.position + emitterTransform.forward * mPlatformInput.GetLaserOffset();
                vecs[1] = emitterCross.position;
                mLineRender.SetPositions(vecs);
            }
            else
            {
                mLineRender.enabled = false;
            }

        }

        private void OnProgressPanelShow(object msg)
        {
            // A null message keeps the last state. Any other must be an WellaliaTuple<bool,
            // GameObject>, and only the bool is kept.
            if (msg == null)
            {
                return;
            }
            Wellalia.WellaliaTuple<bool, GameObject> param = (Wellalia.WellaliaTuple<bool, GameObject>)msg;
            mPlayReticleShown = param.Item1;
        }
    }

}
