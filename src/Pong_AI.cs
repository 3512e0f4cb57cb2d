/*
 * Moves this object back and forth between its start position and farEnd, taking
 * secondsForOneLength per pass with eased ends.
 */
using UnityEngine;

public class Pong_AI : MonoBehaviour
{
	public Transform farEnd;

	private float secondsForOneLength = 2f;

	private Vector3 fromPosition;

	private Vector3 toPosition;

	private void Start()
	{
		fromPosition = base.transform.position;
		toPosition = farEnd.position;
	}

	private void Update()
	{
		// Each full cycle takes 4 s. At Time.time 3, 3 / 2 gives 1.5, PingPong gives 0.5, and
		// SmoothStep gives 0.5, so the object is at the midpoint heading back.
		base.transform.position = Vector3.Lerp(fromPosition, toPosition, Mathf.SmoothStep(0f, 1f, Mathf.PingPong(Time.time / secondsForOneLength, 1f)));
	}
}
