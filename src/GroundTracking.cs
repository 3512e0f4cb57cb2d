/*
 * Keeps the set of Ground-tagged objects this body is touching, so IsOnGround is true while any
 * contact remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundTracking : MonoBehaviour
{
	List<GameObject> m_Objects = new List<GameObject>();

	public bool IsOnGround()
	{
		return m_Objects.Count > 0;
	}

	void Start()
	{
	}

	void FixedUpdate()
	{
		// Drops entries for destroyed objects, which compare equal to null.
		m_Objects.RemoveAll(x => x == null);
	}

	void OnCollisionEnter( Collision c )
	{
		if ( c.gameObject.tag != "Ground" ) return;

		// Removing first keeps each object listed once.
		m_Objects.RemoveAll(x => x == c.gameObject);
		m_Objects.Add( c.gameObject );
	}

	void OnCollisionExit( Collision c )
	{
		m_Objects.RemoveAll(x => x == c.gameObject);
	}

	void OnDrawGizmos()
	{
		if ( m_Objects.Count > 0 )
		{
			Gizmos.DrawLine( transform.position, transform.position + ( Vector3.up * transform.localScale.y ) );
		}
	}
}
