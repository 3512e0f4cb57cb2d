using UnityEngine;

namespace Framework
{
    // A transition from a start state -> end state by an event
    public class StateTransition<TOwner, TID>
    {
        /// <summary>
        /// Start, event and end share TID, so they are compared with CompareTo by the machine.
        /// </summary>
        public TID startID;
        public TID eventID;
        public TID endID;
        public StateAction<TOwner, TID> action;

        //-------------------------------------
        public StateTransition(TID startID, TID eventID, TID endID, StateAction<TOwner, TID> action)
        {
            this.startID = startID;
            this.eventID = eventID;
            this.endID = endID;
            this.action = action;
        }
    }
}
