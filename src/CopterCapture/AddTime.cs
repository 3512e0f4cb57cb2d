/*
 * Both methods end a time-bonus pickup in the same way: they fire the "VO_TimeBonus" event, spawn
 * a TimerUpText prefab at the pickup's position with m_Seconds as its TimerIncrease, and destroy
 * the pickup. Exploded also detaches and plays the explosion particles first. Bomb calls Exploded
 * from its laser sweep and from a regular bomb's blast.
 */
using UnityEngine;
using Uno;

namespace CopterCapture
{
    /// <summary>
    /// Captured addtimez 
    /// </summary>
    public class AddTime : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Handed unchanged to the spawned TimerUpText as TimerIncrease, so the default gives 15.
        /// </summary>
        [SerializeField]
        protected int m_Seconds = 15;
        [SerializeField]
        protected TimerUpText m_TimerUpPrefab;
        [SerializeField]
        protected ParticleSystem m_ExplosionParticles;


        #endregion //! Variables

        #region Public

        public void Exploded()
        {
            // Unparenting lets the particles outlive Destroy(this.gameObject) below; they are
            // removed on their own 3 seconds later.
            m_ExplosionParticles.transform.parent = null;
            TheDrop.StaticFunctions.EventCall("VO_TimeBonus", 1, 0);

            m_ExplosionParticles.Play();

            Destroy(m_ExplosionParticles.gameObject, 3);
            var obj = Instantiate(m_TimerUpPrefab, this.transform.position, Quaternion.Euler(0, 0, 0));
            obj.TimerIncrease = m_Seconds;
            Destroy(this.gameObject);
        }

        public void PickedUp()
        {
            TheDrop.StaticFunctions.EventCall("VO_TimeBonus", 1, 0);

            Destroy(m_ExplosionParticles.gameObject, 3);
            var obj = Instantiate(m_TimerUpPrefab, this.transform.position, Quaternion.Euler(0, 0, 0));
            obj.TimerIncrease = m_Seconds;
            Destroy(this.gameObject);
        }

        #endregion //! Public
    }

}
