/*
 * Forwards the "GameOver" and "ExitGame" signals as events to the PlayMakerFSM on the same
 * GameObject.
 */
using UnityEngine;

namespace Uno
{
    public class FSMGameEvents : MonoBehaviour
    {
        #region Member Variables

        private PlayMakerFSM m_fsm = null;

        #endregion
        private void Start()
        {
            // The FSM is looked up before subscribing, since both handlers use it.
            m_fsm = GetComponent<PlayMakerFSM>();
            SignalManager.Instance.SubscribeToSignal("GameOver", GameOverEvent);
            SignalManager.Instance.SubscribeToSignal("ExitGame", ExitGameEvent);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("GameOver", GameOverEvent);
            SignalManager.Instance.UnsubscribeToSignal("ExitGame", ExitGameEvent);
        }

        private void GameOverEvent()
        {
            m_fsm.SendEvent("GameOver");
        }

        private void ExitGameEvent()
        {
            // The FSM event name differs from the signal: "ExitGame" arrives as "GameExit".
            m_fsm.SendEvent("GameExit");
        }
    }
}
