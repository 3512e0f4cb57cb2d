/*
 * Turns a gun's aim joint in LateUpdate, after animation has posed it, blending from last frame's
 * rotation by aimSpeed times the frame time. Aiming steers toward the target, Hold and Locked
 * freeze the joint, and Inactive eases it back to the animated pose. SetState shows the laser only
 * in Aiming and Locked, and sets animator layer 1 to zero weight only when Inactive. Damage at or
 * below a HP threshold drops the gun to Inactive. The AI tasks set target and aimSpeed before
 * putting a gun into Aiming.
 */
using System.Collections;
using UnityEngine;
using Uno;

namespace ActionShooter
{
    public class ShootingAI : MonoBehaviour
    {
        public enum eState {
            Inactive,
            Hold,
            Aiming,
            Locked
        };

        [Header("Properties")]
        [SerializeField] private Vector3 m_aimAxis = Vector3.forward;

        [Header("References")]
        [SerializeField] private Transform m_aimJoint;
        [SerializeField] private Uno.Weapon m_weapon;
        [SerializeField] private Laser m_laser;
        [SerializeField] private Health m_health;

        [SerializeField] private float m_aimSpeed;
        [SerializeField] private float m_maxDistance;
        [SerializeField] private LayerMask m_layerMask;
        [SerializeField] private int m_maxDamageReactHP;

        private bool m_aiming;
        private Animator m_animator;

        private Quaternion m_baseRotation;
        private Quaternion m_prevRotation;
        private Quaternion m_animRotation;
        private eState m_state;
        
        /// <summary>
        /// The lerp rate used in LateUpdate, set by the Aim task. Example: 10 at 60 fps gives t of
        /// about 0.17 per frame, and 0 leaves the joint where it is.
        /// </summary>
        public float aimSpeed { get; set; }
        public Transform target {  get; set; }

        public bool TargetInRange( float angle )
        {
            // First a cone test in degrees around the muzzle's forward, then a 0.35-radius
            // spherecast along it. Only a hit on a collider whose own transform is the target
            // counts as clear, so a collider on a child of the target counts as blocked. No hit
            // within max distance counts as in range.
            Vector3 targetDir = ( target.position - m_weapon.origin.position ).normalized;
            if( Vector3.Angle( m_weapon.origin.forward, targetDir ) < angle )
            {
                RaycastHit hit;
                if( Physics.SphereCast( new Ray( m_weapon.origin.position, m_weapon.origin.forward ), 0.35f, out hit, m_maxDistance, m_layerMask ) &&
                    hit.collider.gameObject.transform != target )
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public void Shoot()
        {
            m_weapon.TryFire();
            // After firing, the gun holds its current aim instead of tracking further.
            SetState( eState.Hold );
        }

        public void Lock()
        {
            StartCoroutine( cLock() );
        }

        public void Unlock()
        {
            if( m_laser )
                m_laser.SetReticleVisible( false );
        }

        private IEnumerator cLock()
        {
            SetState( eState.Locked );
            if( m_laser )
            {
                m_laser.SetReticleVisible( true );
                // The coroutine waits until the laser's flash coroutine finishes, with the reticle
                // shown and the state already Locked.
                yield return m_laser.cFlash( 6, 0.5f );
            }
        }

        public void SetState( eState newState )
        {
            if( m_laser ) 
                m_laser.gameObject.SetActive( newState == eState.Aiming || newState == eState.Locked );
            if(m_animator)
                m_animator.SetLayerWeight( 1, newState == eState.Inactive ? 0 : 1 );
            
            m_state = newState;
        }

        void Awake()
        {
            m_animator = GetComponent<Animator>();

            Vector3 baseDir = m_aimJoint.TransformDirection( m_aimAxis );
            // Taken once from the pose at Awake; LateUpdate composes this offset with the look
            // rotation toward the target.
            m_baseRotation = Quaternion.FromToRotation( transform.forward, baseDir );

            SetState( eState.Inactive );
        }

        void OnEnable()
        {
            if(m_health != null)
            {
                m_health.OnDamaged += DamageReact;
                m_health.OnDeath += DamageReact;
            }

            // Seeding from the current pose on enable keeps the first blend from starting at a
            // stale rotation.
            m_prevRotation = m_aimJoint.rotation;
        }
        
        void OnDisable()
        {
            if(m_health != null)
            {
                m_health.OnDamaged -= DamageReact;
                m_health.OnDeath -= DamageReact;
            }
        }

        private void DamageReact( GameObject sender )
        {
            // Example: with a threshold of 20, a hit that leaves 15 HP stops aiming, while 30 HP
            // keeps aiming.
            if( m_health.HP <= m_maxDamageReactHP )
                SetState( eState.Inactive );
        }

        void LateUpdate()
        {
            // Read before being overwritten, because the animator has posed the joint this frame
            // and the Inactive branch blends toward that pose.
            m_animRotation = m_aimJoint.rotation;
            if( m_state == eState.Aiming )
            {
                Vector3 targetDir = ( target.transform.position - m_weapon.origin.transform.position ).normalized;
                m_aimJoint.rotation = Quaternion.Lerp( m_prevRotation, Quaternion.LookRotation( targetDir ) * m_baseRotation, Time.deltaTime * aimSpeed );
            }
            else if( m_state == eState.Hold || m_state == eState.Locked )
                m_aimJoint.rotation = Quaternion.Lerp( m_prevRotation, m_prevRotation, Time.deltaTime * aimSpeed );
            else
                m_aimJoint.rotation = Quaternion.Lerp( m_prevRotation, m_animRotation, Time.deltaTime * aimSpeed );

            // Stored so that the next frame's blend starts from the rotation set here, not the
            // pose the animator writes.
            m_prevRotation = m_aimJoint.rotation;
        }
    }
}
