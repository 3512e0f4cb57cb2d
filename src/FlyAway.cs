/*
 * Darkens its material by a fifth once, then moves, spins and flattens the object each frame under
 * a slight downward pull.
 */
using UnityEngine;

public class FlyAway : MonoBehaviour
{
	public Vector3 m_vVelocity;
	public Vector3 m_vRotation;
	
	

	void Start()
	{
		Color c = GetComponent<Renderer>().material.GetColor( "_Color" );
		c.r *= 0.8f;
		c.g *= 0.8f;
		c.b *= 0.8f;
		GetComponent<Renderer>().material.SetColor( "_Color", c );
	}

	// Update is called once per frame
	void Update()
	{
		m_vVelocity.y -= 0.10f * Time.deltaTime;

		transform.localPosition += m_vVelocity * Time.deltaTime;
		transform.Rotate( m_vRotation * Time.deltaTime );

		Vector3 scale = transform.localScale;
		// Each frame keeps 1 - 0.2·dt of the depth; at 60 fps that is about 0.9967.
		scale.z = scale.z * ( 1.0f - 0.20f * Time.deltaTime );
		transform.localScale = scale;
	}
}
