using UnityEngine;

public class TimedDestroy : MonoBehaviour
{
	[SerializeField] protected float m_Lifetime;

	// Use this for initialization
	void Start()
	{
		// Lifetime counts from Start, not Awake; zero destroys at the end of this frame.
		Destroy(this.gameObject, m_Lifetime);
	}
}
