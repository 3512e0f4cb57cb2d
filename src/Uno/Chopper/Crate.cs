/*
 * A crate dropped by AirSpawnTrigger. It falls with the configured drag. On hitting something it
 * freezes and plays a landing effect at the average contact point. When destroyed, it tells its
 * spawner so the spawner can start its reset.
 */
using UnityEngine;

namespace Uno.Chopper
{
	public class Crate : MonoBehaviour
	{
		public enum eState {
			AIR,
			IDLE
		}

		[Range(0f, 30f)]
		[SerializeField] float m_drag = 10f;
		[SerializeField] GameObject m_landFX;
		[SerializeField] string m_landSFX;

		public eState state { get; set; }
		public AirSpawnTrigger spawner { get; set; }

		private Rigidbody	m_rigidBody;

		void Start()
		{
			state = eState.AIR;
			m_rigidBody = GetComponent<Rigidbody>();
			m_rigidBody.drag = m_drag;
		}

		void OnDestroy()
		{
			if (spawner != null)
			{
				spawner.RemoveSpawn();
			}
		}

		void OnCollisionEnter(Collision collision)
		{
			Vector3 point = Vector3.zero;
			for (int i = 0; i < collision.contacts.Length; ++i)
			{
				point += collision.contacts[i].point;
			}
			point /= collision.contacts.Length;

			m_rigidBody.isKinematic = true;
			state = eState.IDLE;

			GameObject go = Instantiate(m_landFX, point, Quaternion.Euler(90,0,0));
			Destroy(go, 2.0f);
		}
	}
}
