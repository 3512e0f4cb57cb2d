using UnityEngine;


namespace Uno
{
	/// <summary>
	/// Turns a named bone toward a target each LateUpdate, clamped to pitch and yaw limits and
	/// smoothed by damping.
	/// </summary>
	public class CharacterControllerGaze : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] public string m_dataname;

		[SerializeField] private Transform m_target;


		/*
		####################################################################
		[SECTION] MEMBERS
		####################################################################
		*/
		
		// json template data
		[System.Serializable]
		public struct Data
		{
			public string name;
			public string transform;
			public Vector3 offset;
			public float minPitch;
			public float maxPitch;
			public float yawRange;
			public float damping;
			public float breakDelay;
		};

		// data accessor
		private Data m_data;

		/// <summary>
		/// The root is the Animator's transform, and the limits are measured in its local space.
		/// </summary>
		private Transform m_rootTransform;
		private Transform m_gazeTransform;

		public enum eState
		{
			NO_TARGET = 0,
			TRACKING,
			BREAKING,
			NOT_TRACKING,
		}

		private float m_breakTimer;
		private Quaternion m_prevRotation;

		private eState m_state;
		public eState state
		{
			get { return m_state; }
			// The guard changes nothing, since plain assignment gives the same result.
			private set { if (m_state != value) {m_state = value;}}
		}

		public Transform target
		{
			set{ m_target = value;}
			get{ return m_target;}
		}



		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Start()
		{
			// load data
			m_data = new Data();
			Uno.Data.LoadResource(m_dataname, ref m_data);

			Animator animator = GetComponent<Animator>();

			if (animator == null)
				animator = GetComponentInChildren<Animator>();

			// Throws when there is no Animator on this object or its children.
			m_rootTransform = animator.transform;
			// Find takes a path relative to the Animator's object, and gives null when the path
			// doesn't match.
			m_gazeTransform = animator.gameObject.transform.Find(m_data.transform);

			m_prevRotation = m_gazeTransform.rotation;
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void LateUpdate()
		{
			if (m_gazeTransform != null)
			{
				// The slerp starts from last frame's result instead of the animated pose, so the
				// bone keeps its own smoothing; e.g. damping 5 at 60 fps moves about 8% of the way
				// each frame.
				m_gazeTransform.rotation = Quaternion.Slerp(m_prevRotation, targetRotation, m_data.damping * Time.deltaTime);

				m_prevRotation = m_gazeTransform.rotation;
			}
		}

		private Quaternion targetRotation
		{
			get
			{
				

				// if no target, or not allow to track
				if (target == null)
				{
					state = eState.NO_TARGET;

					// leave character rotate to its orignial orientation (forward)
					if (m_gazeTransform != null)
					{
						// Returning the current rotation makes the slerp hold still.
						return m_gazeTransform.rotation;
					}
					else
					{
						return Quaternion.identity;
					}

				}

				// imaging a line from the character to the target
				Vector3 gazeDir = (target.position - m_gazeTransform.position).normalized;

				// find the corresponding local direction hinted by the world direction (relative to character level)
				Vector3 localGazeDir = m_rootTransform.InverseTransformDirection(gazeDir);

				// calculate quaternion to allow character to point to the local direction
				Quaternion localPointQuat = Quaternion.LookRotation(localGazeDir.normalized);
				
				// DeltaAngle(a, 0) maps 0..360 Euler values to signed -180..180, e.g. 350 becomes
				// 10 with the sign flipped, so the clamps work.
				float clampedPitch = Mathf.DeltaAngle(localPointQuat.eulerAngles.x, 0);
				float clampedYaw = Mathf.DeltaAngle(localPointQuat.eulerAngles.y, 0);
				
				// calculate the clamped euler angle
				float clampedEulerPitch = Mathf.Clamp(clampedPitch, m_data.minPitch, m_data.maxPitch);
				float clampedEulerYaw = Mathf.Clamp(clampedYaw, -m_data.yawRange, m_data.yawRange);

				// Tracking means neither clamp changed its angle, i.e. the target is inside the
				// allowed cone.
				bool tracking = clampedPitch == clampedEulerPitch && clampedYaw == clampedEulerYaw;

				eState nextState = tracking ? eState.TRACKING : eState.BREAKING;

				if (state != nextState)
				{
					state = nextState;

					if (state == eState.BREAKING)
					{
						// The timer restarts only on entering BREAKING.
						m_breakTimer = m_data.breakDelay;
					}
					
				}

				if (state == eState.BREAKING)
				{
					// While breakDelay runs, the gaze stays at the clamped edge; once it runs out,
					// the bone holds its current rotation.
					if (m_breakTimer > 0)
					{
						m_breakTimer -= Time.deltaTime;
					}
					else
					{
						return m_gazeTransform.rotation;
					}
				}
				



				// a clampped down pointing quaternion
				localPointQuat = Quaternion.Euler(-clampedEulerPitch, -clampedEulerYaw, 0);

				// convert the direction back to world space
				localGazeDir = localPointQuat * Vector3.forward;
				// Clamping happens in root space, then the result goes back to world space for
				// LookRotation.
				gazeDir = m_rootTransform.TransformDirection(localGazeDir);

				// calculate the final quaternion character
				return Quaternion.LookRotation(gazeDir) * Quaternion.Euler(m_data.offset);

			}
		}

		/*
		####################################################################
		[SECTION] DEBUG
		####################################################################
		*/
		private void OnDrawGizmos()
		{
		}
	};
}
