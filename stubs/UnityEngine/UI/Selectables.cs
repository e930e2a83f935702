// Stand-in for Unity's UI controls (UnityEngine.UI: Selectable, Button, Toggle, ToggleGroup, InputField, ScrollRect): state and events, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
        bool mInteractable = true, mPointerDown;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic { get; set; }
        public bool interactable { get => mInteractable; set { mInteractable = value; DoStateTransition(currentSelectionState, true); } }

        /// <summary>
        /// Only the flag counts here; Unity also checks parent CanvasGroups.
        /// </summary>
        public virtual bool IsInteractable() => mInteractable;

        /// <summary>
        /// Nothing tracks hover or selection, so the state is never Highlighted, unlike Unity.
        /// </summary>
        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : mPointerDown ? SelectionState.Pressed : SelectionState.Normal;

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (targetGraphic == null) return;
            ColorBlock c = colors;
            Color tint = state == SelectionState.Disabled ? c.disabledColor : state == SelectionState.Pressed ? c.pressedColor
                : state == SelectionState.Highlighted ? c.highlightedColor : c.normalColor;
            targetGraphic.CrossFadeColor(tint * c.colorMultiplier, instant ? 0f : c.fadeDuration, true, true);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            mPointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            mPointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] ButtonClickedEvent mOnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => mOnClick; set => mOnClick = value; }
        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        /// <summary>
        /// Any pointer button presses here, while Unity's Button reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool mIsOn;
        ToggleGroup mGroup;
        [NonSerialized] ToggleEvent mOnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => mOnValueChanged; set => mOnValueChanged = value; }
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get => mGroup;
            set
            {
                mGroup?.UnregisterToggle(this);
                mGroup = value;
                mGroup?.RegisterToggle(this);
                if (mGroup != null && mIsOn) mGroup.NotifyToggleOn(this);
            }
        }

        public bool isOn { get => mIsOn; set => Set(value, true); }

        void Set(bool value, bool send)
        {
            if (mIsOn == value) return;
            mIsOn = value;
            if (mGroup != null && IsActive())
            {
                if (mIsOn) mGroup.NotifyToggleOn(this);
                else if (!mGroup.AnyTogglesOn() && !mGroup.allowSwitchOff) mIsOn = true;
            }
            if (graphic != null) graphic.CrossFadeAlpha(mIsOn ? 1f : 0f, 0f, true);
            if (send && mIsOn == value) onValueChanged.Invoke(mIsOn);
        }

        void OnEnable() => mGroup?.RegisterToggle(this);
        void OnDisable() => mGroup?.UnregisterToggle(this);
        void Press() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> mToggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle t) { if (!mToggles.Contains(t)) mToggles.Add(t); }
        public void UnregisterToggle(Toggle t) => mToggles.Remove(t);
        public void NotifyToggleOn(Toggle t)
        {
            foreach (Toggle o in mToggles.ToArray()) if (o != t) o.isOn = false;
        }
        public bool AnyTogglesOn() => mToggles.Exists(t => t.isOn);
        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in mToggles.ToArray()) t.isOn = false;
            allowSwitchOff = old;
        }
    }

    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        string mText = "";
        [NonSerialized] OnChangeEvent mOnValueChanged = new OnChangeEvent();
        [NonSerialized] SubmitEvent mOnEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged { get => mOnValueChanged; set => mOnValueChanged = value; }
        public SubmitEvent onEndEdit { get => mOnEndEdit; set => mOnEndEdit = value; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get => mText;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == mText) return;
                mText = v;
                if (textComponent != null) textComponent.text = v;
                if (placeholder != null) placeholder.enabled = v.Length == 0;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Focus is set at once; Unity activates the field on its next update.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) isFocused = true; }
        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(mText);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData) { if (isFocused) DeactivateInputField(); else ActivateInputField(); }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 mNormalized = new Vector2(0f, 1f);
        [NonSerialized] ScrollRectEvent mOnValueChanged = new ScrollRectEvent();
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public ScrollRectEvent onValueChanged { get => mOnValueChanged; set => mOnValueChanged = value; }

        public Vector2 normalizedPosition
        {
            get => mNormalized;
            set
            {
                Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                // Only the stored value changes; Unity also moves content to match.
                if (v == mNormalized) return;
                mNormalized = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
