using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the TI state machines. A subclass fills m_States (indexed by its StateNames enumeration)
/// in InitStateMachine, which runs when its player is spawned (the spawn sends PostAwake once the
/// player controller is registered, so the states can fetch it); the current state is processed every
/// frame, and messages go to the handlers the current state registered.
/// </summary>
public abstract class TIFSM : MonoBehaviour
{
    protected Type m_StateEnumerationType;
    protected TIState[] m_States;
    private int m_CurrentState = -1;

    protected abstract void InitStateMachine();

    protected virtual void PostAwake()
    {
        InitStateMachine();
    }

    protected virtual void Update()
    {
        if (m_CurrentState >= 0)
        {
            m_States[m_CurrentState].Process();
        }
    }

    /// <summary>
    /// Leaves the current state and enters the given one.
    /// </summary>
    public void TransitionTo(int state)
    {
        if (m_CurrentState >= 0)
        {
            m_States[m_CurrentState].Exit();
        }
        m_CurrentState = state;
        m_States[m_CurrentState].Enter();
    }

    /// <summary>
    /// Passes a message to the current state; a state without a handler for it ignores it.
    /// </summary>
    public void ProcessMessage(string message)
    {
        if (m_CurrentState >= 0)
        {
            m_States[m_CurrentState].HandleMessage(message);
        }
    }
}

/// <summary>
/// One state of a TIFSM: Enter, Process and Exit do nothing unless overridden.
/// </summary>
[Serializable]
public class TIState
{
    protected TIFSM m_Owner;
    private readonly Dictionary<string, Action> m_Handlers = new Dictionary<string, Action>();

    public virtual void Init(TIFSM owner)
    {
        m_Owner = owner;
    }

    public virtual void Enter() { }

    public virtual void Process() { }

    public virtual void Exit() { }

    protected void RegisterMessageHandler(string message, Action handler)
    {
        m_Handlers[message] = handler;
    }

    protected void TransitionTo(int state)
    {
        m_Owner.TransitionTo(state);
    }

    internal void HandleMessage(string message)
    {
        Action handler;
        if (m_Handlers.TryGetValue(message, out handler))
        {
            handler();
        }
    }
}
