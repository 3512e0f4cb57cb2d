/*
 * Animates a results treasure chest and counts coins into it. Open and Close run coroutines that
 * advance the state by watching the chest animator. Update moves the displayed coin count toward
 * targetCoins during COINS, and from IDLE it restarts counting whenever the target changes. The
 * coin pile's fill layer tracks economy plus counted coins against a fixed capacity.
 */
using UnityEngine;
using System.Collections;

namespace Uno {
    public class ResultsChest : MonoBehaviour {

        public enum eState {
            INACTIVE,
            ENTER,
            OPEN,
            COINS,
            CLOSE,
            IDLE
        }

        [SerializeField]
        Animator m_animator;
        [SerializeField]
        Animator m_coinsAnimator;

        [SerializeField]
        ParticleSystem m_chestCoinsFX;
        [SerializeField]
        ParticleSystem m_coinsFX;

        [SerializeField]
        float m_coinsRate = 500.0f;
        [SerializeField]
        float m_coinsCapacity = 1000.0f;

        public eState state { get; set; }
        public int economy { get; set; }
        public int coins { get; set; }
        public float fcoins { get; set; }
        public int targetCoins { get; set; }

        void Awake() {
            state = eState.INACTIVE;
            economy = 0;
            coins = 0;
            fcoins = 0.0f;
            targetCoins = 0;
        }
        
        void Update() {
            switch(state) {
            case eState.COINS:
                // fcoins builds up in fractions, is rounded up, then capped at the target. At 500
                // per second and 0.016-second frames, it gains 8 coins a frame until it reaches
                // targetCoins and stops.
                fcoins += m_coinsRate * Time.deltaTime;
                coins = Mathf.CeilToInt(fcoins);
                coins = Mathf.Min(coins, targetCoins);
                if(coins == targetCoins) {
                    StopCoins();
                }
                break;
            case eState.IDLE:
                if(coins != targetCoins) {
                    // Sets the rate to the remaining difference, so counting takes about one
                    // second: 300 missing coins gives a rate of 300 per second. This overwrites
                    // the serialized rate.
                    m_coinsRate = targetCoins - coins;
                    StartCoins();
                }
                break;
            default:
                break;
            }

            // Layer 1's weight is the fill fraction: economy 200 plus 300 coins over a capacity of
            // 1000 gives 0.5.
            m_coinsAnimator.SetLayerWeight(1, (economy + coins) / m_coinsCapacity);
        }

        public void Open() {
            StartCoroutine("OpenSequence");
        }

        /// <summary>
        /// ENTER until the opening animation starts, OPEN while it plays, then IDLE.
        /// </summary>
        IEnumerator OpenSequence() {
            state = eState.ENTER;
            m_animator.SetTrigger("open");
            int opening = Animator.StringToHash("treasure chest open");
            while(m_animator.GetCurrentAnimatorStateInfo(0).shortNameHash != opening) yield return null;
            state = eState.OPEN;
            while(m_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == opening) yield return null;
            state = eState.IDLE;
        }

        public void Close() {
            StartCoroutine("CloseSequence");
        }

        IEnumerator CloseSequence() {
            m_animator.SetTrigger("shut");
            // The loop below waits only while the animator is still in the closed state. From any
            // other state, it marks CLOSE at once.
            int closed = Animator.StringToHash("treasure chest closed");
            while(m_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == closed) yield return null;
            state = eState.CLOSE;
        }

        public void StartCoins() {
            AudioManager.Instance.PlaySound("SFX_Coins");
            m_animator.SetBool("shaking", true);
            m_coinsAnimator.SetBool("shaking", true);
            m_coinsFX.Play();
            m_chestCoinsFX.Play();
            state = eState.COINS;
        }

        public void StopCoins() {
            AudioManager.Instance.StopSound("SFX_Coins");
            m_animator.SetBool("shaking", false);
            m_coinsAnimator.SetBool("shaking", false);
            m_coinsFX.Stop();
            m_chestCoinsFX.Stop();
            state = eState.IDLE;
        }
    }
}
