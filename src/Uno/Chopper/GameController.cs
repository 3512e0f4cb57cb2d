/*
 * Connects game-wide signals to the chopper. On StartGame it moves the camera focus to the chopper
 * and starts the round timer. On GameOver it waits one second, runs the ladder's end sequence,
 * waits six more seconds, then emits ExitGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{

    public class GameController : MonoBehaviour
    {
        [SerializeField] private GameObject m_cameraFocus;
        [SerializeField] private GameObject m_chopper;
        private LadderController m_ladderController;

        private void Start()
        {
            // The LadderController must sit on the chopper or one of its children, because the
            // end-of-game coroutine calls it.
            m_ladderController = m_chopper.GetComponentInChildren<LadderController>();
            SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnEndGame);
        }

        /// <summary>
        /// Unsubscribing here stops the SignalManager from calling back into a controller that no
        /// longer exists.
        /// </summary>
        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnEndGame);
        }
        private void OnStartGame()
        {
            m_cameraFocus.transform.position = m_chopper.transform.position;
            // The round's timer runs from the start of play; its GameOver ends the game.
            SignalManager.Instance.EmitSignal("StartTimer");
        }

        private void OnEndGame()
        {
            StartCoroutine(cEndGame());
        }

        IEnumerator cEndGame()
        {
            yield return new WaitForSeconds(1);
            m_ladderController.EndGameEvent();
            yield return new WaitForSeconds(6);
            SignalManager.Instance.EmitSignal("ExitGame");
        }
    }
}
