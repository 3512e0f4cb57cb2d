/*
 * When a Bomb enters the trigger, this schedules the bomb's destruction after 0.25 seconds and
 * plays the cached particles. It then closes the doors on the GameControllerVariantA found in
 * Start, plays the disposal sound and spawns a PointsText showing 500. The bomb's state is not
 * checked.
 */
using UnityEngine;
using Uno;

namespace CopterCapture
{
    /// <summary>
    /// Handles the disposal trigger on the central machine.
    /// </summary>
    public class BombDisposalTrig : MonoBehaviour
    {
        [SerializeField]
        protected PointsText m_PointsTextPrefab;

        [SerializeField]
        protected AudioClip m_DisposalSound;
        protected ParticleSystem m_Particles;
        protected AudioSource m_Audio;
        protected GameControllerVariantA m_Controller;

        void Start()
        {
            // The particles are optional; without a child ParticleSystem the trigger simply skips
            // them.
            if (GetComponentInChildren<ParticleSystem>() != null)
            {
                m_Particles = GetComponentInChildren<ParticleSystem>();
            }
            m_Audio = GetComponent<AudioSource>();

            m_Controller = FindObjectOfType<GameControllerVariantA>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.GetComponent<Bomb>() != null)
            {
                Destroy(col.gameObject, 0.25f);

                if (m_Particles != null)
                {
                    m_Particles.Play();
                }

                // Needs a GameControllerVariantA to exist in the scene when Start runs.
                m_Controller.CloseDoors();

                if (m_Audio != null)
                {

                    // The shared AudioSource's clip is replaced by m_DisposalSound before each
                    // play.
                    m_Audio.clip = m_DisposalSound;
                    m_Audio.Play();
                }

                PointsText(500);
            }
        }

        void PointsText(int points)
        {
            var obj = Instantiate(m_PointsTextPrefab, this.transform.position, Quaternion.Euler(0, 0, 0));
            obj.Points = points;
        }
    } //! Class
} //! Namespace
