/*
 * Reads the Fire1 button, the horizontal and vertical axes and the Escape key each frame and turns
 * them into down, up, click, swipe, cancel and unlock events. A press raises OnDown then
 * OnDownRaw. A release raises OnUpRaw, then either a swipe, when the pointer travelled far enough
 * or an arrow axis was just pressed, or else OnUp followed by OnClick. Locking the view suppresses
 * the button and axis input and makes Escape raise OnUnLock instead of OnCancel. The public Trig
 * methods raise the same events directly for other code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValleTra;

namespace VRStandardAssets.Utils
{
    // This class reads the user's button and axis input
    // and raises click, swipe and cancel events for it.
    public class VRInput : MonoBehaviour
    {

        public enum SwipeDirection
        {
            NONE,
            UP,
            DOWN,
            LEFT,
            RIGHT
        }
        /// <summary>
        /// While true, CheckOtherInput ignores all button and axis input, and Escape raises
        /// OnUnLock instead of OnCancel.
        /// </summary>
        public bool ViewLocked
        {
            get { return mViewLocked; }
            set { mViewLocked = value; }
        }

        private int m_ScreenWidth;
        private int m_ScreenHeight;
        private Vector2 m_MouseDownPosition;
        private Vector2 m_MouseUpPosition;
        private float m_LastMouseUpTime;
        private float m_LastHorizontalValue;
        private float m_LastVerticalValue;
        private bool mViewLocked = false;
		private List<Action> mCancelClickActionList;

		public float DoubleClickTime
		{
			get{ return m_DoubleClickTime;}
		}

        private float m_DoubleClickTime = 0.6f;
        /// <summary>
        /// Fraction of the screen size the pointer must travel between press and release along one
        /// axis to count as a swipe; see DetectSwipe.
        /// </summary>
        private float m_SwipeWidth = 0.3f;
        private bool mEnableInput = true;
        /// <summary>
        /// Previous EnableInput value. It is set by the setter and synced in Update to detect the
        /// frame on which input is turned back on.
        /// </summary>
        private bool mOldEnableInput = true;

        // Events
        // As there are multiple types of input in the scene we've setup events that will be sent
        // when a particular action has been performed.  This could be by clicking with a mouse or
        // tapping on a Gear VR, either way we can have a single function listening for a particular event.
        public event Action<SwipeDirection> OnSwipe;              // Called when the user swipes in a particular direction.
        public event Action OnClick;                                    // Called when the user releases the fire button without swiping.
        public event Action OnLongClickStart;                           // Called when long press start.
        public event Action OnLongClickEnd;                             // Called when long press end.
        public event Action OnDown;                                     // Called when the user performs a press down event (Mouse Down / Gear VR tap).
        public event Action OnUp;                                       // Called when the user performs a press up event (Mouse Up / Gear VR tap release).
        public event Action OnDoubleClick;                              // Called if the user double clicks / double taps.
        public event Action OnCancel;                                   // Called when the user hits the cancel button or back button.
        public event Action OnJoystickCancel;                                   // Called when the user hits the cancel button or back button.
        public event Action OnUnLock;
        public event Action OnDownRaw;                                  // Called after 'OnDown' when the button is pressed.
        public event Action OnUpRaw;                                    // Called when the button is released, before 'OnUp'.

        /// <summary>
        /// Returns a fixed 400 by 400 size instead of Screen values, and DetectSwipe divides
        /// pointer travel by it.
        /// </summary>
        public static Vector2 getScreenSize()
        {
            //UnityEngine Screen.width 返回像素密度分辨率，但是要的是实际分辨率
            return new Vector2(400f, 400f);
        }

        /// <summary>
        /// Registers this instance with ScriptManager. VREyeRaycaster instead finds the VRInput on
        /// the main camera through GetComponent.
        /// </summary>
        private void Awake()
        {
			ScriptManager.GetInstance().MainCameraVrInput = this;
        }

        private void Start()
        {
            Vector2 screenSize = VRInput.getScreenSize();
            m_ScreenWidth = (int) screenSize.x;
            m_ScreenHeight = (int) screenSize.y;
            // Created here, so SubscribeCancelClick and UnsubscribeCancelClick rely on Start
            // having run.
            mCancelClickActionList = new List<Action>();
        }

        public bool EnableInput
        {
            get { return mEnableInput; }
            set
            {
                // The previous value is recorded first so Update can see a false-to-true change.
                mOldEnableInput = mEnableInput;
                mEnableInput = value;
            }
        }

        private void Update()
        {
            // When the platform reports this feature change, the whole frame's input is skipped,
            // cancel included.
            if (PlatformManager.GetVRPlatformProperty().ContainFeatureChange(BaseVPlatformProperty.MinorFeatureChange.ForbitResetButton))
            {
                return;
            }

            // On the first frame after input is turned back on, nothing is read and the two flags
            // are synced, so input resumes on the next frame. For example, setting false then true
            // leaves the old flag false, so this frame returns.
            if (mEnableInput && !mOldEnableInput)
            {
                mOldEnableInput = mEnableInput;
                return;
            }
            // Cancel is checked before, and apart from, mEnableInput, so Escape still works while
            // other input is disabled. It does so only in 3D scenes whose camera controller allows
            // cancel.
            if (ScriptManager.GetInstance().SceneMgr.CurrentSceneType == SceneType.ThreeDScene && ScriptManager.GetInstance().CameraController.CheckInputCancel())
            {
                CheckCancelInput();
            }

            if (mEnableInput)
            {
                if (ScriptManager.GetInstance().SceneMgr.CurrentSceneType == SceneType.ThreeDScene)
                {
                    CheckOtherInput();
                }
            }
        }

        protected virtual void CheckCancelInput()
        {
            // Escape is ignored on Mi VR. Otherwise exactly one of OnCancel or OnUnLock is raised,
            // chosen by mViewLocked.
            if (Input.GetKeyDown(KeyCode.Escape) && !PlatformManager.CheckIfMiVR())
            {
                // ... raise the cancel event
                if (OnCancel != null && !mViewLocked)
                    OnCancel();

                if (OnUnLock != null && mViewLocked)
                    OnUnLock();
            }
        }

        private void CheckOtherInput()
        {
            SwipeDirection dir = SwipeDirection.NONE;

            if (!mViewLocked)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    // Press position in pixels, compared with the release position in DetectSwipe.
                    m_MouseDownPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    if (OnDown != null)
                    {
                        OnDown();
                    }
                    if (OnDownRaw != null)
                    {
                        OnDownRaw();
                    }
                }

                if (Input.GetButtonUp("Fire1"))
                {
                    m_MouseUpPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    // OnUpRaw is raised for every release, even one that turns out to be a swipe.
                    dir = DetectSwipe();

                    if (OnUpRaw != null)
                    {
                        OnUpRaw();
                    }
                }

                //上下左右方向键的检测
                if (dir == SwipeDirection.NONE)
                {
					// Arrow keys only count when the release produced no swipe, so a pointer swipe
					// wins when both happen in one frame.
					dir = DetectKeyboardEmulatedSwipe();
                }

                // OnSwipe is checked for null before OnSwipeInGear, which invokes it directly. On
                // Gear VR that method raises the swipe itself and returns true, so the swipe is
                // not raised twice.
                if (OnSwipe != null && dir != SwipeDirection.NONE && !OnSwipeInGear(dir))
                {
                    OnSwipe(dir);
                }

                // A release counts as a click only when no swipe, pointer or keyboard, was
                // detected this frame; then OnUp precedes OnClick.
                if (Input.GetButtonUp("Fire1") && dir == SwipeDirection.NONE)
                {
                    if (OnUp != null)
                    {
                        OnUp();
                    }

                    if (OnClick != null)
                    {
                        OnClick();
                    }

                    m_LastMouseUpTime = Time.time;
                }
            }
        }

        /// <summary>
        /// On Gear VR, up and down are swapped before OnSwipe is raised, while left and right pass
        /// through unchanged. On other platforms nothing is raised here and the caller raises the
        /// swipe.
        /// </summary>
        private bool OnSwipeInGear(SwipeDirection direction)
        {
            if (PlatformManager.CheckIfGearVR())
            {
                DordatorLog.LogKeyInfo("VrInput -- OnSwipeInGear  >>>>> up/down ");

                if (direction == SwipeDirection.UP)
                {
                    OnSwipe(SwipeDirection.DOWN);
                }
                else if (direction == SwipeDirection.DOWN)
                {
                    OnSwipe(SwipeDirection.UP);
                }
                else
                {
                    OnSwipe(direction);
                }
                return true;
            }

            return false;
        }

        private SwipeDirection DetectSwipe()
        {
            // Travel is divided by the fixed screen size, so with a size of 400 and a threshold of
            // 0.3, a move of more than 120 pixels along one axis is needed. For example, a press
            // at (100, 100) and a release at (100, 250) give y = 0.375, which is UP.
            Vector2 swipeData = m_MouseUpPosition - m_MouseDownPosition;
            swipeData.x /= m_ScreenWidth;
            swipeData.y /= m_ScreenHeight;

            // Vertical is tested first, so a diagonal move past the threshold on both axes counts
            // as vertical.
            bool verticalSwipe = Mathf.Abs(swipeData.y) > m_SwipeWidth;
            bool horizontalSwipe = Mathf.Abs(swipeData.x) > m_SwipeWidth;
            //向上滑动
			if (swipeData.y > 0.0f && verticalSwipe)
            {
                return SwipeDirection.UP;
            }
            //向下滑动
            else if (swipeData.y < 0.0f && verticalSwipe)
            {
                return SwipeDirection.DOWN;
            }
            //向左滑动
            else if (swipeData.x > 0.0f && horizontalSwipe)
            {
                return SwipeDirection.LEFT;
            }
            //向右滑动
            else if (swipeData.x < 0.0f && horizontalSwipe)
            {
                return SwipeDirection.RIGHT;
            }

            return SwipeDirection.NONE;
        }

        // For keyboard
        private SwipeDirection DetectKeyboardEmulatedSwipe()
        {
            float currentHorizontalValue = Input.GetAxis("Horizontal");
            float currentVerticalValue = Input.GetAxis("Vertical");
            // Each axis is compared with its value from the previous call, so a swipe fires only
            // on the frame an axis leaves zero, and holding a key yields one swipe. For example,
            // vertical 0 then 0.5 gives UP, and 0.8 after that gives NONE.
            bool isLastHorizontalAxisZero = Mathf.Abs(m_LastHorizontalValue) < float.Epsilon; // float.Epsilon is Unity's way of checking 0
            bool isLastVerticalAxisZero = Mathf.Abs(m_LastVerticalValue) < float.Epsilon;

            m_LastHorizontalValue = currentHorizontalValue;
            m_LastVerticalValue = currentVerticalValue;

            // The vertical axis wins over the horizontal one when both change in the same frame.
            if (currentVerticalValue > 0.0f && isLastVerticalAxisZero)
            {
                return SwipeDirection.UP;
            }
            else if (currentVerticalValue < 0.0f && isLastVerticalAxisZero)
            {
                return SwipeDirection.DOWN;
            }
            else if (currentHorizontalValue > 0.0f && isLastHorizontalAxisZero)
            {
                return SwipeDirection.LEFT;
            }
            else if (currentHorizontalValue < 0.0f && isLastHorizontalAxisZero)
            {
                return SwipeDirection.RIGHT;
            }

            return SwipeDirection.NONE;
        }

        /// <summary>
        /// Only these five events lose their subscribers; the others keep theirs.
        /// </summary>
        private void OnDestroy()
        {
            OnSwipe = null;
            OnClick = null;
            OnDoubleClick = null;
            OnDown = null;
            OnUp = null;
        }

        /// <summary>
        /// The list keeps the same handler from being added to OnUnLock twice. Delegates compare
        /// equal when they share target and method.
        /// </summary>
        public void SubscribeCancelClick(Action cancelClick)
        {
            if (!mCancelClickActionList.Contains(cancelClick))
            {
                mCancelClickActionList.Add(cancelClick);
                OnUnLock += cancelClick;
            }
        }

        /// <summary>
        /// Handlers not added through SubscribeCancelClick are left attached.
        /// </summary>
        public void UnsubscribeCancelClick(Action cancelClick)
        {
            if (!mCancelClickActionList.Contains(cancelClick))
            {
                return;
            }

            mCancelClickActionList.Remove(cancelClick);
            OnUnLock -= cancelClick;
        }
        /// <summary>
        /// The Trig methods raise events for callers outside the per-frame input loop. They skip
        /// the mViewLocked, EnableInput and scene checks and the Gear VR up/down swap.
        /// </summary>
        public void TrigClick()
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }
        public void TrigLongClickStart()
        {
            if (OnLongClickStart != null)
            {
                OnLongClickStart();
            }
        }
        public void TrigLongClickEnd()
        {
            if (OnLongClickEnd != null)
            {
                OnLongClickEnd();
            }
        }
        public void TrigSwipe(SwipeDirection direction)
        {
            if (OnSwipe != null && direction != SwipeDirection.NONE)
            {
                OnSwipe(direction);
            }
        }
        public void TrigDown()
        {
            if (OnDown != null)
            {
                OnDown();
            }
        }
        public void TrigUp()
        {
            if (OnUp != null)
            {
                OnUp();
            }
        }
        public void TrigDoubleClick()
        {
            if (OnDoubleClick != null)
            {
                OnDoubleClick();
            }
        }
        /// <summary>
        /// Raises OnJoystickCancel, an event separate from the OnCancel raised by Escape.
        /// </summary>
        public void TrigCancel()
        {
            if (OnJoystickCancel != null)
            {
                OnJoystickCancel();
            }
        }
        public void TrigUnLock()
        {
                if (OnUnLock != null)
                {
                    OnUnLock();
                }
        }
    }
}
