using UnityEngine;

/*
 * A simple demo script that demostrates how to move a rigidbody back and forth.
 */

public class PistonSine : MonoBehaviour
{
	public float m_Phase = 0f;

	public GameObject m_PistonObject;
	public Vector3 m_OffsetLow;
	public Vector3 m_OffsetHigh;
	public float m_Period = 1f;

	private float m_Amplitude = 0.5f;
	private float m_Offset = 0.5f;

	private float m_StartTime;
	private Vector3 m_WorldLow;
	private Vector3 m_WorldHigh;

	// Use this for initialization
	void Start ()
	{
		m_StartTime = Game_Marbles.time;
		// The endpoints are fixed in world space at Start, so moving or rotating this object later
		// does not move the piston's path.
		m_WorldLow = transform.position + transform.rotation * m_OffsetLow;
		m_WorldHigh = transform.position + transform.rotation * m_OffsetHigh;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_PistonObject == null)
		{
			return;
		}

		// Sine output lies in -0.5..0.5, so adding the offset keeps t within 0..1; with a period
		// of 2 and a phase of 0, t is 0.5 at the start and reaches 1 after half a second.
		float t = (Mathf.Sin( ( Game_Marbles.time - m_StartTime + m_Phase) * 2f*Mathf.PI * (1f/m_Period)) * m_Amplitude) + m_Offset;

		Vector3 pos = Vector3.Lerp(m_WorldLow, m_WorldHigh, t);

		// MovePosition is used instead of setting the transform so the rigidbody still pushes
		// marbles it touches.
		m_PistonObject.GetComponent<Rigidbody>().MovePosition(pos);
	}
}
