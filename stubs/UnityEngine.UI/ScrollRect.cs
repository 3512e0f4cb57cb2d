// Stand-in for UnityEngine.UI.ScrollRect (scrolling viewport): normalized scroll positions move the content
// RectTransform within its viewport (plain rect math, no elasticity), velocity decays with the
// deceleration rate each frame, and changes invoke onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, IInitializePotentialDragHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_Elasticity = 0.1f;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 m_Velocity;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public float elasticity { get => m_Elasticity; set => m_Elasticity = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public ScrollRectEvent onValueChanged { get => Events.UnityEventBase.Owned(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        RectTransform ViewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        /// <summary>How far the content can travel on an axis (content size minus viewport size).</summary>
        float Travel(int axis)
        {
            if (m_Content == null || ViewRect == null) return 0f;
            return m_Content.rect.size[axis] - ViewRect.rect.size[axis];
        }

        // Content bottom-left relative to the viewport's bottom-left, in viewport space.
        float ContentMinOffset(int axis)
        {
            Vector3 contentMin = ViewRect.InverseTransformPoint(m_Content.TransformPoint(m_Content.rect.min));
            return contentMin[axis] - ViewRect.rect.min[axis];
        }

        public float GetNormalized(int axis)
        {
            float travel = Travel(axis);
            if (m_Content == null || ViewRect == null || travel <= 0f) return 0f;
            return Mathf.Clamp01(-ContentMinOffset(axis) / travel);
        }

        public virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null || ViewRect == null) return;
            float travel = Mathf.Max(0f, Travel(axis));
            float desired = -value * travel;
            float delta = desired - ContentMinOffset(axis);
            if (Mathf.Abs(delta) <= 0.01f) return;
            Vector2 ap = m_Content.anchoredPosition;
            ap[axis] += delta;
            m_Content.anchoredPosition = ap;
            m_Velocity[axis] = 0f;
            onValueChanged.Invoke(normalizedPosition);
            SyncScrollbars();
        }

        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalizedPosition(value, 1); }
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        void SyncScrollbars()
        {
            // Only the scrollbar values are pushed. Unity's ScrollRect also sizes each scrollbar
            // from the viewport-to-content ratio and listens to the scrollbars to scroll the
            // content.
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null || m_Velocity == Vector2.zero) return;
            float dt = Time.unscaledDeltaTime;
            Vector2 ap = m_Content.anchoredPosition;
            if (!m_Horizontal) m_Velocity.x = 0f;
            if (!m_Vertical) m_Velocity.y = 0f;
            ap += m_Velocity * dt;
            m_Content.anchoredPosition = ap;
            if (m_MovementType != MovementType.Unrestricted)
            {
                // keep the content inside its travel range
                for (int axis = 0; axis < 2; axis++)
                {
                    float travel = Mathf.Max(0f, Travel(axis));
                    float off = ContentMinOffset(axis);
                    // Elastic mode is clamped here the same way as Clamped, so the content snaps
                    // back at once. Unity's Elastic mode springs it back over time using the
                    // elasticity value.
                    float clamped = Mathf.Clamp(off, -travel, 0f);
                    if (clamped != off) { Vector2 p = m_Content.anchoredPosition; p[axis] += clamped - off; m_Content.anchoredPosition = p; m_Velocity[axis] = 0f; }
                }
            }
            m_Velocity *= m_Inertia ? Mathf.Pow(m_DecelerationRate, dt) : 0f;
            if (m_Velocity.sqrMagnitude < 1f) m_Velocity = Vector2.zero;
            onValueChanged.Invoke(normalizedPosition);
            SyncScrollbars();
        }

        /// <summary>
        /// Dragging never moves the content or sets a velocity in this stub, because these
        /// callbacks are empty. Unity's ScrollRect drags the content and derives its inertia
        /// velocity from the drag.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { m_Velocity = Vector2.zero; }

        public virtual void OnScroll(PointerEventData data)
        {
            if (m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            // Wheel scrolling is neither clamped nor limited to the enabled axes here. Unity
            // clamps it in Clamped mode and leaves a disabled axis unchanged.
            m_Content.anchoredPosition += delta * m_ScrollSensitivity;
            onValueChanged.Invoke(normalizedPosition);
            SyncScrollbars();
        }
    }
}
