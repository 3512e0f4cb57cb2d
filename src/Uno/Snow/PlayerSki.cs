/*
 * Component holding a ski state enum, starting at WAIT in Awake, plus serialized references to the
 * player and its snow effects; its Update does nothing.
 */
using UnityEngine;

namespace Uno.Snow
{
    public class PlayerSki : MonoBehaviour
    {
        public enum eState
        {
            WAIT,
            RESET,
            SKI,
            INAIR,
            TRICK
        }

        public PlayerSki.eState state { get; set; }

        [SerializeField] private PlayerController m_player;
        [SerializeField] private ParticleSystem m_snowHitFX;
        [SerializeField] private ParticleSystem m_snowTrailLeftFX;
        [SerializeField] private ParticleSystem m_snowTrailRightFX;
        [SerializeField] private TrailRenderer m_snowTrailLeft;
        [SerializeField] private TrailRenderer m_snowTrailRight;

        private void Awake()
        {
            state = PlayerSki.eState.WAIT;
        }

        private void Update()
        {
        }
    }
}
