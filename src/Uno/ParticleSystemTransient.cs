/*
 * Removes a one-shot effect object once its particles are done. Start can hide child mesh
 * renderers and stop every child particle system. It then either schedules destruction after the
 * longest main duration among those systems, or leaves Update to poll each frame and destroy the
 * object as soon as no system reports itself alive.
 */
using UnityEngine;

namespace Uno
{
    public class ParticleSystemTransient : MonoBehaviour
    {
        [SerializeField] bool m_disableMeshRenderer;
        [SerializeField] bool m_forceStop;

        [SerializeField] bool m_useDuration = false;

        private ParticleSystem[] m_particles;

        void Start()
        {
            if (m_disableMeshRenderer)
            {
                var meshRenderers = GetComponentsInChildren<MeshRenderer>();
                foreach (var renderer in meshRenderers)
                {
                    renderer.enabled = false;
                }
            }

            m_particles = GetComponentsInChildren<ParticleSystem>();

            if (m_forceStop)
            {
                for (int i = 0; i < m_particles.Length; i++)
                {
                    m_particles[i].Stop();
                }
            }

            if (m_useDuration)
            {
                float totalDuration = 0f;
                for (int i = 0; i < m_particles.Length; i++)
                {
                    // The longest emission duration sets the delay, e.g. durations 1.5 and 3 give
                    // 3 seconds; particles still alive at that point are destroyed with the
                    // object.
                    totalDuration = Mathf.Max(totalDuration, m_particles[i].main.duration);
                }
                Destroy(gameObject, totalDuration);
            }
        }

        void Update()
        {
            if (!m_useDuration)
            {
                // With no particle systems at all, anyAlive stays false and the object is
                // destroyed on its first Update.
                bool anyAlive = false;
                for (int i = 0; i < m_particles.Length; i++)
                {
                    if (m_particles[i].IsAlive())
                    {
                        anyAlive = true;
                        break;
                    }
                }

                if (!anyAlive)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
