/*
 * Each LateUpdate turns a named bone under the character's Animator toward a target. Start loads
 * the data record named by m_dataname and finds the Animator on this object first, then in its
 * children. It then looks up the bone by the path in Data.transform. LateUpdate runs after
 * animation, so the rotation written here overrides the animated pose for that frame. Of the data
 * fields, only transform and offset are read.
 */
using UnityEngine;

namespace Uno
{
	public class CharacterGazeController : MonoBehaviour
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

		private Transform m_gazeTransform;

		public enum eState
		{
			NO_TARGET = 0,
			TRACKING,
			BREAKING,
			NOT_TRACKING,
		}

		private eState m_state;
		public eState state
		{
			get { return m_state; }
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

			// Transform.Find takes a slash-separated path relative to the Animator's object and
			// returns null when nothing matches.
			m_gazeTransform = animator.gameObject.transform.Find(m_data.transform);
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void LateUpdate()
		{
			Quaternion gazeRotation = Quaternion.identity;

			// Unity's bool test on a Transform is false both for null and for a destroyed object.
			if (target)
			{
				// The direction is measured from this component's transform, not from the bone.
				// The offset Euler angles are then applied in the look rotation's own frame, so an
				// offset of (0, 90, 0) turns the bone a further 90 degrees about its own up axis.
				gazeRotation = Quaternion.LookRotation((target.position - transform.position).normalized) * Quaternion.Euler(m_data.offset);
				m_gazeTransform.rotation = gazeRotation;
			}
			else
			{
				// With no target no rotation is written, so the bone keeps the pose the animation
				// gave it.
				state = eState.NO_TARGET;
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
