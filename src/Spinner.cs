/*
 * Spawns the spin effect at the spinner's position whenever any collider enters its trigger; with
 * no prefab set, nothing happens.
 */
using UnityEngine;
using Uno;

public class Spinner : MonoBehaviour
{
	public GameObject m_FxSpinPrefab;

	public Transform m_SpinPanel;

	void OnTriggerEnter(Collider c)
	{
		Ding();
	}

	void Ding()
	{
		if (m_FxSpinPrefab != null)
		{
			var fx = GameObject.Instantiate(m_FxSpinPrefab);
			fx.transform.position = transform.position;
		}
	}
}
