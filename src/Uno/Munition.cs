/*
 * Projectile or hit volume that damages the Health it touches. On a trigger or collision it can
 * freeze time once for a hit-stop, then calls Damage with its damage value and itself as the
 * source. Player munitions ignore other player munitions and the player. Pause signals put its
 * Rigidbody to sleep, and on resume the velocities saved at pause are restored. ReactProperties
 * holds force settings for each reaction, read by index through GetReaction.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;

namespace Uno {

    [System.Serializable]
    public class ReactProperties {
        public enum AlignmentType {
            NoAlignment,
            AlignWithMunition,
            FaceMunition,
            FaceAttacker
        }

        public string label;

        public Vector3 force;
        public Vector3 torque;

        public AlignmentType rotationAlignment;
        public AlignmentType velocityAlignment;
        public ForceMode mode = ForceMode.VelocityChange;
        public bool followPitch;
        public bool reverse;
        public bool overrideVelocity;
    }

    public class Munition : MonoBehaviour {

        [SerializeField] float m_hitStop;
        [SerializeField] int m_damage;
        [SerializeField] ReactProperties[] m_reactions;

        Collider m_collider;
        bool m_hit;
        bool paused;

        [field: SerializeField] public GameObject attacker { get; set; }

        /// <summary>
        /// An index at or past the array length returns null instead of throwing.
        /// </summary>
        public ReactProperties GetReaction(int index) {
            if (index < m_reactions.Length) {
                return m_reactions[index];
            }

            return null;
        }

        void Awake() {
            m_collider = GetComponent<Collider>();
            // Defaults the attacker to the munition itself; launchers overwrite it after spawning.
            attacker = gameObject;

            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnPause() {
            paused = true;
            StartCoroutine(Freeze());
        }

        void OnResume() {
            paused = false;
        }

        IEnumerator Freeze() {
            if (TryGetComponent<Rigidbody>(out Rigidbody munitionRigidbody)) {
                // Both velocities are captured at pause time, because sleeping clears the body's
                // motion.
                Vector3 velocity = munitionRigidbody.velocity;
                Vector3 angularVelocity = munitionRigidbody.angularVelocity;

                // WaitWhile checks this every frame, so Sleep is repeated until paused clears.
                yield return new WaitWhile(() => {
                    if (paused) {
                        munitionRigidbody.Sleep();
                    }
                    return paused;
                });

                munitionRigidbody.WakeUp();
                munitionRigidbody.velocity = velocity;
                munitionRigidbody.angularVelocity = angularVelocity;
            }
        }

        void OnTriggerEnter(Collider col) {
            // A PlayerMunition touching another PlayerMunition or the Player does nothing.
            if (col.gameObject.CompareTag("PlayerMunition") && CompareTag("PlayerMunition")) {
                return;
            }
            else if (col.gameObject.CompareTag("Player") && CompareTag("PlayerMunition"))
            {
                return;
            }
            else
            {
                StartCoroutine(cPlayReaction(col));
            }
        }

        void OnCollisionEnter(Collision col) {
            // Same filter as the trigger path, applied to the other collider of the collision.
            if (col.gameObject.CompareTag("PlayerMunition") && CompareTag("PlayerMunition")) {
                return;
            }
            else if (col.gameObject.CompareTag("Player") && CompareTag("PlayerMunition"))
            {
                return;
            }
            else
            {
                StartCoroutine(cPlayReaction(col.collider));
            }

        }

        void OnDisable() {
            // Safety catch to ensure we always get back to normal time
            Time.timeScale = 1;
        }

        IEnumerator cPlayReaction(Collider target) {
            // The hit-stop happens only on this munition's first hit; later hits deal damage
            // without pausing.
            if (!m_hit && m_hitStop > 0) {
                m_hit = true;
                Time.timeScale = 0;

                // A realtime wait is needed because scaled waits never end at timeScale 0; e.g. a
                // hit-stop of 0.05 freezes the game for 50 ms of real time.
                yield return new WaitForSecondsRealtime(m_hitStop);
                Time.timeScale = 1;
            }

            // The target may have been destroyed during the hit-stop, so it is checked before use.
            if (target) {
                Health targetHealth = target.GetComponent<Health>();
                if (targetHealth) {
                    targetHealth.Damage(m_damage, gameObject);
                }
            }
        }
    }
}
