using UnityEngine;

/// <summary>
/// Destroys this object m_Timer seconds after it starts.
/// </summary>
public class EmitterDestroy : MonoBehaviour
{
	public float m_Timer = 1.0f;

	// Use this for initialization
	void Start()
	{
		Destroy( gameObject, m_Timer );
	}
}
