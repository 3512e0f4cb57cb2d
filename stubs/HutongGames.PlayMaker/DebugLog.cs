// Stand-in for PlayMaker's own DebugLog action (HutongGames.PlayMaker.Actions, shipped with PlayMaker) that a host-built
// graph uses: logs its text (a literal or a bound FSM variable) when the state is entered, then finishes.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Debug)]
    public class DebugLog : FsmStateAction
    {
        public FsmString text;

        public override void OnEnter()
        {
            Debug.Log((Fsm != null ? Fsm.Name + ": " : "") + (text != null ? text.Value : ""));
            Finish();
        }
    }
}
