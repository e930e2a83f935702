/*
 * Implements a selectable UI button that fires onClick on a short tap, on submit, or on a drop
 * released close to where the press began. OnPointerClick does nothing, so clicks come only from
 * these three paths. OnPointerDown must run first in each gesture: it resets the shared flags and
 * saves the press position and selected object, and OnPointerUp and OnDrop then read them.
 */
using System; 
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/ButtonExt", 30)]
    public class ButtonExt : Selectable, IPointerClickHandler, ISubmitHandler, IPointerUpHandler, IPointerDownHandler, IDropHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {}

        [FormerlySerializedAs("onClick")]
        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected ButtonExt()
        {}

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Single point where onClick fires, guarded so a hidden or non-interactable button never
        /// invokes listeners.
        /// </summary>
        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;

            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
           
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();


            // if we get set disabled during the press
            // don't run the coroutine.
            if (!IsActive() || !IsInteractable())
                return;

            DoStateTransition(SelectionState.Pressed, false);
            StartCoroutine(OnFinishSubmit());
        }

        /// <summary>
        /// Holds the Pressed look for colors.fadeDuration seconds of unscaled time, so a paused
        /// timeScale does not freeze it, then restores the current state.
        /// </summary>
        private IEnumerator OnFinishSubmit()
        {
            var fadeTime = colors.fadeDuration;
            var elapsedTime = 0f;

            while (elapsedTime < fadeTime)
            {
                elapsedTime += Time.unscaledDeltaTime;
                yield return null;
            }

            DoStateTransition(currentSelectionState, false);
        }

        bool mIsUp = false;
        GameObject mSelected = null;
        bool mIsTrigger = false;
        Vector2 mClickDownPos = Vector2.zero;
        /// <summary>
        /// Tap tolerance in pointer units, compared squared (100) to avoid a square root.
        /// </summary>
        const float mThreshold = 10.0f;
        const float mSqrThreshold = mThreshold * mThreshold;

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            mIsUp = true;
            if (!eventData.dragging)
            {
                // Strict comparison: a move of (6,8) gives sqrMagnitude 100, which is not below
                // 100, so no press.
                if ((eventData.pressPosition - eventData.position).sqrMagnitude < mSqrThreshold)
                {
                    // Marks this gesture as already pressed so a later OnDrop cannot fire onClick
                    // a second time.
                    mIsTrigger = true;
                    Press();
                }
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            mIsUp = false;

            base.OnPointerDown(eventData);

            mIsTrigger = false;
            mSelected = eventData.selectedObject;
            mClickDownPos = eventData.position;
        }

        public void OnDrop(PointerEventData eventData)
        {
            // Presses only if no pointer-up or earlier press was recorded since the last
            // OnPointerDown, and the selected object is unchanged.
            if (!mIsUp && !mIsTrigger && mSelected == eventData.selectedObject)
            {
                if ((mClickDownPos - eventData.position).sqrMagnitude < mSqrThreshold)
                {
                    Press();
                }
            }
        }
    }
}
