/*
 * Self-expiring effect. On creation it plays its particle system and a 3D one-shot sound named by
 * m_sfx at its own transform. It then destroys itself after m_maxLifeTime seconds, whether or not
 * the particles have finished.
 */
using UnityEngine;

namespace Uno.Chopper
{

    public class Explosion: MonoBehaviour
    {
        [SerializeField] private ParticleSystem m_particleSystem;
        [SerializeField] private string m_sfx;

        [SerializeField, Range(0.0f, 20.0f)] private float m_maxLifeTime = 2.0f;

        private float m_timer;

        private void Awake()
        {
            // When no particle system is assigned, one is looked up on this object first and then
            // on its children.
            if (m_particleSystem == null)
            {
                m_particleSystem = GetComponent<ParticleSystem>();

                if (m_particleSystem == null)
                {
                    m_particleSystem = GetComponentInChildren<ParticleSystem>();
                }
            }

            m_timer = m_maxLifeTime;
        }

        private void Start()
        {
            m_particleSystem.Play();
            AudioManager.Instance.PlaySound3DOneShot(m_sfx, transform);
        }

        private void Update()
        {
            m_timer -= Time.deltaTime;

            if (m_timer <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

}
