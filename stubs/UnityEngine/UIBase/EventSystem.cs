// Stand-in for UnityEngine.EventSystems.EventSystem, BaseInputModule, StandaloneInputModule and BaseRaycaster
// (Unity's UI input routing): keeps the current selection (sending deselect/select events), runs the input
// module each frame; the standalone module turns the Horizontal/Vertical axes and Submit/Cancel buttons
// into move/submit/cancel events on the selected object. No pointer raycasts: nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        public static EventSystem current
        {
            get => s_Systems.Count > 0 ? s_Systems[0] : null;
            set { int i = s_Systems.IndexOf(value); if (i >= 0) { s_Systems.RemoveAt(i); s_Systems.Insert(0, value); } }
        }

        [SerializeField] GameObject m_FirstSelected;
        [SerializeField] bool m_sendNavigationEvents = true;
        [NonSerialized] GameObject m_CurrentSelected;
        [NonSerialized] BaseInputModule m_CurrentInputModule;
        [NonSerialized] bool m_SelectionGuard;

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        [Obsolete] public GameObject lastSelectedGameObject => null;
        public BaseInputModule currentInputModule => m_CurrentInputModule;
        public bool alreadySelecting => m_SelectionGuard;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        /// <summary>No graphics are drawn, so nothing is hit.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();

        protected override void OnEnable() { s_Systems.Add(this); }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null) { m_CurrentInputModule.DeactivateModule(); m_CurrentInputModule = null; }
            s_Systems.Remove(this);
        }

        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule module = null;
            foreach (var m in GetComponents<BaseInputModule>())
            {
                if (!m.isActiveAndEnabled || !m.IsModuleSupported()) continue;
                m.UpdateModule();
                // A current module that comes earlier in the list is kept even when it stops
                // asking to activate and a later module asks; Unity's EventSystem switches to that
                // later module. With no current module and none asking, none is activated here,
                // while Unity falls back to the first supported module.
                if (module == null && (m == m_CurrentInputModule || m.ShouldActivateModule())) module = m;
            }
            if (module != m_CurrentInputModule)
            {
                if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = module;
                if (module != null) module.ActivateModule();
            }
            // Process also runs in the frame a module is switched in, whereas Unity's EventSystem
            // skips Process in any frame where it changed the current module.
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }

        public override string ToString() => "EventSystem (selected: " + (m_CurrentSelected != null ? m_CurrentSelected.name : "none") + ")";
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        [NonSerialized] AxisEventData m_AxisEventData;
        [NonSerialized] BaseEventData m_BaseEventData;

        protected EventSystem eventSystem => GetComponent<EventSystem>();

        public abstract void Process();
        public virtual bool IsModuleSupported() => true;
        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }

        protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
        {
            if (m_AxisEventData == null) m_AxisEventData = new AxisEventData(eventSystem);
            m_AxisEventData.Reset();
            m_AxisEventData.moveVector = new Vector2(x, y);
            m_AxisEventData.moveDir = DetermineMoveDirection(x, y, moveDeadZone);
            return m_AxisEventData;
        }

        protected virtual BaseEventData GetBaseEventData()
        {
            if (m_BaseEventData == null) m_BaseEventData = new BaseEventData(eventSystem);
            m_BaseEventData.Reset();
            return m_BaseEventData;
        }

        protected static MoveDirection DetermineMoveDirection(float x, float y) => DetermineMoveDirection(x, y, 0.6f);
        protected static MoveDirection DetermineMoveDirection(float x, float y, float deadZone)
        {
            if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone) return MoveDirection.None;
            if (Mathf.Abs(x) > Mathf.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
        [SerializeField] string m_HorizontalAxis = "Horizontal";
        [SerializeField] string m_VerticalAxis = "Vertical";
        [SerializeField] string m_SubmitButton = "Submit";
        [SerializeField] string m_CancelButton = "Cancel";
        [SerializeField] float m_InputActionsPerSecond = 10;
        [SerializeField] float m_RepeatDelay = 0.5f;
        [NonSerialized] float m_PrevActionTime;
        [NonSerialized] Vector2 m_LastMoveVector;
        [NonSerialized] int m_ConsecutiveMoveCount;

        public override void ActivateModule()
        {
            var es = eventSystem;
            if (es == null) return;
            var toSelect = es.currentSelectedGameObject;
            if (toSelect == null) toSelect = es.firstSelectedGameObject;
            es.SetSelectedGameObject(toSelect, GetBaseEventData());
        }

        public override void Process()
        {
            var es = eventSystem;
            if (es == null) return;
            if (es.currentSelectedGameObject != null)
                ExecuteEvents.Execute(es.currentSelectedGameObject, GetBaseEventData(), ExecuteEvents.updateSelectedHandler);
            // The updateSelected event's used flag is ignored here, whereas Unity's
            // StandaloneInputModule skips move and submit once that event is used. No mouse or
            // touch events are processed.
            if (!es.sendNavigationEvents) return;
            if (!SendMoveEvent()) SendSubmitEvent();
        }

        static bool ButtonDown(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            // An undefined button, or an undefined axis in AxisRaw, reads as not pressed or 0
            // because the ArgumentException from Input is caught; Unity's module does not catch
            // it.
            try { return Input.GetButtonDown(name); } catch (ArgumentException) { return false; }
        }

        static float AxisRaw(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0f;
            try { return Input.GetAxisRaw(name); } catch (ArgumentException) { return 0f; }
        }

        bool SendSubmitEvent()
        {
            var es = eventSystem;
            if (es.currentSelectedGameObject == null) return false;
            var data = GetBaseEventData();
            if (ButtonDown(m_SubmitButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
            if (ButtonDown(m_CancelButton)) ExecuteEvents.Execute(es.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
            return data.used;
        }

        bool SendMoveEvent()
        {
            var es = eventSystem;
            Vector2 move = new Vector2(AxisRaw(m_HorizontalAxis), AxisRaw(m_VerticalAxis));
            if (Mathf.Approximately(move.x, 0f) && Mathf.Approximately(move.y, 0f)) { m_ConsecutiveMoveCount = 0; return false; }
            bool similarDir = Vector2.Dot(move, m_LastMoveVector) > 0;
            float time = Time.unscaledTime;
            // A new direction, or the first move after a release, is sent at once here, whereas
            // Unity's module also holds those back until 1 / m_InputActionsPerSecond (0.1 s by
            // default) has passed since the last move.
            if (similarDir && m_ConsecutiveMoveCount == 1) { if (time <= m_PrevActionTime + m_RepeatDelay) return false; }
            else if (similarDir && m_ConsecutiveMoveCount > 1) { if (time <= m_PrevActionTime + 1f / m_InputActionsPerSecond) return false; }
            else m_ConsecutiveMoveCount = 0;

            var axisEventData = GetAxisEventData(move.x, move.y, 0.6f);
            if (axisEventData.moveDir != MoveDirection.None)
            {
                ExecuteEvents.Execute(es.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
                if (!similarDir) m_ConsecutiveMoveCount = 0;
                m_ConsecutiveMoveCount++;
                m_PrevActionTime = time;
                m_LastMoveVector = move;
            }
            else m_ConsecutiveMoveCount = 0;
            return axisEventData.used;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
