using System;
using UnityEngine;
using ValleTra;
using System.Collections.Generic;

namespace VRStandardAssets.Utils
{
    // This class should be added to any gameobject in the scene
    // that should react to input based on the user's gaze.
    // It contains events that can be subscribed to by classes that
    // need specific information about the user's gaze, or users
    // button presses.
    public class VRInteractiveItem : MonoBehaviour
    {
        public enum InteractEvent
        {
            Click = 0,
            Swipe,
            Over,
        }
        protected bool m_IsOver;                    // Whether or not the reticle is currently over this object.
        /// <summary>
        /// This static list is shared by every item and holds at most one subscriber, since
        /// subscribing clears it first. Only entry 0 is invoked.
        /// </summary>
        public static List<Action<VRInteractiveItem, InteractEvent>> mList = new List<Action<VRInteractiveItem, InteractEvent>>();
        [SerializeField]
        public bool BlockRay;
        /// <summary>
        /// The raycaster writes this before calling OverMoving and Over, so listeners receive the
        /// current frame's point.
        /// </summary>
        public Vector3 CurrentHit = Vector3.zero;

        // Events
        // These events can be utilised to perform frame perfect actions, particular to this object.
        public event Action OnOver;                 // Called the first frame the user's reticle is over this object, after being off it.
        public event Action OnOut;                  // Called the first frame the  user's reticle is not over this object, after being over it.
        public event Action OnClick;                // Called if the user press a button while the reticle is over this object.
        public event Action OnDoubleClick;          // Called when the user's double clicks / taps.
        public event Action OnLongClickStart;       // Called when the user's long clicks / pressed.
        public event Action OnLongClickEnd;           // Called when the user's long clicks / release.
        public event Action OnUp;                   // Called when the user release a button while the reticle is over this object.
        public event Action OnDown;                 // Called when the user press a button.
        public event Action<VRInput.SwipeDirection> OnSwipe;          // Called if the user swipes while the reticle is over this object.
        public event Action OnDownRaw;              // Called when the user put down the button, not affected by blocking ray.
        public event Action OnUpRaw;                // Called when the user release the button, not affected by blocking ray.
        public event Action<Vector2, Vector2> OnOverMoving;     // Called when while the reticle is over this object and moving.
        public event Action<Vector3> OnOverEvent;    // Called the first frame the reticle is over this object, with the hit point.
        public event Action<Vector3> OnRayCasting;    // Called when while the reticle is over this object and moving.

        public bool IsOver { get { return m_IsOver; } }     // Is the reticle currently over this object?

        //订阅点击事件 UI挂统一脚本群里面，收到转发响应
        public static void SubscribeClickEvent(Action<VRInteractiveItem, VRInteractiveItem.InteractEvent> action)
        {
			if (mList.Count>0) {
				mList.Clear();
			}
            mList.Add(action);
        }
        //解除订阅点击事件
        public static void UnsubscribeClickEvent() {
			mList.Clear();
        }

        // The below functions are called by the VREyeRaycaster when the appropriate input is detected.
        // They in turn call the appropriate events should they have subscribers.
        public void Over()
        {
            m_IsOver = true;

            if (OnOver != null)
                OnOver();

            if (OnOverEvent != null)
                OnOverEvent(CurrentHit);

        }

        public void OverMoving(Vector2 textureCoord, Vector2 textureCoord2)
        {
            if (OnOverMoving != null)
            {
                OnOverMoving(textureCoord, textureCoord2);
            }

            if (OnRayCasting != null)
            {
                OnRayCasting(CurrentHit);
            }
        }

        public void Out()
        {
            m_IsOver = false;

            if (OnOut != null)
                OnOut();
        }

        public void OnStart()
        {
        }

        //执行点击事件，向订阅群转发
        public bool Click()
        {
            if (OnClick != null)
            {
                if (mList.Count > 0 && mList[0] != null)
                {
                    mList[0].Invoke(this, InteractEvent.Click);
                }
                OnClick();
                return true;
            }

            return false;
        }

        //执行双击事件
        public bool DoubleClick()
        {
            if (OnDoubleClick != null)
            {
                OnDoubleClick();
                return true;
            }

            return false;
        }

        public void Up()
        {
            if (OnUp != null)
            {
                OnUp();
            }
        }

        public void Down()
        {
            if (OnDown != null)
            {
                OnDown();
            }
        }

        public void UpRaw()
        {
            if (OnUpRaw != null)
            {
                OnUpRaw();
            }
        }

        public void DownRaw()
        {
            if (OnDownRaw != null)
            {
                OnDownRaw();
            }
        }
        //执行滑动事件
        public void Swipe(VRInput.SwipeDirection swipeDirection)
        {
            if (OnSwipe != null && swipeDirection != VRInput.SwipeDirection.NONE)
            {
                if (mList.Count > 0 && mList[0] != null)
                {
                    mList[0].Invoke(this, InteractEvent.Swipe);
                }
                OnSwipe(swipeDirection);
            }
        }

        //执行长按开始事件
        public void LongClickStart()
        {
            if (OnLongClickStart != null)
            {
                OnLongClickStart();
            }
        }
        //执行长按结束事件
        public void LongClickEnd()
        {
            if (OnLongClickEnd != null)
            {
                OnLongClickEnd();
            }
        }
    }
}
