/*
 * Unity component that turns itself each LateUpdate to match the shared camera controller's
 * rotation. It also shows its child mask image only while the component is enabled. The controller
 * and the image are looked up lazily on first use and then cached.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ValleTra.Utils
{
    /// <summary>
    /// UI 遮罩，使用一层合适材质的UI盖住命中判定线，这样只需要一个Cube 进行命中检测
    /// UI 遮罩CameraController和 Ray方法 的相机为同一个相机，方法能避免Scale引起的不同效果，CameraController可以使Ray随着相机位置变换，不改变触发效果
    /// </summary>
    public class UILayerMask : MonoBehaviour
    {
        /// <summary>
        /// 作为brother照相机自身UI视角变化
        /// </summary>
        private AbstractCameraController mCameraController;


        private Image mUIMaskImage;

        protected AbstractCameraController CameraController
        {
            get
            {
                // The controller is fetched from ScriptManager on first access and fetched again
                // on any later access while it is still null.
                if (mCameraController == null)
                {
                    mCameraController = ScriptManager.GetInstance().CameraController;
                }
                return mCameraController;
            }
        }

        protected Image UIMaskImage
        {
            get
            {
                if (mUIMaskImage == null)
                {
                    // Looks up the direct child named "MaskImage" once and caches its Image
                    // component.
                    mUIMaskImage = transform.FindChild("MaskImage").GetComponent<Image>();
                }
                return mUIMaskImage;
            }
        }

        /// <summary>
        /// LateUpdate
        /// 所有动画之后渲染，调整相机角度
        /// 注1：屏幕的移动导致Image旋转影响crossbar，试过使用Canvas里的相机，但是问题还在
        /// 注2：分辨率的问题就算了……
        /// </summary>
        void LateUpdate()
        {
            if (enabled && CameraController != null)
            {
                // The rotation is applied locally, so it is relative to this object's parent.
                transform.localRotation = CameraController.GetCameraRotation();
            }
        }

        /// <summary>
        /// 启用遮罩
        /// </summary>
        void OnEnable()
        {
            UIMaskImage.enabled = true;
        }

        /// <summary>
        /// 关闭遮罩
        /// </summary>
        void OnDisable()
        {
            UIMaskImage.enabled = false;
        }

    }
}
