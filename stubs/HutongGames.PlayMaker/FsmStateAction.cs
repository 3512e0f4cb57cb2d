// Stand-in for HutongGames.PlayMaker.FsmStateAction (the base of a PlayMaker state's actions): the messages the state
// sends (OnEnter when the state is entered, OnUpdate/OnFixedUpdate/OnLateUpdate each frame until Finish() is called,
// OnExit when the state is left), the FSM, owner and state it runs in, and sending events. Reset is editor-time
// (PlayMaker calls it when the action is added in the editor) and is not called at run time.
using System.Collections;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;

        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner { get { return Fsm != null ? Fsm.GameObject : null; } }
        public bool Finished { get; internal set; }
        /// <summary>True between OnEnter and OnExit.</summary>
        public bool Active { get; internal set; }

        protected FsmStateAction() { Name = GetType().Name; }

        public virtual void Reset() { }
        public virtual void Awake() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnFixedUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }
        /// <summary>Editor validation; null or "" means no error.</summary>
        public virtual string ErrorCheck() { return null; }

        /// <summary>Marks the action done: it gets no more updates, and the state sends FINISHED once all its actions are done.</summary>
        public void Finish() { Finished = true; }

        public void Event(FsmEvent fsmEvent) { if (Fsm != null) Fsm.Event(fsmEvent); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Fsm.Owner.StartCoroutine(routine); }
        public void StopCoroutine(Coroutine routine) { Fsm.Owner.StopCoroutine(routine); }

        public void Log(string text) { Debug.Log(Prefix() + text); }
        public void LogWarning(string text) { Debug.LogWarning(Prefix() + text); }
        public void LogError(string text) { Debug.LogError(Prefix() + text); }

        private string Prefix()
        {
            string owner = Owner != null ? Owner.name : "?";
            return owner + " : " + (Fsm != null ? Fsm.Name : "?") + " : " + (State != null ? State.Name : "?") + " : " + Name + " : ";
        }

        internal FsmStateAction CloneAction() { return (FsmStateAction)MemberwiseClone(); }

        public override string ToString() { return Name; }
    }
}
