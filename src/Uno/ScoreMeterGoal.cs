/*
 * One goal on the star meter. While active, it maps a 0-1 fill value to a texture offset and to
 * its ribbon. Reached switches the goal and its ribbon to the reached state and plays a sound and
 * particles.
 */
using UnityEngine;

namespace Uno
{
    public class ScoreMeterGoal : MonoBehaviour
    {
        [System.Serializable]
        public struct Data
        {
            public int score;
            public int reward;
        }

        public enum eState
        {
            IDLE,
            ACTIVE,
            REACHED
        }

        [SerializeField] ScoreMeterRibbon m_ribbon = null;
        [SerializeField] float meterMin;
        [SerializeField] float meterMax;

        Material m_material = null;
        ParticleSystem m_particleSystem = null;

        public Data data;

        public eState state { get; set; }
        public bool marked { get; private set; }

        void Awake()
        {
            state = eState.IDLE;
        }

        // Start is called before the first frame update
        void Start()
        {
            Renderer renderer = GetComponent<Renderer>();
            // Renderer.materials gives this renderer its own material instances, so offset changes
            // stay on this object.
            m_material = renderer.materials[0];
            m_particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public void UpdateMeter(float value)
        {
            if (state == eState.ACTIVE)
            {
                // A value of 0 maps to meterMin and 1 maps to meterMax; Mathf.Lerp clamps, so
                // fills past 1 stay at meterMax.
                float offset = Mathf.Lerp(meterMin, meterMax, value);
                Vector2 uvOffset = m_material.mainTextureOffset;
                uvOffset.y = -offset;
                m_material.mainTextureOffset = uvOffset;

                m_ribbon.meter = value;
            }
        }

        public void Reached()
        {
            state = eState.REACHED;
            m_ribbon.state = ScoreMeterRibbon.eState.REACHED;
            // The sound is skipped when no AudioManager exists.
            AudioManager.Instance?.PlaySoundOneShot("SFX_StarGoal");
            m_particleSystem.Play();
        }
    }
}
