/*
 * Base for one state's behavior in StateMachine: Enter runs on entry, Update runs each frame and
 * returns CONTINUE or COMPLETE to request exit, FixedUpdate runs on physics steps and Exit runs on
 * leaving, all with access to the owner.
 */
using UnityEngine;

namespace Framework
{
    public abstract class StateAction<TOwner, TID>
    {
        public enum eResult
        {
            CONTINUE,
            COMPLETE,
        }

        public TOwner owner { get; set; }

        //--------------------------------
        public StateAction(TOwner owner)
        {
            this.owner = owner;
        }

        //--------------------------------
        public abstract void Enter();
        public abstract eResult Update();
        public abstract void FixedUpdate();
        public abstract void Exit();
    }
}
