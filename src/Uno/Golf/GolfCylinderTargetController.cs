/*
 * A target made of rings that grow up from flat and shrink away. GolfCylinderTargetController sets
 * the target to a random yaw and inflates every CylinderTargetRing in SetupTarget, deflates them
 * when the target is deflated or destroyed, and checks whether a hit object is the top or sides of
 * any ring.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
    [System.Serializable]
    public class CylinderTargetRing
    {
        [SerializeField]
        Transform Top;
        [SerializeField]
        Transform Sides;
        [SerializeField]
        float InflateTime;
        [SerializeField]
        float DeflateTime;

        public void Inflate(float _height)
        {
            // Both pieces start at full width and zero height, then grow to the given height over
            // InflateTime.
            Vector3 scalar = new Vector3(1.0f, 0.0f, 1.0f);
            Top.localScale = scalar;
            Sides.localScale = scalar;
            scalar.y = _height;
            Top.DOScale(scalar, InflateTime).SetEase(Ease.InOutSine);
            Sides.DOScale(scalar, InflateTime).SetEase(Ease.InOutSine);
        }

        public void Deflate()
        {
            // Shrinks the pieces on every axis, not just height, over DeflateTime.
            Top.DOScale(Vector3.zero, DeflateTime).SetEase(Ease.InOutSine);
            Sides.DOScale(Vector3.zero, DeflateTime).SetEase(Ease.InOutSine);
        }

        public bool IsThisChildInThisPiece(GameObject _child)
        {
            if (Top.gameObject == _child || Sides.gameObject == _child)
            {
                return true;
            }
            return false;
        }
    }
    public class GolfCylinderTargetController : GolfTargetBase
    {
        float m_height;
        [SerializeField]
        List<CylinderTargetRing> m_rings = new List<CylinderTargetRing>();





        public override void SetupTarget(Vector3 _baseScale)
        {
            // Always 1, so every ring grows to its full designed height.
            m_height = 1.0f;
            base.SetupTarget(_baseScale);
            Vector3 rot = new Vector3(0.0f, Random.Range(-180f, 180f), 0.0f);
            // Turns to a random yaw within ±180° over 0.25 to 0.75 s, with a bounce at the end.
            transform.DORotate(rot, Random.Range(0.25f, 0.75f), RotateMode.Fast).SetEase(Ease.OutBounce);
            for (int i = 0; i < m_rings.Count; ++i)
            {
                m_rings[i].Inflate(m_height);
            }
        }



        public override void DeflateTarget()
        {
            base.DeflateTarget();
            for (int i = 0; i < m_rings.Count; ++i)
            {
                m_rings[i].Deflate();
            }
        }

        public override bool IsThisChildInThisTarget(GameObject _child)
        {
            bool _isTTV = false;
            for (int i = 0; i < m_rings.Count; ++i)
            {
                // The child counts as part of the target if it is the top or sides of any ring.
                if (m_rings[i].IsThisChildInThisPiece(_child))
                {
                    _isTTV = true;
                    break;
                }
            }
            return _isTTV;
        }

        public override void DestroyTarget()
        {
            DeflateTarget();
            // The object is removed 1 s after deflating starts, so any ring DeflateTime longer
            // than that is cut short.
            Destroy(this.gameObject, 1.0f);
        }
    }
}
