/*
 * Behavior-tree action tasks for enemy AI. MoveTo sends the owner to a target's position plus an
 * offset, stopping short by an arrival distance. It moves with the NavMeshAgent when one exists
 * and with speed-based DOTween tweens otherwise. Aim, Lock, Shoot and ExitAim each collect every
 * ShootingAI under the owner on awake and drive those guns' states. Aim is what hands the guns
 * their target, and ShootingAI needs that target before it can aim or test range.
 */
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

namespace ActionShooter
{
	[TaskCategory( "Uno/AI" )]
	[TaskDescription( "Move to target using navmesh agent (if it exists)" )]
    public class MoveTo : Action
	{
		public SharedFloat m_speed;
		public SharedBool m_strafe;
		public SharedFloat m_angularSpeed;
		public SharedFloat m_arrivalDistance;
		public SharedGameObject m_target;
		public SharedVector3 m_offset;

		private NavMeshAgent m_navMeshAgent;
		private NavMeshObstacle m_navMeshObstacle;
		private Tween m_tween;
		private Vector3 m_targetPos;
		private Animator m_animator;
		private bool m_moving = false;

		public override void OnAwake()
        {
			m_navMeshAgent = GetComponent<NavMeshAgent>();
			m_navMeshObstacle = GetComponent<NavMeshObstacle>();
			m_animator = transform.GetComponentInChildren<Animator>();
			// The agent's own rotation is switched off because NavUpdate turns the transform
			// itself: toward the desired velocity, or not at all while strafing.
			if (m_navMeshAgent)
				m_navMeshAgent.updateRotation = false;
		}

        public override void OnStart()
        {
			// The direction is taken after the offset is added. Example: self at the origin,
			// target at (0,0,10), no offset, arrival distance 2 gives a direction of (0,0,1) and a
			// destination of (0,0,8).
			m_targetPos = m_target.Value.transform.position + m_offset.Value;
			Vector3 targetDir = ( m_targetPos - transform.position ).normalized;
			if( m_arrivalDistance.Value > 0.0f )
				m_targetPos -= targetDir * m_arrivalDistance.Value;
			// Remembered so that OnPause can send the destination again after the agent was
			// switched off mid-move.
			m_moving = true;
			if( m_navMeshAgent )
            {
				m_navMeshAgent.speed = m_speed.Value;
				m_navMeshAgent.angularSpeed = m_angularSpeed.Value;
				m_navMeshAgent.isStopped = false;
				m_navMeshAgent.SetDestination( m_targetPos );
				if( m_strafe.Value )
					transform.rotation = m_target.Value.transform.rotation;
			}
			else
            {
				// Without an agent, only the move tween is kept; TweenUpdate reports success once
				// it stops playing, whether or not the rotation tween has finished.
				Quaternion dirAngle = m_strafe.Value ? m_target.Value.transform.rotation : Quaternion.LookRotation( targetDir );
				transform.DORotate( dirAngle.eulerAngles, m_angularSpeed.Value )
					.SetSpeedBased();
				m_tween = transform.DOMove( m_targetPos, m_speed.Value )
					.SetSpeedBased();
			}

			// The animator's playback speed follows the agent's speed while moving, and OnEnd puts
			// it back to 1.
			if( m_animator && m_navMeshAgent )
				m_animator.speed = m_navMeshAgent.speed;
		}

		public override TaskStatus OnUpdate()
		{
			if( m_navMeshAgent )
				return NavUpdate();
			return TweenUpdate();
		}

		private TaskStatus TweenUpdate()
        {
			if( m_tween.IsPlaying() )
				return TaskStatus.Running;
			return TaskStatus.Success;
		}

		private TaskStatus NavUpdate()
        {
			if( !m_strafe.Value )
            {
				// A zero desired velocity is skipped, since LookRotation has no direction to face
				// for it.
				Vector3 flatDir = m_navMeshAgent.desiredVelocity.normalized;
				if(flatDir != Vector3.zero)
					transform.rotation = Quaternion.LookRotation( flatDir, Vector3.up );
			}
			if( HasArrived() )
            {
				m_moving = false;
				return TaskStatus.Success;
			}
			return TaskStatus.Running;
		}

		private bool HasArrived()
        {
			// A missing or still-computing path counts as infinitely far, so a destination set
			// this frame is not taken as already reached.
			var remainingDistance = m_navMeshAgent.hasPath && !m_navMeshAgent.pathPending ? m_navMeshAgent.remainingDistance : float.PositiveInfinity;
			return remainingDistance <= m_navMeshAgent.stoppingDistance;
		}

        public override void OnEnd()
        {
			// The agent is stopped only when it is on a NavMesh, because Unity reports an error
			// when isStopped is set on an agent that is not placed on one.
			if( m_navMeshAgent && m_navMeshAgent.isOnNavMesh )
            {
				m_navMeshAgent.isStopped = true;
				if( m_animator )
					m_animator.speed = 1.0f;
			}
			else
				m_tween.Pause();
		}

        /// <summary>
        /// While paused, the agent is turned off and the obstacle is turned on, so the idle unit
        /// blocks others. Turning the agent off drops its path, so an unfinished move sets the
        /// destination again on resume.
        /// </summary>
        public override void OnPause(bool paused)
        {
			base.OnPause( paused );
			if( m_navMeshAgent )
				m_navMeshAgent.enabled = !paused;
			if( m_navMeshObstacle )
				m_navMeshObstacle.enabled = paused;
			if( !paused && m_moving && m_navMeshAgent && m_navMeshAgent.isOnNavMesh )
				m_navMeshAgent.SetDestination( m_targetPos );
		}
	}

	[TaskCategory("Uno/AI")]
    [TaskDescription("Aim at target")]
	public class Aim : Action
	{
		public SharedGameObject target;
		public SharedFloat speed;
		public SharedFloat precision;
		public SharedFloat maxDuration;
		public bool exitAimOnEnd;

		private float startTime;
		private ShootingAI[] guns;

		public override void OnAwake()
        {
			guns = transform.GetComponentsInChildren<ShootingAI>();
        }

		public override void OnStart()
        {
			foreach( var gun in guns )
            {
				gun.aimSpeed = speed.Value;
				gun.target = target.Value.transform;
				gun.SetState( ShootingAI.eState.Aiming );
			}
			startTime = Time.time;
		}

		public override TaskStatus OnUpdate()
		{
			// Only the first gun decides success, with precision used as the cone angle in
			// degrees.
			if( guns[0].TargetInRange( precision.Value ) )
				return TaskStatus.Success;

			// A max duration of zero or less means no time limit. Example: started at 3.0 with a
			// max of 2, it fails once Time.time passes 5.0.
			if( maxDuration.Value > 0.0f && startTime + maxDuration.Value < Time.time )
				return TaskStatus.Failure;

			return TaskStatus.Running;
		}

        public override void OnEnd()
        {
			if( exitAimOnEnd )
			{
				foreach( var gun in guns )
					gun.SetState( ShootingAI.eState.Inactive );
			}
        }
	}

	[TaskCategory("Uno/AI")]
    [TaskDescription("Fire weapon")]
	public class Lock : Action
	{
		public SharedFloat duration;

		private ShootingAI[] guns;
		private float startTime;

		public override void OnAwake()
        {
			guns = transform.GetComponentsInChildren<ShootingAI>();
        }

		/// <summary>
		/// Every gun is locked at start and unlocked in OnEnd, which only hides the laser reticle.
		/// Success comes once duration seconds have passed.
		/// </summary>
		public override void OnStart()
        {
			startTime = Time.time;
			foreach( var gun in guns )
				gun.Lock();
		}

		public override TaskStatus OnUpdate()
		{
			if( startTime + duration.Value < Time.time )
				return TaskStatus.Success;
			return TaskStatus.Running;
		}

		public override void OnEnd()
        {
			foreach( var gun in guns )
				gun.Unlock();
		}
	}

	[TaskCategory("Uno/AI")]
    [TaskDescription("Fire weapon")]
	public class Shoot : Action
	{
		public SharedGameObject target;
		public SharedBool exitAimOnFire;

		private ShootingAI[] guns;

		public override void OnAwake()
        {
			guns = transform.GetComponentsInChildren<ShootingAI>();
        }

		/// <summary>
		/// Every gun fires once and succeeds in the same tick; ShootingAI.Shoot leaves each gun in
		/// Hold, frozen at its current aim.
		/// </summary>
		public override TaskStatus OnUpdate()
		{
			foreach( var gun in guns )
				gun.Shoot();
			return TaskStatus.Success;
		}

		public override void OnEnd()
        {
			if( exitAimOnFire.Value )
			{
				foreach( var gun in guns )
					gun.SetState( ShootingAI.eState.Inactive );
			}
		}
	}

	[TaskCategory("Uno/AI")]
    [TaskDescription("Exit aim mode")]
	public class ExitAim : Action
	{
		private ShootingAI[] guns;

		public override void OnAwake()
        {
			guns = transform.GetComponentsInChildren<ShootingAI>();
        }

		/// <summary>
		/// Drops every gun to Inactive, which hides its laser and lets the animation drive the aim
		/// joint again.
		/// </summary>
		public override TaskStatus OnUpdate()
        {
			foreach( var gun in guns )
				gun.SetState( ShootingAI.eState.Inactive );
			return TaskStatus.Success;
		}
	}
}
