/*
 * Bonus pickup destroyed by a nozzle blast. Exploded plays its particles, spawns a PointsText
 * carrying m_PointValue and the firing player, and then removes the pickup.
 */
using Uno;
using UnityEngine;
using TheDrop;
using Utilities;

namespace CopterCapture
{
    public class BonusPoints : MonoBehaviour {

        [SerializeField]
        protected int m_PointValue = 1000;

        [SerializeField]
        protected PointsText m_PointsTextPrefab;
        [SerializeField]
        protected ParticleSystem m_ExplosionParticles;

        public void Exploded(TiltFive.PlayerIndex i_Player)
        {
            StaticFunctions.EventCall("VO_NiceBonus", 1);

            // The particles are detached so that destroying this object does not take them with
            // it; they are removed 3 s later on their own.
            m_ExplosionParticles.transform.parent = null;
            m_ExplosionParticles.Play();
            Destroy(m_ExplosionParticles.gameObject, 3.0f);

            //show points
            PointsText(m_PointValue, i_Player);
            Destroy(this.gameObject);
        }

        void PointsText(int points, TiltFive.PlayerIndex i_Player)
        {
            // instantiate the points text
            PointsText pointsText = Instantiate(m_PointsTextPrefab, transform.position, Quaternion.Euler(0, 0, 0));
            pointsText.Points = points;
            pointsText.playerIndex = i_Player;
        }
    }
}
