/*
 * Loads a configured scene m_Delay seconds after a "TimerUp" signal, listening only while the
 * component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;

namespace Framework
{
	public class LoadOnTimerUp : MonoBehaviour
	{
		[SerializeField] private string m_SceneToLoad;
		[SerializeField] private float m_Delay;
			
		void OnEnable()
		{
			// Paired with the unsubscribe in OnDisable, so a disabled component ignores the
			// signal.
			SignalManager.Instance.SubscribeToSignal( "TimerUp", OnTimerUp );
		}

		void OnDisable()
		{
			SignalManager.Instance.UnsubscribeToSignal( "TimerUp", OnTimerUp );
		}

		void OnTimerUp()
		{
			// Each signal starts its own coroutine, so two signals lead to two loads.
			StartCoroutine( cLoadScene() );
		}

		IEnumerator cLoadScene()
		{
			yield return new WaitForSeconds( m_Delay );
			SceneManager.LoadScene( m_SceneToLoad );
		}
	}
}
