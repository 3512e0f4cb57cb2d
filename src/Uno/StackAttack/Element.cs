/*
 * A stackable physics piece moves through states: spawned READY as a trigger, HELD while a
 * Manipulator carries it, RELEASED into physics, then ACTIVE until it is removed. Each frame,
 * Update first refreshes the status flags from the rigidbody's motion and from trigger contacts,
 * then acts on the state. An ACTIVE piece that has come to rest scores once, multiplied by the
 * bonus at its top edge, and moves the meter to that height. Hold and Release switch the rigidbody
 * and collider between carried and simulated modes, and Remove schedules the piece's destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensionMethods;
using System;


namespace Uno.StackAttack
{


    public class Element : MonoBehaviour
    {
        public enum eState
        {
            INACTIVE,
            READY,
            HIGHLIGHTED,
            HELD,
            RELEASED,
            ACTIVE,
            DESTROY,
        }

        /// <summary>
        /// Bit flags set with | and cleared with &amp;~, so a piece can be colliding, resting and
        /// scored at the same time.
        /// </summary>
        public enum eStatus
        {
            NONE    = 0,
            COLLIDE = 1 << 0,
            AT_REST = 1 << 1,
            SCORED  = 1 << 2,
        }

        public eState   state
        {
            get;
            set;
        }

        public eStatus status
        {
            get;
            set;
        }

        /// <summary>
        /// Overwritten from m_size in Awake and at the end of every Update, so a change from
        /// outside lasts at most until the next frame.
        /// </summary>
        public float size
        {
            get;
            set;
        }


        [SerializeField]
        [Range(0, 1000)]
        private int             m_points        = 100;

        [SerializeField]
        [Range(0, 40)]
        private float           m_size          = 5.0f;

        [SerializeField]
        [Range(0, 5)]
        private float           m_restVelocity;

        [SerializeField]
        [Range(0, 5)]
        private float           m_restAngularVelocity;

        /// <summary>
        /// Seconds the piece must stay under both rest thresholds before AT_REST is set.
        /// </summary>
        [SerializeField]
        [Range(0, 5)]
        private float           m_restTime;

        /// <summary>
        /// Tag of the object a released piece is parented to. An empty tag skips the lookup.
        /// </summary>
        [SerializeField]
        private string          m_parentTag     = "";

        [SerializeField]
        private string          m_hitSFX        = "";

        private Renderer        m_renderer      = null;
        private Collider        m_collider      = null;
        private Rigidbody       m_rigidbody     = null;
        private Manipulator     m_manipulator   = null;
        private GameObject      m_parent        = null;

        private float           m_restTimer     = 0;

        /// <summary>
        /// Colliders outside the Trigger layer that currently overlap this piece's trigger. Each
        /// collider appears once.
        /// </summary>
        private List<Collider>  m_colliders     = new List<Collider>();

        private Vector3         m_maxPosition   = Vector3.zero;
        private void Awake()
        {
            this.state = eState.READY;
            this.status = eStatus.NONE;
            this.size = m_size;
            m_restTimer = 0;
        }

        private void Start()
        {
            m_rigidbody     = GetComponent<Rigidbody>();
            m_collider      = GetComponent<Collider>();
            // Starts as a trigger so a spawned piece overlaps others without pushing them, until
            // Release makes it solid.
            m_collider.isTrigger = true;
            m_renderer      = GetComponent<Renderer>();
            if( m_parentTag != "" )
            {
                m_parent        = GameObject.FindGameObjectWithTag( m_parentTag );
            }
        }

        private void Update()
        {
            // Status is refreshed before the state switch so the rest check below sees this
            // frame's motion.
            UpdateStatus();
            switch( this.state )
            {
                case eState.HELD:
                {
                    this.transform.position = m_manipulator.transform.position;
                }
                break;
                case eState.RELEASED:
                {
                    // RELEASED lasts one frame. The rest timer restarts so stillness from before
                    // the release cannot count toward resting.
                    state = eState.ACTIVE;
                    m_restTimer = 0;
                }
                break;
                case eState.ACTIVE:
                {
                    // SCORED makes this run once per piece, even if the piece later moves and
                    // settles again.
                    if( status.Any( eStatus.AT_REST ) && ( !status.Any( eStatus.SCORED)  ) )
                    {
                        status |= eStatus.SCORED;
                        m_maxPosition = transform.position;
                        // Takes the higher of the renderer bounds' top and bottom as the height,
                        // so the bonus and the meter follow the piece's top edge.
                        m_maxPosition.y = m_renderer.bounds.max.y > m_renderer.bounds.min.y ? m_renderer.bounds.max.y : m_renderer.bounds.min.y;
                        int bonus = BonusMeter.instance.GetBonus( m_maxPosition );
                        // For example, 100 points on a marker with bonus 3 adds 300.
                        SignalManager.Instance.EmitSignal<int>( "AddToScore", m_points * bonus );
                        Meter.instance.SetMeter( m_maxPosition );
                    }
                }
                break;
                case eState.HIGHLIGHTED:
                {

                }
                break;
            }
            size = m_size;
        }

        private void UpdateStatus()
        {
            // The timer grows by the frame time while both speeds are at or under their
            // thresholds, or while the body sleeps, and resets to 0 on any faster frame. With
            // m_restTime 0.5 at 60 frames a second, about 31 still frames set AT_REST.
            m_restTimer = ( m_rigidbody.velocity.magnitude <= m_restVelocity && m_rigidbody.angularVelocity.magnitude <= m_restAngularVelocity ) || m_rigidbody.IsSleeping() ? m_restTimer + Time.deltaTime : 0;
            if( m_restTimer > m_restTime )
            {
                status |= eStatus.AT_REST;
            }
            else
            {
                status &= ~eStatus.AT_REST;
            }
            // COLLIDE mirrors whether any tracked collider still overlaps.
            if( m_colliders.Count == 0 )
            {
               status &=  ~eStatus.COLLIDE;
            }
            else
            {
                status |= eStatus.COLLIDE;
            }
        }

        /// <summary>
        /// Makes the piece kinematic and a trigger so Update can place it at the manipulator each
        /// frame. It also drops old contacts and its parent, so it moves in world space with an
        /// upright rotation.
        /// </summary>
        public void Hold( Manipulator manipulator )
        {
            m_manipulator = manipulator;
            state = eState.HELD;
            m_rigidbody.isKinematic = true;
            m_collider.isTrigger    = true;
            m_colliders.Clear();
            transform.parent        = null;
            transform.rotation      = Quaternion.identity;
        }

        /// <summary>
        /// Hands the piece back to physics with a solid collider. Contacts are cleared because they
        /// were gathered in trigger mode.
        /// </summary>
        public void Release()
        {
            state = Element.eState.RELEASED;
            m_rigidbody.isKinematic = false;
            m_collider.isTrigger    = false;
            m_colliders.Clear();
            // Needs a parent found from m_parentTag. An empty tag leaves m_parent null, and the
            // piece then stays at the scene root.
            transform.parent        = m_parent != null ? m_parent.transform : null;
        }

        public void Remove()
        {
            state = eState.DESTROY;
            // Destroyed after one second. Meanwhile the DESTROY state keeps it from being scored
            // or counted again.
            Destroy(gameObject, 1);
        }

        public void Rotate( Quaternion rotate )
        {
            transform.rotation = transform.rotation * rotate;
        }


        private void OnCollisionEnter( Collision collision )
        {

            if( state == eState.ACTIVE )
            {
                // Hit volume scales with speed: 1 unit per second gives 0.5, and 2 or more gives
                // full volume.
                float intensity = Mathf.Clamp01( m_rigidbody.velocity.magnitude / 2.0f );
                AudioManager.Instance.PlaySound( m_hitSFX, intensity );
            }
        }


        private void OnTriggerEnter( Collider collider )
        {
            // Colliders on the Trigger layer are ignored and never count as contacts.
            if( !( (LayerMask)( 1 << LayerMask.NameToLayer( "Trigger" ) ) ).IsInLayerMask( collider.gameObject ) )
            {
                if( !m_colliders.Contains( collider ) )
                {
                    m_colliders.Add( collider );
                }
            }
        }


        private void OnTriggerExit( Collider collider )
        {
            if( !( (LayerMask)( 1 << LayerMask.NameToLayer( "Trigger" ) ) ).IsInLayerMask( collider.gameObject ) )
            {
                if( m_colliders.Contains( collider ) )
                {
                    m_colliders.Remove( collider );
                }
            }
        }
    }
}
