/*
 * Records each player's first entry into this trigger with its Game_Marbles.time, calls that
 * controller's FinishLine, and spawns fireworks at the marker's position and scale only while the
 * table is still empty, which is for the first finisher alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishLine : MonoBehaviour
{
	public GameObject m_FxPrefab;
	public Transform fireworksPosition;

	private GameObject m_FxObject;

	void OnTriggerEnter( Collider c )
	{
		PlayerController pc = PlayerController.Fetch( c.gameObject ); 
		if ( pc == null ) return;
		
		RegisterFinish( pc );
	}

	Dictionary<PlayerController, float> m_FinishedPlayers = new Dictionary<PlayerController, float>();

	void RegisterFinish( PlayerController pc )
	{
		float finishTime = 0.0f;
		// Repeat entries by a player already recorded stop here.
		if ( m_FinishedPlayers.TryGetValue( pc, out finishTime ) ) return;

		//Fireworks

		if ( m_FinishedPlayers.Count == 0 )
		{
			m_FxObject = Instantiate( m_FxPrefab );
			m_FxObject.transform.position = fireworksPosition.position;
			m_FxObject.transform.localScale = fireworksPosition.localScale; 
		}

		pc.FinishLine();
		m_FinishedPlayers.Add( pc, Game_Marbles.time );
	}

	public void ResetGame()
	{
	}
}
