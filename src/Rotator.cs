using UnityEngine;

public class Rotator : MonoBehaviour
{
	public Vector3 m_DegreesPerSecond = Vector3.up * 180f;
	public Vector3 m_Offset;

	public Vector3 m_StartingEulers;
	public float m_StartTime;

	// Use this for initialization
	void Awake ()
	{
		// The stored starting angles are not used in the rotation, which replaces the initial
		// pose.
		m_StartingEulers = transform.rotation.eulerAngles;
		m_StartTime = Game_Marbles.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		var dt = Game_Marbles.time - m_StartTime;

		// The rotation is worked out from elapsed time rather than added up, so it has no drift;
		// at 180°/s and 2 s, the y angle is 360.
		transform.rotation = Quaternion.Euler(dt * m_DegreesPerSecond + m_Offset);
	}
}
