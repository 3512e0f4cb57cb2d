// Stand-in for HutongGames.PlayMaker.ActionHelpers (PlayMaker's helpers for actions): finding an FSM on a GameObject.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public static class ActionHelpers
    {
        /// <summary>The PlayMakerFSM on the object named fsmName, or its first one when fsmName is empty; null if none.</summary>
        public static PlayMakerFSM GetGameObjectFsm(GameObject go, string fsmName)
        {
            if (go == null) return null;
            var fsms = go.GetComponents<PlayMakerFSM>();
            if (string.IsNullOrEmpty(fsmName)) return fsms.Length > 0 ? fsms[0] : null;
            foreach (var f in fsms) if (f.FsmName == fsmName) return f;
            return null;
        }
    }
}
