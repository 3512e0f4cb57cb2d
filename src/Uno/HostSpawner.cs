using UnityEngine;

namespace Uno
{
	public class HostSpawner : MonoBehaviour
	{
		[SerializeField] Transform 			m_HostSpawnLocation;
		[SerializeField] GameObject			m_HostPrefab;
		[SerializeField] Transform 			m_CoHostSpawnLocation;
		[SerializeField] GameObject			m_CoHostPrefab;

		public AnimationController 			HostInstance { get; private set; }
		public AnimationController 			CoHostInstance { get; private set; }


		void Awake()
		{
			if (HostInstance == null)
			{
				// Parents under the spawn point, then zeroes the local position and sets unit
				// scale so the host sits exactly on the marker whatever the prefab's own offsets.
				GameObject animctrlGO = Instantiate(m_HostPrefab, m_HostSpawnLocation);
                animctrlGO.transform.localPosition = Vector3.zero;
				animctrlGO.transform.localScale = Vector3.one;
				// The prefab must carry AnimationController, CharacterController and
				// CharacterControllerGaze on its root and an Animator below it, or the enable
				// calls throw.
				HostInstance = animctrlGO.GetComponent<AnimationController>();

				//--- these components are disabled in prefab so user cannot see them in editor
				HostInstance.GetComponent<CharacterController>().enabled = true;
				HostInstance.GetComponent<CharacterControllerGaze>().enabled = true;
				HostInstance.GetComponentInChildren<Animator>().enabled = true;
			}
		
			// Null checks mean a second Awake on the same object never spawns a duplicate.
			if (CoHostInstance == null)
			{
				GameObject animctrlGO = Instantiate(m_CoHostPrefab, m_CoHostSpawnLocation);
                animctrlGO.transform.localPosition = Vector3.zero;
				animctrlGO.transform.localScale = Vector3.one;
				CoHostInstance = animctrlGO.GetComponent<AnimationController>();

				//--- these components are disabled in prefab so user cannot see them in editor
				CoHostInstance.GetComponent<CharacterController>().enabled = true;
				CoHostInstance.GetComponent<CharacterControllerGaze>().enabled = true;
				CoHostInstance.GetComponentInChildren<Animator>().enabled = true;
			}
		}
	}
}
