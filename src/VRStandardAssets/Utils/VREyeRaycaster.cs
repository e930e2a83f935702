/*
 * Casts a ray each frame from the shared ray emitter and keeps the VRInteractiveItem components it
 * hits, nearest first, up to the first one that blocks the ray. Comparing that set with the
 * previous frame's set drives the items' Over and Out calls. The nearest item's hit places the
 * reticle, and either the valid-hit or the no-valid-hit event is raised. Button, click, swipe and
 * long-press events from the VRInput on the main camera are then forwarded to the current targets
 * in the same nearest-first order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValleTra;

namespace VRStandardAssets.Utils
{
    public class VREyeRaycaster : MonoBehaviour
    {
		private AbstractCameraView mCameraView;
        private Transform m_Camera;
        private LayerMask m_ExclusionLayers;
        private Reticle m_Reticle;                        // This controls how the reticle will be displayed.
        private VRInput m_VrInput;
        private float m_DebugRayLength = 5f;              // Debug ray length.
        private float m_DebugRayDuration = 1f;            // How long the Debug ray will remain visible.
        /// <summary>
        /// Only used as the starting nearest distance in EyeRaycast. An item hit at 600 is still
        /// listed and still gets OverMoving, but 600 &lt; 500 fails, so it never becomes
        /// mMinDistanceInteractible.
        /// </summary>
        private float m_RayLength = 500f;                 // How far into the scene the ray is cast.
        private Vector3 mOrigin = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Items gazed at in the last raycast, nearest first and ending at the first BlockRay item.
        /// Every input handler below dispatches to this list.
        /// </summary>
        private List<VRInteractiveItem> mInteractibleList = new List<VRInteractiveItem>();
        /// <summary>
        /// Scratch list filled during EyeRaycast and then swapped with mInteractibleList, so
        /// neither list is reallocated per frame.
        /// </summary>
        private List<VRInteractiveItem> mTempNewInteractibleList = new List<VRInteractiveItem>();
        public bool m_ShowDebugRay;                       // Optionally show the debug ray.
        /// <summary>
        /// Nearest interactive item from the latest raycast, or null when none was hit. While input
        /// is disabled it keeps its last value, because no raycast runs.
        /// </summary>
        public VRInteractiveItem mMinDistanceInteractible;
        /// <summary>
        /// Hit belonging to mMinDistanceInteractible, used to place the reticle. It is not reset
        /// between frames.
        /// </summary>
        private RaycastHit mMinDistanceHit;
        private bool mEnableInput = true;
        private RaycastHitComparer mRaycastHitComparer = new RaycastHitComparer();

        /// <summary>
        /// Receives the reused current-targets list itself, which is cleared and refilled on a
        /// later frame, so a listener that keeps it must copy it.
        /// </summary>
        public event Action<List<VRInteractiveItem>> OnValidHitHappen;
        public event Action OnNoValidHitHappen;

        public class RaycastHitComparer : IComparer
        {
            public RaycastHitComparer()
            {
            }

            /// <summary>
            /// Orders boxed RaycastHit values by distance, ascending, for the non-generic
            /// Array.Sort overload below. Any other argument type makes the cast throw.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                RaycastHit hitA = (RaycastHit)x;
                RaycastHit hitB = (RaycastHit)y;

                return hitA.distance.CompareTo(hitB.distance);
            }
        }

        /// <summary>
        /// Hit buffer for RaycastNonAlloc. It only grows, doubling when full, and the larger size
        /// is kept for later frames.
        /// </summary>
        RaycastHit[] mTempAllHits = new RaycastHit[256];

        /// <summary>
        /// Registers this component with ScriptManager and caches the main camera's transform,
        /// Reticle and VRInput, all reached through the camera controller's view.
        /// </summary>
        private void Awake ()
        {
            ScriptManager.GetInstance().MainCameraVrEyeRaycaster = this;
			mCameraView = ScriptManager.GetInstance().CameraController.CameraView;
			m_Camera = mCameraView.MainCamera.transform;
            m_ExclusionLayers = 4;
            m_Reticle = mCameraView.MainCamera.GetComponent<Reticle>();
	        m_VrInput = mCameraView.MainCamera.GetComponent<VRInput>();
        }

        private void OnEnable ()
        {
            // Attached here and detached in OnDisable so the handlers only run while this
            // component is enabled. The two lists must stay paired, or a handler fires twice or
            // keeps firing after disable.
            m_VrInput.OnClick += HandleClick;
            m_VrInput.OnDoubleClick += HandleDoubleClick;
            m_VrInput.OnUp += HandleUp;
            m_VrInput.OnDown += HandleDown;
            m_VrInput.OnSwipe += HandleSwipe;
            m_VrInput.OnLongClickEnd += HandleLongClickEnd;
            m_VrInput.OnLongClickStart += HandleLongClickStart;
            m_VrInput.OnUpRaw += HandleUpRaw;
            m_VrInput.OnDownRaw += HandleDownRaw;
        }


        private void OnDisable ()
        {
            m_VrInput.OnClick -= HandleClick;
            m_VrInput.OnDoubleClick -= HandleDoubleClick;
            m_VrInput.OnUp -= HandleUp;
            m_VrInput.OnDown -= HandleDown;
            m_VrInput.OnSwipe -= HandleSwipe;
            m_VrInput.OnLongClickEnd -= HandleLongClickEnd;
            m_VrInput.OnLongClickStart -= HandleLongClickStart;
            m_VrInput.OnUpRaw -= HandleUpRaw;
            m_VrInput.OnDownRaw -= HandleDownRaw;
        }

        public bool EnableInput
        {
            get { return mEnableInput; }
            set { mEnableInput = value; }
        }

        /// <summary>
        /// With input disabled no raycast runs, so mInteractibleList keeps the previous targets.
        /// Up, Down, swipe and long-press handlers still reach them; only HandleClick checks
        /// EnableInput.
        /// </summary>
        private void Update ()
        {
            if (mEnableInput)
            {
                EyeRaycast();
            }
            else
            {
                m_Reticle.SetPosition();
            }
        }

        private void EyeRaycast ()
        {
            // Show the debug ray if required

            if (m_ShowDebugRay || PlatformManager.CheckIfHTCVive())
            {
                // Drawn whenever PlatformManager.CheckIfHTCVive returns true, even with
                // m_ShowDebugRay off.
                Debug.DrawRay(RayEmit.GetInstance().GetRayEmitter().position, RayEmit.GetInstance().GetRayEmitter().forward * m_DebugRayLength, Color.blue, m_DebugRayDuration);
            }

            // Setup the ray and cast it.
            var ray = new Ray(RayEmit.GetInstance().GetRayEmitter().position, RayEmit.GetInstance().GetRayEmitter().forward);

            // Reset before casting so it stays null when no interactive item is hit.
            mMinDistanceInteractible = null;
            mTempNewInteractibleList.Clear();

            // A full buffer may mean hits were cut off, so the buffer is doubled and the ray cast
            // again until fewer hits than slots come back. For example, 256 hits grow it to 512
            // and trigger a recast.
            int count = Physics.RaycastNonAlloc(ray, mTempAllHits);
            while (count >= mTempAllHits.Length)
            {
                mTempAllHits = new RaycastHit[mTempAllHits.Length * 2];
                count = Physics.RaycastNonAlloc(ray, mTempAllHits);
            }
            // RaycastNonAlloc does not return hits in distance order, so the first count entries
            // are sorted nearest first. The BlockRay cut-off and the choice of nearest item below
            // rely on this order.
            Array.Sort(mTempAllHits, 0, count, mRaycastHitComparer);

            float minNewDistance = m_RayLength;

            for (int i = 0; i < count; ++i)
            {
                RaycastHit hit = mTempAllHits[i];
                // Hits on colliders without a VRInteractiveItem are ignored entirely and never
                // block the ray.
                VRInteractiveItem interactiveItem = hit.collider.GetComponent<VRInteractiveItem>();
                if (hit.distance < minNewDistance && interactiveItem != null)
                {
					minNewDistance = hit.distance;
					mMinDistanceInteractible = interactiveItem;
                    mMinDistanceHit = hit;
				}
                if (interactiveItem != null)
                {
                    interactiveItem.CurrentHit = hit.point;
                    interactiveItem.OverMoving(hit.textureCoord, hit.textureCoord2);
                    mTempNewInteractibleList.Add(interactiveItem);

                    // A blocking item is itself kept, but nothing behind it is reached.
                    if (interactiveItem.BlockRay)
                    {
                        break;
                    }
                }
            }

            // Items targeted last frame but missing now get Out before any new item gets Over.
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                var interactive = mInteractibleList[i];
                if (interactive != null && !mTempNewInteractibleList.Contains(interactive))
                    interactive.Out();

                if (interactive.BlockRay)
                {
                    break;
                }
            }

            // Only items that are new this frame get Over; items still targeted only got
            // OverMoving above.
            for (int i = 0; i < mTempNewInteractibleList.Count; ++i)
            {
                var interactive = mTempNewInteractibleList[i];
                if (interactive != null && !mInteractibleList.Contains(interactive))
                    interactive.Over();

                if (interactive.BlockRay)
                {
                    break;
                }
            }

            // count == 0 also implies an empty list, so a frame that hits only non-interactive
            // colliders is treated as no hit.
            if (count == 0 || mTempNewInteractibleList.Count == 0)
            {
                // Reset the reticle if it hasn't hit anything.
                m_Reticle.SetPosition();

                if (OnNoValidHitHappen != null)
                {
                    OnNoValidHitHappen();
                }
            }
            else
            {
                // Otherwise move it to where the ray hit.
                if (m_Reticle && mTempNewInteractibleList.Count > 0)
                {
                    m_Reticle.SetPosition(mMinDistanceHit);
                }

                if (OnValidHitHappen != null)
                {
                    OnValidHitHappen(mTempNewInteractibleList);
                }
            }

            // Swap instead of copying. This frame's targets become the current list for the input
            // handlers, and last frame's list becomes the scratch list cleared at the start of the
            // next raycast.
            var InteractibleTempRef = mInteractibleList;
            mInteractibleList = mTempNewInteractibleList;
            mTempNewInteractibleList = InteractibleTempRef;
        }

        /// <summary>
        /// Each forwarding handler below walks the targets nearest first and stops after the first
        /// item with BlockRay set.
        /// </summary>
        private void HandleUp()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].Up();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }

        private void HandleDown()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].Down();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }

        private void HandleUpRaw()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].UpRaw();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }

        private void HandleDownRaw()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].DownRaw();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Only items whose Click reports a handled click notify the selection radial, and BlockRay
        /// stops the walk only on such an item. The global click message is sent afterwards even
        /// when nothing handled it, carrying the nearest target or null.
        /// </summary>
        private void HandleClick()
        {
            if (!EnableInput)
            {
                return;
            }
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                if (mInteractibleList[i].Click())
                {
                    ScriptManager.GetInstance().CameraSelectionRadial.DoneBecauseOfClickScreen();

                    if (mInteractibleList[i].BlockRay)
                    {
                        break;
                    }
                }
            }

            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalClicked, mInteractibleList.Count > 0 ? mInteractibleList[0] : null);
        }

        /// <summary>
        /// Stops at the first item that handled the double click, regardless of BlockRay. Items
        /// without a double-click handler are passed over.
        /// </summary>
        private void HandleDoubleClick()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                if (mInteractibleList[i].DoubleClick())
                {
                    break;
                }
            }
        }

        private void HandleSwipe(VRInput.SwipeDirection swipeDirection)
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].Swipe(swipeDirection);
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
            // Sent after the items have been offered the swipe, whether or not any item was
            // targeted.
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, swipeDirection);
        }

        private void HandleLongClickStart()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].LongClickStart();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }

        private void HandleLongClickEnd()
        {
            for (int i = 0; i < mInteractibleList.Count; ++i)
            {
                mInteractibleList[i].LongClickEnd();
                if (mInteractibleList[i].BlockRay)
                {
                    break;
                }
            }
        }
    }
}
