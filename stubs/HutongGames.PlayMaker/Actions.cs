// Stand-in for three of PlayMaker's own actions (HutongGames.PlayMaker.Actions, shipped with PlayMaker) that a
// host-built graph uses: LoadLevel (loads a scene by name, then finishes), Wait (sends finishEvent, or finishes, after a
// time) and StringCompare (sends equalEvent when a string equals another; unset is empty).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Level)]
    public class LoadLevel : FsmStateAction
    {
        [RequiredField] public FsmString levelName;
        public bool additive;

        public override void OnEnter()
        {
            SceneManager.LoadScene(levelName.Value, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            Finish();
        }
    }

    [ActionCategory(ActionCategory.String)]
    public class StringCompare : FsmStateAction
    {
        [RequiredField] public FsmString stringVariable;
        public FsmString compareTo;
        public FsmEvent equalEvent;

        public override void OnEnter()
        {
            Finish();
            if ((stringVariable.Value ?? "") == (compareTo.Value ?? "")) Fsm.Event(equalEvent);
        }
    }

    [ActionCategory(ActionCategory.Time)]
    public class Wait : FsmStateAction
    {
        [RequiredField] public FsmFloat time;
        public FsmEvent finishEvent;
        public bool realTime;

        private float m_Elapsed;

        public override void OnEnter() { m_Elapsed = 0f; }

        public override void OnUpdate()
        {
            m_Elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_Elapsed < time.Value) return;
            Finish();
            if (finishEvent != null) Fsm.Event(finishEvent);
        }
    }
}
