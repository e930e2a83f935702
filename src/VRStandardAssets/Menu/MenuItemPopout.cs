using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using System;
using ValleTra;

namespace VRStandardAssets.Menu
{
    // This script is used to ensure an object enlarges when the
    // reticle is looking at it. Also can move object relative to 
    // reticle being over object by specify the direction of movement
    public class MenuItemPopout : MonoBehaviour
    {
        public event Action OnPopOutFinish;

        public event Action OnPopOverBegin;

        public bool Enabled = true;
        public bool PlaySound = true;
        private Transform mTransform = null;                                // The transform that pops out.
        private VRInteractiveItem mInteractiveItem;                         // Useful for taking events from the reticle.

        private Vector3 mPrevPos;
        private bool mIsPrevSetted = false;
        private Vector3 mTargetPos;
        private Vector3 mStartScale;                                 // The scale the object will be at the very start.
        private Vector3 mPoppedScale;                                // The scale the object will end up being when the reticle is looking at it.
        private Vector3 mTargetScale;                                // The current target scale that the object is aiming for.
        private float mScaleSpeed = 0.25f;                            // How fast the object scales.
        private float mScale = 0.06f;                                // The effect that reticle being over has on the whole item.
        private Vector3 mPopoutDistence = new Vector3(0f, 0f, 0.1f);                       // The distence the item move relative to the reticle being look at it. set by a vector3 (x, y, z)

        private bool mReticleIsOver;                         // Whether the reticle is currently looking at the object or not. //是否当前准星看对象。
        private BoxCollider mBC = null;//collider对象，用于调整碰撞体的大小，使得大小合适
        private Vector3 mOrigBCSize;

        private bool mIsOverAnimating = false;
        private bool mIsOutAnimating = false;
        private bool mOverStatus = false;         //进入弹出效果状态

        public Transform PopoutTransform
        {
            get
            {
                return mTransform;
            }
            set
            {
                mTransform = value;
            }
        }

        /// <summary>
        /// Speed scales with the size change to keep the pop duration constant, e.g. 0.06→0.12
        /// doubles 0.25 to 0.5. Set this before Start, which computes mPoppedScale once.
        /// </summary>
        public float Scale
        {
            set
            {
                mScaleSpeed *= value / mScale;
                mScale = value;                
            }
        }

        public Vector3 PopoutDistence
        {
            set
            {
                mPopoutDistence = value;
            }
        }

        /// <summary>
        /// Makes the next Over capture the current position as the rest position; call it after
        /// moving the item.
        /// </summary>
        public void ResetIsPrevSetted()
        {
            mIsPrevSetted = false;
        }

        public bool ReticleIsOver
        {
            get
            {
                return mReticleIsOver;
            }
        }


        private void Start ()
        {
            // If there is no Transform defined, set it as this gameobject's Transform.            
            if (mTransform == null)
            {
                mTransform = transform;
            }

            // Set the normal and final scale.
            mStartScale = mTransform.localScale;
            // With mScale 0.06, the popped scale is 1.06× the start scale.
            mPoppedScale = mTransform.localScale * (1f + mScale);

            // Get the VRInteractiveItem on this object
            mInteractiveItem = GetComponent<VRInteractiveItem>();

            // If the VRInteractiveItem doesn't exist, stop here.
            if (mInteractiveItem == null)
            {
                return;
            }

            mBC = GetComponent<BoxCollider>();
            // Enlarged 1.25× while popped, e.g. size 1 becomes 1.25, so the grown, moved item
            // still catches the gaze.
            if (mBC)
            {
                mOrigBCSize = mBC.size;
            }

            // Setup the delegates.
            mInteractiveItem.OnOver += OnPopOver;              // Grow the object when the reticle gazes at it.
            mInteractiveItem.OnOut += OnPopOut;           // Shrink the object back when the reticle gazes away.
        }

        public void OnPopOut()
        {
            if (!Enabled)
            {
                return;
            }
            // StartCoroutine cannot run on an inactive object, so inactive items ignore gaze.
            if (!mTransform.gameObject.activeInHierarchy)
            {
                return;
            }

            if (mIsOutAnimating)         //如果正在对象移动动画，则返回，不去设置移动变化
            {
                return;
            }

            // Ignores an Out with no matching Over, so PopOut and OnPopOutFinish do not run twice.
            if (!mOverStatus)            //如果已经处于停止状态，则直接返回，不再调度动画循环   
            {
                return;
            }
            mOverStatus = false;         //设置对象状态为移动结束状态

            StopCoroutine("PopOver");    //终止对象的PopOver效果
            mIsOverAnimating = false;
            StartCoroutine("PopOut");    //启动对象的PopOut效果
        }

        public void OnPopOver()
        {
            if (!Enabled)
            {
                return;
            }
            if (!mTransform.gameObject.activeInHierarchy)
            {
                return;
            }

            if (mIsOverAnimating)        //如果正在对象移动动画，则返回，不去设置移动变化
            {
                return;
            }
            mOverStatus = true;

            // Rest position is captured only once, so an Over arriving mid-PopOut does not record
            // an offset position.
            if (!mIsPrevSetted)
            {
                mPrevPos = mTransform.localPosition;
                mIsPrevSetted = true;
            }

            if (PlaySound)
            {
                AudioManager.Instance().PlayOnOver();
            }

            StopCoroutine("PopOut");       //终止对象的下降效果
            mIsOutAnimating = false;
            StartCoroutine("PopOver");        //启动对象的上升效果
        }

        //上升过程
        private IEnumerator PopOver()
        {
            // Raised before the inactive check, so listeners hear it even when the pop is
            // cancelled.
            if (OnPopOverBegin != null)
            {
                OnPopOverBegin();
            }
            
            //设置当前对象状态为悬停状态
            mIsOverAnimating = true;
            mReticleIsOver = true;

            if (!mTransform.gameObject.activeInHierarchy)
            {
                mTransform.localScale = mStartScale;

                if (mIsPrevSetted)
                {
                    mTransform.localPosition = mPrevPos;
                }

                mIsOverAnimating = false;

                yield break;
            }

            mTargetScale = mPoppedScale;
            // Moves toward the viewer along local -z, e.g. 0.1 units with the default distance.
            mTargetPos = mPrevPos - mPopoutDistence;
            if (mBC)
            {
                mBC.size = mOrigBCSize * 1.25f;
            }

            // While the object is scaling to the popped state:
            while (mTransform.localScale.x < mTargetScale.x || mTransform.localPosition != mTargetPos)
            {

                // Scale and position share the 0.25/s speed, so 0.1 units of travel take 0.4 s and
                // a 1→1.06 scale takes 0.24 s. The loop ends when both arrive.
                mTransform.localScale = Vector3.MoveTowards(mTransform.localScale, mTargetScale, mScaleSpeed * Time.deltaTime);
                mTransform.localPosition = Vector3.MoveTowards(mTransform.localPosition, mTargetPos, mScaleSpeed * Time.deltaTime);
                // ... wait a frame.
                yield return null;
            }

            mIsOverAnimating = false;
        }

        //下降过程
        private IEnumerator PopOut()
        {
            //设置当前对象状态为未悬停状态
            mReticleIsOver = false;
            mIsOutAnimating = true;

            if (!mTransform.gameObject.activeInHierarchy)
            {
                mTransform.localScale = mStartScale;

                if (mIsPrevSetted)
                {
                    mTransform.localPosition = mPrevPos;
                }

                mIsOverAnimating = false;
                yield break;
            }

            mTargetScale = mStartScale;
            mTargetPos = mPrevPos;

            if (mBC)
            {
                mBC.size = mOrigBCSize;
            }

            // While the object is not as the target scale.
            while (mTransform.localScale.x > mTargetScale.x || mTransform.localPosition != mTargetPos)
            {
                // The object moves towards the target scale.
                mTransform.localScale = Vector3.MoveTowards(mTransform.localScale, mTargetScale, mScaleSpeed * Time.deltaTime);
                mTransform.localPosition = Vector3.MoveTowards(mTransform.localPosition, mTargetPos, mScaleSpeed * Time.deltaTime);
                // ... wait a frame.
                yield return null;
            }

            mIsOutAnimating = false;

            // Fires only when PopOut runs to completion, not when PopOver or a disable stops it.
            if (OnPopOutFinish != null)
            {
                OnPopOutFinish();
            }
        }

        /// <summary>
        /// Unity stops coroutines on disable. The item is snapped back to rest and the flags are
        /// cleared so the next Over is not blocked.
        /// </summary>
        private void OnDisable()
        {
            if (mTransform)
            {
                mTransform.localScale = mStartScale;

                if (mIsPrevSetted)
                {
                    mTransform.localPosition = mPrevPos;
                }

                mIsOverAnimating = false;
                mIsOutAnimating = false;
            }
        }


    }
}
