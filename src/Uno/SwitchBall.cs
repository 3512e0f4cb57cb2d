/*
 * Ball with two stages. Its first collision with a ScoreTarget worth positive points swaps its
 * material and trail gradient and arms it. From then on, each collision with a negative-points
 * target flips the points to positive and recolours that target's particles.
 */
using UnityEngine;

namespace Uno
{
    public class SwitchBall : MonoBehaviour
    {
        [SerializeField] private Material m_ballMaterial;
        [SerializeField] private Gradient m_trailGradient;
        [SerializeField] private Color m_particleColor;
        private bool m_doSwitch;
        private MeshRenderer m_mesh;
        private TrailRenderer m_trail;

        private void Awake()
        {
            m_mesh = GetComponent<MeshRenderer>();
            m_trail = GetComponent<TrailRenderer>();
        }

        private void OnCollisionEnter(Collision col)
        {
            var target = col.gameObject.GetComponent<ScoreTarget>();
            if (target != null)
            {
                if (m_doSwitch)
                {
                    // Requires a ParticleSpawnModifier on negative targets; a target worth -50
                    // becomes worth 50, and later particles use m_particleColor.
                    if (target.Points < 0)
                    {
                        target.GetComponent<ParticleSpawnModifier>().ParticleColor = m_particleColor;
                        target.Points *= -1;
                    }
                }
                else
                {
                    // The arming hit itself changes no target, and hits on zero or negative
                    // targets before arming are ignored.
                    if (target.Points > 0)
                    {
                        m_mesh.material = m_ballMaterial;
                        m_trail.colorGradient = m_trailGradient;
                        m_doSwitch = true;
                    }
                }
            }
        }
    }
}
