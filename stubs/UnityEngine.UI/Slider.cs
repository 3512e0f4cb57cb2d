// Stand-in for UnityEngine.UI.Slider and Scrollbar (value controls): value is clamped to its range (rounded
// for whole numbers), changes invoke onValueChanged and move the fill/handle anchors; move events along the
// slider's axis step the value (10% of the range, or 1 for whole numbers).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] RectTransform m_FillRect;
        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction = Direction.LeftToRight;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public Direction direction { get => m_Direction; set { m_Direction = value; UpdateVisuals(); } }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); UpdateVisuals(); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); UpdateVisuals(); } }
        public SliderEvent onValueChanged { get => Events.UnityEventBase.Owned(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }

        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        public float normalizedValue
        {
            get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
            set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
        }

        bool Reversed => m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
        int Axis => (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1;
        float StepSize => m_WholeNumbers ? 1f : (m_MaxValue - m_MinValue) * 0.1f;

        float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback) onValueChanged.Invoke(newValue);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        void UpdateVisuals()
        {
            float n = normalizedValue;
            if (m_FillRect != null)
            {
                Vector2 min = Vector2.zero, max = Vector2.one;
                // The fill always moves by anchors here. Unity's Slider sets fillAmount instead
                // when the fill graphic is an Image of Filled type.
                if (Reversed) min[Axis] = 1f - n; else max[Axis] = n;
                m_FillRect.anchorMin = min; m_FillRect.anchorMax = max;
            }
            if (m_HandleRect != null)
            {
                Vector2 min = Vector2.zero, max = Vector2.one;
                min[Axis] = max[Axis] = Reversed ? 1f - n : n;
                m_HandleRect.anchorMin = min; m_HandleRect.anchorMax = max;
            }
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) { base.OnMove(eventData); return; }
            float step = StepSize;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    if (Axis == 0 && FindSelectableOnLeft() == null) Set(Reversed ? value + step : value - step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Right:
                    if (Axis == 0 && FindSelectableOnRight() == null) Set(Reversed ? value - step : value + step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Up:
                    if (Axis == 1 && FindSelectableOnUp() == null) Set(Reversed ? value - step : value + step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Down:
                    if (Axis == 1 && FindSelectableOnDown() == null) Set(Reversed ? value + step : value - step, true); else base.OnMove(eventData);
                    break;
            }
        }

        // Automatic navigation along the slider's own axis adjusts the value instead of leaving it.
        public override Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Automatic && Axis == 0 ? null : base.FindSelectableOnLeft();
        public override Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Automatic && Axis == 0 ? null : base.FindSelectableOnRight();
        public override Selectable FindSelectableOnUp() => navigation.mode == Navigation.Mode.Automatic && Axis == 1 ? null : base.FindSelectableOnUp();
        public override Selectable FindSelectableOnDown() => navigation.mode == Navigation.Mode.Automatic && Axis == 1 ? null : base.FindSelectableOnDown();

        /// <summary>
        /// Dragging does nothing in this stub, and pointer-down is not overridden, so pointer input
        /// never changes the value. Unity's Slider sets the value from the pointer position on
        /// press and on drag.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction = Direction.LeftToRight;
        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get => m_Direction; set => m_Direction = value; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public ScrollEvent onValueChanged { get => Events.UnityEventBase.Owned(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }

        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return v;
            }
            set => Set(value, true);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        /// <summary>
        /// No visuals are updated here, so the handle never moves or resizes with value or size.
        /// Unity's Scrollbar repositions its handle anchors on each change.
        /// </summary>
        void Set(float input, bool sendCallback)
        {
            float old = value;
            m_Value = Mathf.Clamp01(input);
            if (old == value) return;
            if (sendCallback) onValueChanged.Invoke(value);
        }

        float StepSize => m_NumberOfSteps > 1 ? 1f / (m_NumberOfSteps - 1) : 0.1f;
        bool Reversed => m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
        int Axis => (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1;

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) { base.OnMove(eventData); return; }
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: if (Axis == 0 && FindSelectableOnLeft() == null) Set(Reversed ? value + StepSize : value - StepSize, true); else base.OnMove(eventData); break;
                case MoveDirection.Right: if (Axis == 0 && FindSelectableOnRight() == null) Set(Reversed ? value - StepSize : value + StepSize, true); else base.OnMove(eventData); break;
                case MoveDirection.Up: if (Axis == 1 && FindSelectableOnUp() == null) Set(Reversed ? value - StepSize : value + StepSize, true); else base.OnMove(eventData); break;
                case MoveDirection.Down: if (Axis == 1 && FindSelectableOnDown() == null) Set(Reversed ? value + StepSize : value - StepSize, true); else base.OnMove(eventData); break;
            }
        }

        public override Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Automatic && Axis == 0 ? null : base.FindSelectableOnLeft();
        public override Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Automatic && Axis == 0 ? null : base.FindSelectableOnRight();
        public override Selectable FindSelectableOnUp() => navigation.mode == Navigation.Mode.Automatic && Axis == 1 ? null : base.FindSelectableOnUp();
        public override Selectable FindSelectableOnDown() => navigation.mode == Navigation.Mode.Automatic && Axis == 1 ? null : base.FindSelectableOnDown();

        /// <summary>
        /// The drag callbacks are empty, so dragging the handle changes nothing. Unity's Scrollbar
        /// sets the value from the drag position.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
    }
}
