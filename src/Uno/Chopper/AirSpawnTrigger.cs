/*
 * Runs a spawn cycle for one object at a time. While a collider with the configured tag stays
 * inside this trigger, a timer counts down; then the prefab is created at m_source and linked back
 * here through its Crate component. The cycle waits in IDLE until the spawned object is gone,
 * which Crate.OnDestroy reports through RemoveSpawn. It then counts down m_resetTime before it
 * returns to TIMER.
 */
using UnityEngine;

namespace Uno.Chopper
{
	public class AirSpawnTrigger : MonoBehaviour {

		public enum eState {
			RESET,
			TIMER,
			IDLE,
			SPAWN        
		}

		[Range(0f, 10f)]
		[SerializeField] float m_spawnTime = 5f;
		[Range(0f, 20f)]
		[SerializeField] float m_resetTime = 5f;
		[SerializeField] GameObject m_spawnPrefab;
		[SerializeField] Transform m_source;
		[SerializeField] string m_triggerTag = "";

		public eState state { get; set; }

		private GameObject	m_spawnObject;
		private float		m_spawnTimer;
		private float		m_resetTimer;
		private bool		m_isInside;

		// Use this for initialization
		void Start ()
		{
			m_spawnTimer = m_spawnTime;
			m_isInside = false;
			state = eState.TIMER;
		}
		
		// Update is called once per frame
		void Update ()
		{
			switch (state)
			{
				case eState.RESET:
					m_resetTimer -= Time.deltaTime;
					if (m_resetTimer <= 0f)
					{
						state = eState.TIMER;
					}
					break;
				
				case eState.TIMER:
					// The countdown pauses while the tagged collider is outside and does not
					// restart, so leaving and coming back resumes from the remaining time.
					m_spawnTimer = m_isInside ? m_spawnTimer - Time.deltaTime : m_spawnTimer;
					if (m_spawnTimer <= 0f)
					{
						state = eState.SPAWN;
					}
					break;
				
				case eState.SPAWN:
					m_spawnObject = Instantiate(m_spawnPrefab, m_source.transform.position,Quaternion.identity);
					
					// The prefab must carry a Crate component, since the spawner reference is
					// written straight into it.
					Crate _crate = m_spawnObject.GetComponent<Crate>();
					_crate.spawner = this;
					
					state = eState.IDLE;

					break;
				
				case eState.IDLE:
					if (m_spawnObject == null)
					{
						m_resetTimer = m_resetTime;
						state = eState.RESET;
					}
					break;
			}
		}

		public void RemoveSpawn()
		{
			m_spawnObject = null;
		}

		void OnTriggerEnter(Collider collider)
		{
			if (collider.gameObject.tag == m_triggerTag)
			{
				m_isInside = true;
			}
		}

		void OnTriggerExit(Collider collider)
		{
			if (collider.gameObject.tag == m_triggerTag)
			{
				m_isInside = false;
			}
		}


	}
}
