/*
 * Links the Manipulator to the game's signals. StartGame makes it ACTIVE; GameOver makes it
 * INACTIVE and, five seconds later, emits ExitGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace Uno.StackAttack
{
    public class StackAttack : MonoBehaviour
    {
        [SerializeField] private Manipulator m_manipulator;

        void Awake()
        {
            // Paired with the unsubscribes in OnDestroy.
            SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
        }

        void OnStartGame()
        {
            m_manipulator.state = Manipulator.eState.ACTIVE;    
        }

        void OnGameOver()
        {
            m_manipulator.state = Manipulator.eState.INACTIVE;    
            StartCoroutine(cGameOver());
        }

        IEnumerator cGameOver()
        {
            // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens
            // this delay.
            yield return new WaitForSeconds(5);
            
            SignalManager.Instance.EmitSignal("ExitGame");
        }
    }
}
