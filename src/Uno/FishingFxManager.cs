/*
 * Spawns visual effects on request. "PlayEffect" looks up prefabs in m_fxList by object name and
 * instantiates each match at a position. "kPlayAnimatedEffect" instantiates the given prefab as a
 * child of this object at a world position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class FishingFxManager : MonoBehaviour
	{
		[SerializeField] private List<GameObject> m_fxList = new List<GameObject>();

		private void Awake()
		{
			FishSignal.Instance.SubscribeToSignal<string, Vector3>("PlayEffect", OnPlayEffect);
			FishSignal.Instance.SubscribeToSignal<GameObject, Vector3>("kPlayAnimatedEffect", OnPlayAnimatedEffect);
		}

		private void OnDestroy()
		{
			FishSignal.Instance.UnsubscribeToSignal<string, Vector3>("PlayEffect", OnPlayEffect);
			FishSignal.Instance.UnsubscribeToSignal<GameObject, Vector3>("kPlayAnimatedEffect", OnPlayAnimatedEffect);
		}

		private void OnPlayEffect( string _fxName, Vector3 _startPostion)
		{
			// Every entry whose name matches spawns an instance; a name with no match spawns
			// nothing.
			for (int i = 0; i < m_fxList.Count; ++i)
			{
				if (m_fxList[i].name == _fxName)
				{
					GameObject go = Instantiate(m_fxList[i]);

					// The instance has no parent, so setting its local position places it at that
					// world position.
					go.transform.localPosition = _startPostion;
				}
			}
		}

		private void OnPlayAnimatedEffect(GameObject _blueprint, Vector3 _startPos)
		{
			// Parented here, placed at the world position it was given.
			GameObject go = Instantiate(_blueprint, this.transform);
			go.transform.position = _startPos;
		}
	}
}
