/*
 * On a player's entry, instantiates each listed prefab under the DynamicEntities root, or at the
 * scene root when nothing has that tag, at this trigger's position.
 */
using UnityEngine;

public class FxTrigger : MonoBehaviour
{
	public GameObject[] m_FxPrefabs;

	Transform m_DynamicRoot;

	void Start()
	{
		GameObject dynamicEntitiesRoot = GameObject.FindGameObjectWithTag( "DynamicEntities" );
		if ( dynamicEntitiesRoot != null )
		{
			m_DynamicRoot = dynamicEntitiesRoot.transform;
		}
	}

	void OnTriggerEnter( Collider c )
	{
		PlayerController pc = PlayerController.Fetch( c.gameObject ); 
		if ( pc == null ) return;

		foreach ( GameObject o in m_FxPrefabs )
		{
			GameObject go = Instantiate( o );
			go.transform.parent = m_DynamicRoot;

			// Resets the pose relative to the parent before the world position below replaces the
			// zero offset.
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			go.transform.position = transform.position;
		}
	}
}
