using UnityEngine;

namespace Uno.Golf
{
	public class Spinner : MonoBehaviour {
		[SerializeField]	private bool m_spin;
		[SerializeField]	private Vector3 m_spinAxis;
		[SerializeField]	private float m_spinSpeed;

		// Use this for initialization
		void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {
			if (m_spin)	{
				// Axis times speed is degrees per second, so the spin rate does not depend on
				// frame rate.
				transform.Rotate(m_spinAxis * m_spinSpeed * Time.deltaTime);
			}
		}
	}
}
