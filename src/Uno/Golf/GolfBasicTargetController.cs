/*
 * A scored target whose first child plays its appear and disappear scale animations. SetupTarget
 * gives the target a random yaw and grows the child in, DeflateTarget shrinks it away, and
 * IsThisChildInThisTarget tells whether a hit object belongs to this target's m_targets list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
    /// <summary>
    /// Basic stuff
    /// </summary>
    [System.Serializable]
    public class GolfBasicTargetController : GolfTargetBase
    {
        [SerializeField]
        float m_spinRange;

        [SerializeField]
        List<GameObject> m_targets = new List<GameObject>();

        Transform m_animChild;
        private void Awake()
        {
            m_animChild = transform.GetChild(0);
        }

        public override void SetupTarget(Vector3 _baseScale)
        {
            base.SetupTarget(_baseScale);
            // Reads the first child again at setup, so the target must have at least one child by
            // then.
            m_animChild = transform.GetChild(0);
            // Yaw is picked in ±m_spinRange degrees, e.g. a range of 30 gives an angle from −30 to
            // 30.
            transform.eulerAngles = new Vector3(0, Random.Range(-m_spinRange,m_spinRange), 0);
            m_animChild.localScale = Vector3.zero;
            // The child grows from zero to full size over 1 s; DeflateTarget shrinks it back over
            // 0.5 s.
            m_animChild.DOScale(Vector3.one, 1.0f);
        }

        public override void DeflateTarget()
        {
            base.DeflateTarget();
            m_animChild.DOScale(Vector3.zero, 0.5f);
           
        }

        /// <summary>
        /// Hit check
        /// </summary>
        public override bool IsThisChildInThisTarget(GameObject _child)
        {
            bool _isTTV = false;
            for (int i = 0; i < m_targets.Count; ++i)
            {
                // Compares object references, so only the exact listed GameObjects count as hits.
                if (_child == m_targets[i])
                {
                    _isTTV = true;
                    break;
                }
            }
            return _isTTV;
        }
    }
}
