using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

namespace VRStandardAssets.Menu
{
    // This script handles a menu item's highlight.
    // It ensures that when a user looks at objects the colour changes
    // to provide a highlighted effect.
    public class MenuItemBrighten : MonoBehaviour
    {
        [HideInInspector]
        public VRInteractiveItem mInteractiveItem;                               // Useful for taking events from the reticle.

        private Color mStartColor;                         //开始颜色
        private Color mPoppedColor;                         //被突出显示是颜色
        private Color mTargetColor;                         //目标颜色
        private Material mMaterial;                         //材料

        private float mSpeed = 6f;                               // Determines how fast the colours change.

        private void Start ()
        {
            // Get the VRInteractiveItem on this object
            mInteractiveItem = GetComponent<VRInteractiveItem>();

            // Destroys only this component; the GameObject stays.
            if (mInteractiveItem == null)
            {
                Destroy(this);
                return;
            }

            // Renderer.material returns a per-renderer instance, so tinting one item leaves others
            // sharing the material unchanged.
            mMaterial = gameObject.GetComponent<Renderer>().material;

            // Set up the event functions
            mInteractiveItem.OnOver += OnBrighten;
            mInteractiveItem.OnOut += OnNormal;

            // Define both colours
            mStartColor = mMaterial.color;
            mPoppedColor = new Color(.5f, .5f, .5f, 1f);
        }

        private void OnNormal()
        {
            // The coroutines are started and stopped by string name; renaming Brighten or Normal
            // breaks StopCoroutine.
            StopCoroutine("Brighten");
            StartCoroutine("Normal"); 
        }

        private void OnBrighten()
        {
            StopCoroutine("Normal"); 
            StartCoroutine("Brighten"); 
        }

        private IEnumerator Brighten()
        {
            mTargetColor = mPoppedColor;

            // For as long as the colour hasn't reached the target colour
            while (mMaterial.color.r < mTargetColor.r)
            {
                // Lerp the colour bassed on the speed
                mMaterial.color = Color.Lerp(mMaterial.color, mTargetColor, mSpeed * Time.deltaTime);
                
                // Wait for a frame
                yield return null;
            }
        }

        private IEnumerator Normal()
        {
            mTargetColor = mStartColor;

            // For as long as the colour hasn't reached the target colour
            while (mMaterial.color.r > mTargetColor.r)
            {
                // Lerp the colour bassed on the speed
                mMaterial.color = Color.Lerp(mMaterial.color, mTargetColor, mSpeed * Time.deltaTime);

                // Wait for a frame
                yield return null;
            }
        }
    }
}
