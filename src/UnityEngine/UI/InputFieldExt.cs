/*
 * Extends InputField so that a pointer press, after the base handling, raises the onActivatedInput
 * event. The event object is created only when the property is first read, so presses before that
 * reach no listeners and invoke nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace UnityEngine.UI
{
	public class InputFieldExt:InputField
	{
        public class OnActivatedEvent : UnityEvent{}

        private OnActivatedEvent mOnActivatedInput;
        public OnActivatedEvent onActivatedInput
        {
            get
            {
                if (mOnActivatedInput == null)
                {
                    mOnActivatedInput = new OnActivatedEvent();
                }
                return mOnActivatedInput;
            }
        }

        public class OnDeActivatedEvent : UnityEvent{}

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (mOnActivatedInput != null) {
                mOnActivatedInput.Invoke();
            }
        }
	}
}
