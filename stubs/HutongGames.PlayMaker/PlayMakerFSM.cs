// Stand-in for PlayMakerFSM (PlayMaker's component that runs one state machine on a GameObject): holds an Fsm the host
// builds (see Fsm), starts it in Start, drives its actions from Update/FixedUpdate/LateUpdate, stops it when disabled
// and restarts it when enabled again, and delivers SendEvent/BroadcastEvent. A cloned component (Instantiate) gets its
// own copy of the graph.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    private static readonly List<PlayMakerFSM> live = new List<PlayMakerFSM>();

    [SerializeField] private Fsm fsm = new Fsm();
    [NonSerialized] private bool startedOnce;

    /// <summary>Every PlayMakerFSM that has woken and not been destroyed.</summary>
    public static List<PlayMakerFSM> FsmList { get { return new List<PlayMakerFSM>(live); } }

    public Fsm Fsm { get { return fsm; } }
    public string FsmName { get { return fsm.Name; } set { fsm.Name = value; } }
    public FsmVariables FsmVariables { get { return fsm.Variables; } }
    public FsmState[] FsmStates { get { return fsm.States; } }
    public string ActiveStateName { get { return fsm.ActiveStateName; } }

    private void Awake()
    {
        if (fsm == null) fsm = new Fsm();
        if (fsm.Owner != this) fsm = fsm.CloneFor(this);
        if (!live.Contains(this)) live.Add(this);
    }

    private void Start()
    {
        startedOnce = true;
        fsm.Start();
    }

    private void OnEnable()
    {
        if (startedOnce && !fsm.Started) fsm.Start();
    }

    private void OnDisable() { fsm.Stop(); }

    private void OnDestroy() { live.Remove(this); }

    private void Update() { fsm.UpdateActions(); }
    private void FixedUpdate() { fsm.FixedUpdateActions(); }
    private void LateUpdate() { fsm.LateUpdateActions(); }

    /// <summary>Sends the event to this FSM; its active state follows the matching transition, if any.</summary>
    public void SendEvent(string eventName) { fsm.Event(eventName); }

    public void SetState(string stateName) { fsm.SetState(stateName); }

    /// <summary>Sends the event to every active, enabled FSM.</summary>
    public static void BroadcastEvent(string eventName) { BroadcastEvent(FsmEvent.GetFsmEvent(eventName)); }

    public static void BroadcastEvent(FsmEvent fsmEvent)
    {
        if (fsmEvent == null) return;
        fsmEvent.IsGlobal = true;
        foreach (var f in live.ToArray())
            if (f != null && f.isActiveAndEnabled) f.fsm.Event(fsmEvent);
    }
}
