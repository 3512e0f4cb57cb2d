/*
 * Once per interval, spawns every listed prefab together at one random point in a box around this
 * object, as children of it. Once the duration has passed since Start, it destroys itself and so
 * its spawned children. Timing runs on Game_Marbles.time.
 */
using UnityEngine;

public class FxSpawner : MonoBehaviour
{
	public float m_Duration;
	public float m_Interval;
	public GameObject[] m_FxPrefabs;
	public Vector3 m_BoxExtents;
	public Vector3 m_OrientationEulers;

	public bool m_RunInEdit;

	float m_DurationStartTime;
	float m_IntervalStartTime;

	// Start is called before the first frame update
	void Start()
	{
		m_DurationStartTime = Game_Marbles.time;
		m_IntervalStartTime = m_DurationStartTime;
	}

	// Update is called once per frame
	void Update()
	{
		DoUpdate();
	}

	void DoUpdate()
	{
		//Check end of fx
		if ( Game_Marbles.time - m_DurationStartTime >= m_Duration )
		{
			Destroy( gameObject );
			return;
		}

		//Check the interval
		float deltaIntervalTime = Game_Marbles.time - m_IntervalStartTime;
		if ( deltaIntervalTime >= m_Interval )
		{
			// Carrying the overshoot keeps spawns on the interval grid. With an interval of 0.5
			// reached at a delta of 0.62, the next spawn is due 0.38 later. At most one spawn
			// happens per frame.
			m_IntervalStartTime = Game_Marbles.time - ( deltaIntervalTime - m_Interval );
			Spawn();
		}
	}

	void Spawn()
	{
		Vector3 localPosition = new Vector3( Random.Range( -0.5f, 0.5f ) * m_BoxExtents.x,
			 Random.Range( -0.5f, 0.5f ) * m_BoxExtents.y,
			 Random.Range( -0.5f, 0.5f ) * m_BoxExtents.z );

		foreach ( GameObject o in m_FxPrefabs )
		{
			GameObject go = Instantiate( o );
			go.transform.parent = transform;

			go.transform.localPosition = localPosition;
			go.transform.localRotation = Quaternion.Euler( m_OrientationEulers );
		}
	}

	void OnDrawGizmos()
	{
		Color cColor = Gizmos.color;

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube( transform.position, m_BoxExtents );

		Gizmos.color = cColor;
	}
}
