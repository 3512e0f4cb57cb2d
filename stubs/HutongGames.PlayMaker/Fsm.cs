// Stand-in for HutongGames.PlayMaker.Fsm and FsmState (PlayMaker's state machine): the graph lives in assets that do not
// exist, so the host builds it here (AddVariable, AddState with actions, AddTransition/AddGlobalTransition, StartState)
// and the machine runs it: entering a state calls OnEnter on each action in order, each frame unfinished actions get
// OnUpdate (and OnFixedUpdate/OnLateUpdate), an event sent with a transition from the active state (or a global
// transition) exits the state (OnExit on its actions) and enters the target; an event sent while actions run takes
// effect after the running action returns and the remaining actions of that pass are skipped. When all of a state's
// actions have finished, the state sends FINISHED.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmTransition
    {
        public string EventName { get; private set; }
        public string ToState { get; private set; }
        public FsmEvent FsmEvent { get { return FsmEvent.GetFsmEvent(EventName); } }
        public FsmTransition(string eventName, string toState) { EventName = eventName; ToState = toState; }
    }

    public class FsmState
    {
        private readonly List<FsmStateAction> actions = new List<FsmStateAction>();
        private readonly List<FsmTransition> transitions = new List<FsmTransition>();

        public string Name { get; private set; }
        public Fsm Fsm { get; internal set; }
        public FsmStateAction[] Actions { get { return actions.ToArray(); } }
        public FsmTransition[] Transitions { get { return transitions.ToArray(); } }
        internal List<FsmStateAction> ActionList { get { return actions; } }
        internal bool FinishedSent;

        public FsmState(string name) { Name = name; }

        public void AddAction(FsmStateAction action)
        {
            action.Fsm = Fsm;
            action.State = this;
            actions.Add(action);
            if (Fsm != null) Fsm.BindAction(action);
        }

        public void AddTransition(string eventName, string toState)
        {
            transitions.RemoveAll(t => t.EventName == eventName);
            transitions.Add(new FsmTransition(eventName, toState));
        }

        internal FsmTransition FindTransition(string eventName)
        {
            foreach (var t in transitions) if (t.EventName == eventName) return t;
            return null;
        }

        internal bool AllFinished()
        {
            foreach (var a in actions) if (a.Enabled && !a.Finished) return false;
            return true;
        }

        public override string ToString() { return Name; }
    }

    public class Fsm
    {
        /// <summary>
        /// The limit is fixed at 1000 here; PlayMaker's own loop limit also defaults to 1000 but
        /// can be overridden per FSM in its inspector.
        /// </summary>
        private const int MaxTransitionsPerCall = 1000;

        private readonly List<FsmState> states = new List<FsmState>();
        private readonly List<FsmTransition> globalTransitions = new List<FsmTransition>();
        private FsmVariables variables = new FsmVariables();
        private FsmState pending;
        private bool running;   // actions are being called
        private bool exiting;

        public string Name { get; set; } = "FSM";
        public PlayMakerFSM Owner { get; internal set; }
        public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
        public string GameObjectName { get { return Owner != null ? Owner.name : ""; } }
        public FsmVariables Variables { get { return variables; } }
        public FsmState[] States { get { return states.ToArray(); } }
        public FsmTransition[] GlobalTransitions { get { return globalTransitions.ToArray(); } }
        /// <summary>The state entered by Start (defaults to the first state added).</summary>
        public string StartState { get; set; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState != null ? ActiveState.Name : ""; } }
        public bool Started { get; private set; }
        public FsmEvent LastEvent { get; private set; }

        // ---- host API ----

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            if (GetState(name) != null) throw new ArgumentException("FSM '" + Name + "' already has a state named '" + name + "'");
            var state = new FsmState(name) { Fsm = this };
            states.Add(state);
            if (string.IsNullOrEmpty(StartState)) StartState = name;
            foreach (var a in actions) state.AddAction(a);
            return state;
        }

        public void AddTransition(string fromState, string eventName, string toState)
        {
            var state = GetState(fromState);
            if (state == null) throw new ArgumentException("FSM '" + Name + "' has no state named '" + fromState + "'");
            state.AddTransition(eventName, toState);
        }

        /// <summary>A transition taken from whatever state is active.</summary>
        public void AddGlobalTransition(string eventName, string toState)
        {
            globalTransitions.RemoveAll(t => t.EventName == eventName);
            globalTransitions.Add(new FsmTransition(eventName, toState));
        }

        public void AddVariable(NamedVariable variable) { variables.AddVariable(variable); RebindAll(); }

        public FsmState GetState(string name)
        {
            foreach (var s in states) if (s.Name == name) return s;
            return null;
        }

        // ---- running ----

        /// <summary>Enters the start state (leaving the active one first).</summary>
        public void Start()
        {
            if (Started) Stop();
            RebindAll();
            Started = true;
            var start = GetState(StartState);
            if (start == null) return;
            SwitchTo(start);
        }

        /// <summary>Exits the active state; the machine is idle until started again.</summary>
        public void Stop()
        {
            ExitActive();
            ActiveState = null;
            pending = null;
            Started = false;
        }

        public void Event(string eventName) { Event(FsmEvent.GetFsmEvent(eventName)); }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null || ActiveState == null || exiting) return;
            LastEvent = fsmEvent;
            var t = ActiveState.FindTransition(fsmEvent.Name);
            if (t == null) foreach (var g in globalTransitions) if (g.EventName == fsmEvent.Name) { t = g; break; }
            if (t == null) return;
            var target = GetState(t.ToState);
            if (target == null)
            {
                Debug.LogError("FSM '" + Name + "' transition " + t.EventName + " goes to missing state '" + t.ToState + "'");
                return;
            }
            if (running) { if (pending == null) pending = target; return; }
            SwitchTo(target);
        }

        /// <summary>Goes straight to the named state.</summary>
        public void SetState(string stateName)
        {
            var target = GetState(stateName);
            if (target == null) return;
            if (running) { pending = target; return; }
            SwitchTo(target);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
        }

        internal void UpdateActions() { RunPass(a => a.OnUpdate()); }
        /// <summary>
        /// Every enabled, active and unfinished action gets OnFixedUpdate and OnLateUpdate here;
        /// PlayMaker calls these only for actions that set Fsm.HandleFixedUpdate or
        /// Fsm.HandleLateUpdate, usually in OnPreprocess.
        /// </summary>
        internal void FixedUpdateActions() { RunPass(a => a.OnFixedUpdate()); }
        internal void LateUpdateActions() { RunPass(a => a.OnLateUpdate()); }

        private void RunPass(Action<FsmStateAction> call)
        {
            var state = ActiveState;
            if (state == null || running) return;
            running = true;
            try
            {
                foreach (var a in state.ActionList.ToArray())
                {
                    if (!a.Enabled || a.Finished || !a.Active) continue;
                    call(a);
                    if (pending != null || ActiveState != state) break;
                }
            }
            finally { running = false; }
            AfterPass(state);
        }

        private void SwitchTo(FsmState target)
        {
            int guard = 0;
            while (target != null)
            {
                if (++guard > MaxTransitionsPerCall)
                {
                    Debug.LogError("FSM '" + Name + "' on " + GameObjectName + " made " + MaxTransitionsPerCall + " transitions in one step; stopped at state '" + target.Name + "'");
                    return;
                }
                ExitActive();
                ActiveState = target;
                target.FinishedSent = false;
                pending = null;
                running = true;
                try
                {
                    foreach (var a in target.ActionList) { a.Finished = false; a.Active = false; }
                    foreach (var a in target.ActionList)
                    {
                        if (!a.Enabled) continue;
                        a.Active = true;
                        a.OnEnter();
                        if (pending != null || ActiveState != target) break;
                    }
                }
                finally { running = false; }
                target = NextAfter(target);
            }
        }

        // After a pass: a pending event wins; otherwise FINISHED once every action is done.
        private void AfterPass(FsmState state)
        {
            var next = NextAfter(state);
            if (next != null) SwitchTo(next);
        }

        private FsmState NextAfter(FsmState state)
        {
            if (pending != null) { var p = pending; pending = null; return p; }
            if (ActiveState != state || state.FinishedSent || !state.AllFinished()) return null;
            state.FinishedSent = true;
            var t = state.FindTransition("FINISHED");
            if (t == null) foreach (var g in globalTransitions) if (g.EventName == "FINISHED") { t = g; break; }
            return t != null ? GetState(t.ToState) : null;
        }

        private void ExitActive()
        {
            var state = ActiveState;
            if (state == null) return;
            exiting = true;
            try
            {
                foreach (var a in state.ActionList)
                {
                    if (!a.Active) continue;
                    a.Active = false;
                    a.OnExit();
                }
            }
            finally { exiting = false; }
        }

        // ---- variable binding and copying ----

        private void RebindAll()
        {
            foreach (var s in states) foreach (var a in s.ActionList) BindAction(a);
        }

        /// <summary>Points the action's variable fields that name a variable at this FSM's (or the globals') variable.</summary>
        internal void BindAction(FsmStateAction action)
        {
            action.Fsm = this;
            ForEachVariableField(action, (f, value) =>
            {
                if (value is NamedVariable nv) { f.SetValue(action, Resolve(nv)); return; }
                if (value is FsmVar fv && fv.NamedVar != null) { fv.NamedVar = Resolve(fv.NamedVar); return; }
                if (value is FsmOwnerDefault od && od.GameObject != null) od.GameObject = (FsmGameObject)Resolve(od.GameObject);
            });
        }

        private NamedVariable Resolve(NamedVariable v)
        {
            if (v == null || !v.UseVariable || string.IsNullOrEmpty(v.Name)) return v;
            var found = variables.FindVariable(v.VariableType, v.Name) ?? FsmVariables.GlobalVariables.FindVariable(v.VariableType, v.Name);
            if (found == null || !v.GetType().IsInstanceOfType(found)) return v;
            return found;
        }

        private static void ForEachVariableField(FsmStateAction action, Action<FieldInfo, object> visit)
        {
            for (Type type = action.GetType(); type != null && type != typeof(FsmStateAction); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(NamedVariable).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(FsmVar) && f.FieldType != typeof(FsmOwnerDefault)) continue;
                    var value = f.GetValue(action);
                    if (value != null) visit(f, value);
                }
            }
        }

        /// <summary>A copy of the whole machine (variables, states, actions, transitions) for another component, as
        /// Instantiate gives a cloned PlayMakerFSM its own graph.</summary>
        internal Fsm CloneFor(PlayMakerFSM owner)
        {
            var copy = new Fsm { Name = Name, StartState = StartState, Owner = owner };
            copy.variables = variables.Clone();
            foreach (var g in globalTransitions) copy.globalTransitions.Add(g);
            foreach (var s in states)
            {
                var cs = new FsmState(s.Name) { Fsm = copy };
                copy.states.Add(cs);
                foreach (var t in s.Transitions) cs.AddTransition(t.EventName, t.ToState);
                foreach (var a in s.ActionList)
                {
                    var ca = a.CloneAction();
                    ca.Finished = false;
                    ca.Active = false;
                    ForEachVariableField(ca, (f, value) =>
                    {
                        if (value is NamedVariable nv) f.SetValue(ca, nv.CloneVariable());
                        else if (value is FsmVar fv) f.SetValue(ca, fv.Clone());
                        else if (value is FsmOwnerDefault od) f.SetValue(ca, od.Clone());
                    });
                    cs.AddAction(ca);
                }
            }
            return copy;
        }
    }
}
