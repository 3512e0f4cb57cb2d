/*
 * Drives the bonus-round animations and the end of the game. Golf signals (start of the bonus run,
 * next hole, volcano rumble, bonus sign) each fire an Animator trigger, and RequestBonusFlag asks
 * for a scored flag on one of the configured final holes. A GameOver signal, whether it comes from
 * elsewhere or from ForceGameOver, leads to ExitGame 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
    /// <summary>
    /// Keeps track of bonus holes/targets
    /// </summary>
    public class BonusHoleManager: MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the most recent instance and read through the static instance property.
        /// </summary>
        private static BonusHoleManager s_instance;
        public static BonusHoleManager instance
        {
            get
            {
                return s_instance;
            }
        }

        Animator m_animator;
        int BonusFlagLevel;
        [SerializeField]
        Transform[] m_finalHoles;

        private void Awake()
        {
            s_instance = this;
            m_animator = GetComponent<Animator>();
            GolfSignal.Instance.SubscribeToSignal("kStartBonusRun", OnStartBonusRun);
            GolfSignal.Instance.SubscribeToSignal("kNextBonusHole", OnNextBonusHole);
            GolfSignal.Instance.SubscribeToSignal("kRumbleVolcano", Rumble);
            GolfSignal.Instance.SubscribeToSignal("kShowBonusRoundSign", OnShowBonusSign);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
        }

        private void OnDestroy()
        {
            GolfSignal.Instance.UnsubscribeToSignal("kStartBonusRun", OnStartBonusRun);
            GolfSignal.Instance.UnsubscribeToSignal("kNextBonusHole", OnNextBonusHole);
            GolfSignal.Instance.UnsubscribeToSignal("kRumbleVolcano", Rumble);
            GolfSignal.Instance.UnsubscribeToSignal("kShowBonusRoundSign", OnShowBonusSign);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
        }

        /// <summary>
        /// Turns Animator layer 1 fully on before firing "rumble"; RumbleOff sets that layer's
        /// weight back to zero.
        /// </summary>
        public void Rumble()
        {
            m_animator.SetLayerWeight(1, 1.0f);
            m_animator.SetTrigger("rumble");
        }

        public void RumbleOff()
        {
            m_animator.SetLayerWeight(1, 0.0f);
        }

        void OnStartBonusRun()
        {
            m_animator.SetTrigger("StartBonus");
        }

        void OnNextBonusHole()
        {
            m_animator.SetTrigger("nexthole");
           
        }

        void OnShowBonusSign()
        {
            m_animator.SetTrigger("ShowBonusSign");
        }

        /// <summary>
        /// Make the final hole of the bonus round
        /// </summary>
        public void RequestBonusFlag(int _targetIndex)
        {
            print("Make target flag; " + _targetIndex);
            GolfFlagController.eFlagScore fScore;
            // Indices 0, 1 and 2 map to k100, k200 and k300, and any other index gets k500, e.g. 3
            // gives k500.
            switch (_targetIndex)
            {
                case 0:
                    fScore = GolfFlagController.eFlagScore.k100;
                    break;
                case 1:
                    fScore = GolfFlagController.eFlagScore.k200;
                    break;
                case 2:
                    fScore = GolfFlagController.eFlagScore.k300;
                    break;
                default:
                    fScore = GolfFlagController.eFlagScore.k500;
                    break;
            }
            // The same index also picks the hole from m_finalHoles, so it must be a valid position
            // in that array.
            GolfSignal.Instance.EmitSignal<Transform, GolfFlagController.eFlagScore>("kRequestBonusFlag", m_finalHoles[_targetIndex], fScore);
        }
        public void ForceGameOver()
        {
            // This object is also subscribed to GameOver, so the call reaches OnGameOver here as
            // well as any other listeners.
            SignalManager.Instance.EmitSignal("GameOver");
        }

        
        void OnGameOver()
        {
            StartCoroutine(OnExitGame());
        }

        /// <summary>
        /// exit
        /// </summary>
        IEnumerator OnExitGame()
        {
            // Waits 2 s after GameOver before asking to exit; if this object is destroyed during
            // the wait, the coroutine stops and no exit is sent.
            yield return new WaitForSeconds(2.0f);
            SignalManager.Instance.EmitSignal("ExitGame");
        }
    }
}
