/*
 * Drives a particle effect from the global bomb count. Each frame it compares
 * BombExplosionTracker.s_Instance.NumberOfBombsExploded with a serialized window, and keeps this
 * object's ParticleSystem playing only while the count is inside that window.
 */
namespace CopterCapture
{
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class DestructionVFXController : MonoBehaviour
    {
        [SerializeField] protected int m_StartExplosionCount = 5;
        [SerializeField] protected int m_EndExplosionCount = 8;
        
        private void Start()
        {
            GetComponent<ParticleSystem>().Stop();
        }

        private void Update()
        {
            // The window is half-open: with the defaults 5 and 8, the effect runs at counts 5, 6
            // and 7 and stops from 8 on. Play is called only when the system is stopped, so it is
            // not restarted every frame.
            if (BombExplosionTracker.s_Instance.NumberOfBombsExploded >= m_StartExplosionCount && BombExplosionTracker.s_Instance.NumberOfBombsExploded < m_EndExplosionCount)
            {
                if (GetComponent<ParticleSystem>().isStopped)
                {
                    GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                GetComponent<ParticleSystem>().Stop();
            }
        }
    }
}
