/*
 * Knocks an enemy down with physics when its Health reports damage or death. Reacting makes the
 * rigidbody non-kinematic. Once grounded, or if it flies, and after the minimum react time, it
 * either gets up and becomes Active again or turns Dead. While Active, ground state and the
 * behavior tree's "Moving" variable choose between the move, idle and fall animations. SetState
 * keeps the tree on only in Active.
 */
using System.Collections;
using UnityEngine;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using Uno;

namespace ActionShooter
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(Health))]
    public class PushPopController : MonoBehaviour
    {
        public enum eState
        {
            Active,
            Reacting,
            GettingUp,
            Dead
        }

        [SerializeField] private string m_idleAnimation;
        [SerializeField] private string m_moveAnimation;
        [SerializeField] private string m_fallAnimation;
        [SerializeField] private string m_layAnimation;
        [SerializeField] private string m_reactAnimation;
        [SerializeField] private float m_minReactTime;
        [SerializeField] private bool m_flying;

        private eState m_state;
        private GroundDetector m_groundDetector;
        private AnimationController m_animController;
        private BehaviorTree m_behaviorTree;
        private Rigidbody m_rigidbody;
        private Health m_health;
        /// <summary>
        /// Read from the tree, so the tree's own tasks decide whether the move animation plays;
        /// Update checks it for null before reading it.
        /// </summary>
        private SharedBool m_moving;
        private float m_timeInState;


        private void Awake()
        {
            m_animController = GetComponentInChildren<AnimationController>();
            m_behaviorTree = GetComponent<BehaviorTree>();
            m_groundDetector = GetComponent<GroundDetector>();
            m_rigidbody = GetComponent<Rigidbody>();
            m_health = GetComponent<Health>();
        }

        private void Start()
        {
            m_moving = (SharedBool) m_behaviorTree.GetVariable( "Moving" );
        }

        private void OnEnable()
        {
            m_health.OnDamaged += OnDamaged;
            m_health.OnDeath += OnDeath;
        }

        private void OnDisable()
        {
            m_health.OnDamaged -= OnDamaged;
            m_health.OnDeath -= OnDeath;
        }

        private void OnDamaged( GameObject caller )
        {
            // With a minimum react time of zero, damage short of death does not interrupt; death
            // switches to Reacting in either case.
            if( m_minReactTime > 0 )
                SetState( eState.Reacting );
        }

        private void OnDeath( GameObject caller )
        {
            SetState( eState.Reacting );
        }

        void Update()
        {
            // Nothing runs, and time in state does not grow, until the animation controller is
            // initialized.
            if( !m_animController || !m_animController.isInitialized )
                return;
            m_timeInState += Time.deltaTime;
            switch( m_state )
            {
            case eState.Active:
                if(m_groundDetector.onGround || m_flying){
                    if( m_moving != null && m_moving.Value )
                        m_animController.PlayAnimation( m_moveAnimation );
                    else
                        m_animController.PlayAnimation( m_idleAnimation );
                }else
                    m_animController.PlayAnimation( m_fallAnimation );
                break;
            case eState.Reacting:
                m_animController.PlayAnimation( m_fallAnimation );
                if(m_groundDetector.onGround || m_flying)
                {
                    // Example: with a minimum of 1.5 s and a landing after 0.4 s, it waits until
                    // 1.5 s in Reacting, then gets up if HP is not zero, otherwise goes Dead.
                    // GettingUp and Dead have no case in this switch.
                    if( m_timeInState > m_minReactTime )
                    {
                        if( m_health.HP != 0 )
                            StartCoroutine( cGetUp() );
                        else
                            SetState( eState.Dead );
                    }
                }
                break;
            }
        }

        IEnumerator cGetUp()
        {
            SetState( eState.GettingUp );

            var uprightAngles = Vector3.zero;
            // Speed-based at 180 degrees per second toward zero Euler angles, so yaw is reset too;
            // a 90 degree tip takes about half a second.
            yield return transform.DORotate( uprightAngles, 180.0f ).SetSpeedBased().WaitForCompletion();
            SetState( eState.Active );
            // The behavior is switched off and on after standing up, so the tree starts again
            // instead of carrying on with the task it had when knocked down.
            m_behaviorTree.DisableBehavior();
            m_behaviorTree.EnableBehavior();
        }

        public void SetState( eState newState )
        {
            // Leaving Active turns the tree off, even on Active to Active, and entering Active
            // turns it back on. Dead changes no rigidbody setting, so it keeps the non-kinematic
            // body from Reacting.
            switch( m_state )
            {
            case eState.Active:
                m_behaviorTree.enabled = false;
                break;
            }
            switch( newState )
            {
            case eState.Active:
                m_behaviorTree.enabled = true;
                m_rigidbody.isKinematic = true;
                break;
            case eState.Reacting:
                m_rigidbody.isKinematic = false;
                break;
            case eState.GettingUp:
                m_rigidbody.isKinematic = true;
                break;
            }
            m_state = newState;
            // The timer is reset on every change, which Reacting's minimum time relies on.
            m_timeInState = 0.0f;
        }
    }
}
