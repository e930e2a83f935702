/*
 * Lazily created singleton that picks the transform the controller laser is emitted from.
 * GetInstance creates it under a lock the first time, and the instance keeps the ScriptManager it
 * captured then.
 */
using UnityEngine;

namespace ValleTra
{
    public class RayEmit
    {
        private ScriptManager mScriptManager;
        private RayEmit()
        {
            mScriptManager = ScriptManager.GetInstance();
        }

        public static System.Object myLock = new System.Object();
        private static RayEmit inst = null;

        public static RayEmit GetInstance()
        {
            lock (myLock)
            {
                if (inst == null)
                {
                    inst = new RayEmit();
                }
            }
            return inst;
        }

        /// <summary>
        /// With head tracking off on a Cardboard-category platform, the laser uses the separate
        /// emitter from CreateNewRayEmitter. Otherwise it uses the emitter of the main camera's
        /// platform input, or the main camera itself when that camera has no platform input
        /// component.
        /// </summary>
        public UnityEngine.Transform GetRayEmitter()
        {
            AbstractPlatformVRInput input = mScriptManager.CameraController.CameraView.MainCamera.GetComponent<AbstractPlatformVRInput>();
            ////当cardBoard头控关闭 要独立做一个左边发射器

            //1:业务逻辑上的outtrack，不请求绘制头控控制的射线，聚焦激光,
            //2:cardboard是平板陀螺仪，开启头控关闭头聚激光，所以实际上头没有跟踪是true
            if (!mScriptManager.CameraController.GetHeadTrackEnabled() && PlatformManager.CheckIfCardboardCategory())
            {
                UnityEngine.Transform Transform = mScriptManager.CameraController.CreateNewRayEmitter();

                // Keeps only the pitch and zeroes yaw and roll: local angles of (30, 45, 10)
                // become (30, 0, 0).
                Transform.localEulerAngles = new Vector3(Transform.localEulerAngles.x, 0, 0);
                return Transform;
            }
            return input != null ? input.GetRayEmitter() : mScriptManager.CameraController.CameraView.MainCamera.transform;
        }
    }
}
