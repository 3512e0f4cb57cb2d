/*
 * Subscribes to scene unloads in Awake and removes its handler on the first unload, so it reacts
 * to at most one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Framework
{
	public class SetPlayerPosition : MonoBehaviour
	{
        private Vector3 m_BasePosition;

		//---------------------------------------
		void Awake()
		{
			// sceneUnloaded is a static event, so the subscription holds a reference to this
			// component until it is removed.
			SceneManager.sceneUnloaded += OnSceneUnloaded;
		}

		//---------------------------------------
		IEnumerator Start()
		{
			yield return null;
		}

		//---------------------------------------
		void OnSceneUnloaded(Scene currentScene)
		{
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
		}
	}
}
