/*
 * Runs a game clock on Game_Marbles.time, and when the time limit passes or EndGame is called,
 * sends EndGame to each active PlayerController's object on one frame. Debug keys end the game,
 * kill avatars by index through an RPC to all peers, or destroy one player's avatar. Space
 * restarts the clock and sends ResetGame to each controller.
 */
using UnityEngine;

public class GameLifetime : MonoBehaviour
{
	public float m_TotalGameTime = 300;
	private float m_StartTime;
	bool m_Ended = false;
	bool m_TimeUp = false;

	NetworkingShim.NetworkView m_NetView;

	private void Awake()
	{
		if ( m_NetView == null )
		{
			m_NetView = GetComponent<NetworkingShim.NetworkView>();
		}
	}

	void Start()
	{
		ResetGame();
	}

	void Update()
	{
		if ( Input.GetKeyDown( KeyCode.F12 ) )
		{
			m_Ended = true;
		}
		if ( Input.GetKeyDown( KeyCode.F1 ) )
		{
			m_NetView.RPC( "RPC_KillAvatar", NetworkingShim.RPCMode.All, 0 );
		}
		if ( Input.GetKeyDown( KeyCode.F2 ) )
		{
			m_NetView.RPC( "RPC_KillAvatar", NetworkingShim.RPCMode.All, 1 );
		}
		if ( Input.GetKeyDown( KeyCode.F3 ) )
		{
			m_NetView.RPC( "RPC_KillAvatar", NetworkingShim.RPCMode.All, 2 );
		}
		if ( Input.GetKeyDown( KeyCode.F4 ) )
		{
			m_NetView.RPC( "RPC_KillAvatar", NetworkingShim.RPCMode.All, 3 );
		}
		//Debug kill player 1
		if ( Input.GetKeyDown( KeyCode.F2 ) )
		{
			PlayerController pc = PlayerController.Fetch( 1 );
			if ( pc != null )
			{
				Destroy( pc.m_SpawnedAvatarObject );
			}
		}

		//Restart Game
		if ( Input.GetKeyDown( KeyCode.Space ) )
		{
			ResetGame();

			PlayerController[] controllers = GameObject.FindObjectsOfType<PlayerController>();
			foreach ( PlayerController pc in controllers )
			{
				pc.gameObject.SendMessage( "ResetGame" );
			}
		}

		//End game?
		float currentGameTime = Game_Marbles.time - m_StartTime;
		// A total of zero or less disables the limit. With 300 and a start at 10, the game ends on
		// the first frame after 310.
		if ( m_TotalGameTime > 0.0f )
		{
			if ( !m_TimeUp && currentGameTime > m_TotalGameTime )
			{
				m_Ended = true;
				m_TimeUp = true;
			}
		}

		if ( m_Ended )
		{
			PlayerController[] controllers = GameObject.FindObjectsOfType<PlayerController>();
			foreach ( PlayerController pc in controllers )
			{
				pc.gameObject.SendMessage( "EndGame" );
			}

			// EndGame is sent on one frame only; the time limit fires once until the game is reset.
			m_Ended = false;
		}
	}

	[NetworkingShim.RPC]
	private void RPC_KillAvatar( int index )
	{
		PlayerController pc = PlayerController.Fetch( index );
		if ( pc == null ) return;

		// Runs on every peer through the F1 to F4 RPCs; an index with no controller does nothing.
		pc.ResetSpawn();
		pc.KillAvatar();
	}

	void ResetGame()
	{
		m_Ended = false;
		m_TimeUp = false;
		// Restarting rebases the clock on the current shared time.
		m_StartTime = Game_Marbles.time;
	}

	public void EndGame()
	{
		m_Ended = true;
	}
}
