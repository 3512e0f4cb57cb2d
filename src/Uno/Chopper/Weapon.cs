/*
 * Limits how often the weapon fires and cycles through its guns. Update counts fireTimer down to
 * zero, and the state is READY only at exactly zero. Fire shoots the current gun, restarts the
 * timer at m_fireRate and moves to the next gun. Aim turns each aim transform toward the target.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Weapon : MonoBehaviour
    {
        public enum eState { WAIT, READY }

        [SerializeField, Range(0.01f, 5f)]
        private float m_fireRate = 0.3f;
        [SerializeField]
        private string m_name;
        [SerializeField]
        private Gun[] m_guns;
        [SerializeField]
        private Transform[] m_aimTransform;
        [SerializeField]
        private bool m_aimConstrainYAxis;

        public eState state { get; set; }
        private float fireTimer { get; set; }
        private int gunIndex { get; set; }
        private Gun gun { get { return m_guns[gunIndex]; } }

        void Start()
        {
            state = eState.WAIT;
            fireTimer = 0f;
            gunIndex = 0;
        }

        void Update()
        {
            fireTimer -= Time.deltaTime;
            // Clamped at 0 so that the exact comparison below can succeed.
            fireTimer = Mathf.Max(0f, fireTimer);

            state = (fireTimer == 0f) ? eState.READY : eState.WAIT;
        }

        public void Aim(Vector3 target)
        {
            for (int i = 0; i < m_aimTransform.Length; ++i)
            {
                Vector3 position = m_aimTransform[i].position;
                Vector3 direction = target - position;
                Quaternion rotation = Quaternion.LookRotation(direction.normalized);

                m_aimTransform[i].rotation = rotation;
            }
        }

        public void Fire(Vector3 target)
        {
            gun.Fire(target);
            fireTimer = m_fireRate;

            // Round-robin order: with three guns, successive shots use 0, 1, 2, 0.
            ++gunIndex;
            if (gunIndex >= m_guns.Length)
            {
                gunIndex = 0;
            }
        }
    }
}
