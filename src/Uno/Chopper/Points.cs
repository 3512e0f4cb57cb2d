/*
 * Awards a score when its owner dies by spawning floating points text at the owner's position,
 * unless m_points is zero.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Points : Object
    {
        [SerializeField, Range(0.0f, 500.0f)] protected int m_points;

        public override void DeathEvent()
        {
            base.DeathEvent();

            if (m_points != 0)
            {
                PointsTextController.Instance.Create(m_points, transform.position);
            }
        }

        private void PointsEvent(float chance)
        {
            // The signal fires when the roll is at least chance, so a chance of 0.25 emits it
            // about 75% of the time.
            if (Random.Range(0f, 1f) >= chance)
            {
                SignalManager.Instance.EmitSignal("PointsGained");
            }
        }
    }
}
