/*
 * Subscribes an empty handler to "StartGame" on Awake and removes it on OnDestroy; the handler
 * itself does nothing.
 */
using UnityEngine;

namespace Uno
{
    public class ScoreboardSetup : MonoBehaviour
    {
        private void Awake()
        {
            SignalManager.Instance.SubscribeToSignal("StartGame", OnEnter);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnEnter);
        }

        private void OnEnter() { }
    }
}
