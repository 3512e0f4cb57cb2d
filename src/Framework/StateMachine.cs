using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    // TOwner is commonly a MonoBehaviour, but could be any class.
    public class StateMachine<TOwner, TID> where TID : IComparable
    {
        public enum eStage
        {
            ENTER,
            UPDATE,
            EXIT,
        }

        public eStage stage { get; set; }
        public TID stateID { get; set; }
        public TOwner owner { get; set; }

        private List<StateTransition<TOwner, TID>> m_transitions = new List<StateTransition<TOwner, TID>>();
        /// <summary>
        /// The transition that started the current action; Update reads its endID on completion.
        /// </summary>
        private StateTransition<TOwner, TID> m_transition;
        private StateAction<TOwner, TID> m_action;

        //------------------------------------
        public StateMachine(TOwner owner)
        {
            this.owner = owner;
            stage = eStage.ENTER;
        }

        //------------------------------------
        public void Update()
        {
            if (m_action != null)
            {
                // Stage reads UPDATE while the action's Update runs.
                stage = eStage.UPDATE;

                // Update and decide what to do next
                var result = m_action.Update();

                // Go to exit
                if (result == StateAction<TOwner, TID>.eResult.COMPLETE)
                {
                    stage = eStage.EXIT;
                    // Requires a prior HandleEvent, since m_transition is only set there.
                    stateID = m_transition.endID;

                    // Execute exit logic.
                    m_action.Exit();

                    // Exit logic could involve a transition, so make sure stage wasn't changed.
                    if (stage == eStage.EXIT)
                    {
                        // Cleared only if Exit did not start a new state through HandleEvent.
                        m_action = null;
                    }
                }
            }
        }

        //------------------------------------
        public void FixedUpdate()
        {
            if (m_action != null)
            {
                m_action.FixedUpdate();
            }
        }

        //------------------------------------
        public void AddTransition(TID startID, TID eventID, TID endID, StateAction<TOwner, TID> state)
        {
            m_transitions.Add(new StateTransition<TOwner, TID>(startID, eventID, endID, state));
        }

        //--------------------------------
        public void HandleEvent(TID eventID)
        {
            for (int i = 0; i < m_transitions.Count; ++i)
            {
                var transition = m_transitions[i];

                // First matching transition wins; order of AddTransition decides ties.
                if (stateID.CompareTo(transition.startID) == 0 && eventID.CompareTo(transition.eventID) == 0)
                {
                    // if an action already in play, shut it down.
                    if (m_action != null)
                    {
                        // If we're exiting, don't exit a second time.
                        if (stage != eStage.EXIT)
                        {
                            // Exit runs once: it is skipped when this is called from inside Exit.
                            m_action.Exit();
                        }
                        m_action = null;
                    }

                    // Transition to next state.
                    stage = eStage.ENTER;
                    stateID = transition.endID;
                    m_transition = transition;
                    // The same action object is reused each time its transition fires, so it must
                    // reset itself in Enter.
                    m_action = m_transition.action;

                    // Execute entry logic for next state.
                    m_action.Enter();

                    // Only one transition is taken per event.
                    return;
                }
            }
        }
    }
}
