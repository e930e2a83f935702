/*
 * Shows a spinning loading indicator while the scene starts up. While it shows, the camera
 * selection radial is hidden and, when that radial exists, raycaster input is turned off. Awake
 * registers this component with ScriptManager, finds the indicator and starts it; Start raises
 * OnFadeComplete with true and then stops the indicator, showing the radial and re-enabling input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ValleTra
{
    public class Opening : MonoBehaviour
    {
        Transform mLoadingTrans;

        public event System.Action<bool> OnFadeComplete;

        public void StartLoadingAnimation()
        {
            if(mLoadingTrans)
            {
                mLoadingTrans.gameObject.SetActive(true);

                var tempSelectionRadial = ScriptManager.GetInstance().CameraSelectionRadial;
                if(tempSelectionRadial)
                {
                    tempSelectionRadial.Hide();
                    ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput = false;
                }

            }
        }

        public void StopLoadingAnimation()
        {
            if(mLoadingTrans)
            {
                mLoadingTrans.gameObject.SetActive(false);
                var tempSelectionRadial = ScriptManager.GetInstance().CameraSelectionRadial;
                if(tempSelectionRadial)
                {
                    tempSelectionRadial.Show();
                }

            }
            // Input is re-enabled even when no indicator was found, although StartLoadingAnimation
            // only turns it off when both the indicator and the radial exist.
            ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput = true;
        }

        void InitLoadingAnimation()
        {
            mLoadingTrans = this.transform.FindChild("VRCameraUI/loading");

            if(mLoadingTrans)
            {
                // Adds -360 degrees around local Z every 0.5 seconds, looping forever (-1) at
                // linear ease so the spin runs at a steady rate.
                mLoadingTrans.DOLocalRotate(new Vector3(0, 0, -360), 0.5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            }

        }

        // Use this for initialization
        void Awake()
        {
            ScriptManager.GetInstance().OpeningController = this;
            InitLoadingAnimation();
            StartLoadingAnimation();
        }

        // Use this for initialization
        void Start()
        {
            // Handlers must subscribe before Start runs, for example in an Awake, or they miss
            // this single call.
            if(OnFadeComplete != null)
            {
                OnFadeComplete(true);
            }

            StopLoadingAnimation();
        }


    }
}
