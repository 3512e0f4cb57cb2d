/*
 * Makes a target's child blocks hop in a ripple that spreads outward from the landing point.
 * OnLanding sorts the blocks by distance, then starts their tweens with growing delays.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace TheDrop
{
    public class TargetBounce : MonoBehaviour
    {
        [SerializeField] protected float m_Magnitude = 1f;
        protected float m_Timer;
        protected float m_Delay;
        private List<Transform> m_Blocks = new List<Transform>();

        void Start()
        {
            foreach (Transform child in transform)
            {
                // Particle children are left out so that only the solid blocks bounce.
                if (child.GetComponent<ParticleSystem>() == null)
                {
                    m_Blocks.Add(child);
                }
            }
        }

        public void OnLanding(Vector3 landingPos)
        {
            OrderList(landingPos);
            BounceList();
        }

        private void OrderList(Vector3 landingPos)
        {
            // Sorts by squared distance, which gives the same order as true distance without a
            // square root.
            m_Blocks.Sort((c1, c2) => (landingPos - c1.transform.position).sqrMagnitude.CompareTo((landingPos - c2.transform.position).sqrMagnitude));
        }

        private void BounceList()
        {
            m_Delay = 0f;
            float tempMag = m_Magnitude;
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                // Completing any running tween first returns the block to its rest height, so the
                // new hop does not start from the middle of an earlier one.
                m_Blocks[i].transform.DOKill(true);
                m_Blocks[i].transform.DOMoveY(m_Blocks[i].position.y + tempMag, 0.15f).SetDelay(m_Delay).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Flash);
                // Each block starts 1 to 4 ms after the one before it; with 10 blocks, the last
                // one starts no later than 36 ms.
                m_Delay += Random.Range(0.001f, 0.004f);
            }
        }
    }
}
