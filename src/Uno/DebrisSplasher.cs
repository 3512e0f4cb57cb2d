/*
 * Fires a one-time splash effect for a debris piece once it falls below a set height.
 * SetupForSplash arms it with an effect prefab, Update watches the y position, and after a short
 * delay the effect is requested through the "kPlayAnimatedEffect" signal.
 */
using UnityEngine;

namespace Uno
{
    public class DebrisSplasher : MonoBehaviour
    {
        [SerializeField] private float m_splashAtY;
        [SerializeField] private bool m_playSplashSound;
        [SerializeField] private float m_visualFxDelay = 0.25f;
        private GameObject m_splashBlueprint;
        private bool m_effectStarted;

        public void SetupForSplash(GameObject _blueprint)
        {
            m_splashBlueprint = _blueprint;
            m_effectStarted = false;
        }

        private void Update()
        {
            // Each SetupForSplash allows one scheduled effect; a piece that was never given a
            // blueprint never splashes.
            if(this.transform.position.y < m_splashAtY && !m_effectStarted && m_splashBlueprint != null)
            {
                this.Invoke("DoVisualEffect", m_visualFxDelay);
                m_effectStarted = true;
            }
        }

        private void DoVisualEffect()
        {
            // The position is read when the delayed call runs, so the effect appears where the
            // piece is after the delay.
            FishSignal.Instance.EmitSignal<GameObject, Vector3>("kPlayAnimatedEffect", m_splashBlueprint, this.transform.position);
        }
    }
}
