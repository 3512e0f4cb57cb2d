/*
 * Drives the game's start in two modes. Offline, Start subscribes to signals, sends
 * CountdownEntered through each root object and emits FadeIn; the StartGame signal later starts
 * the game on local time. Networked, RunGame receives the config and view ID. After staggered
 * delays, the server syncs players, then coins and spinners. It then takes a start time from the
 * network clock and sends it to the others, so all peers base the shared time property on the same
 * instant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using NetworkingShim;

public class Game_Marbles : MonoBehaviour
{
	public GameObject instructions;

	private PlayerManager_Marbles m_PlayerManager;
	private CoinManager m_CoinManager;
	private SpinnerManager m_SpinnerManager;

	private NetworkView m_NetView;
    private JSONNode m_GameConfig;
    private delegate void DelayedCall( object userData );

	/// <summary>
	/// Start instant and rate for the time property. Before a game starts the start is zero, so
	/// time follows the raw clock.
	/// </summary>
	static float s_StartTime = 0.0f;
	static float s_TimeScale = 1.0f;

	private IEnumerator CODelayCall( float startDelay, DelayedCall cb, object userData )
	{
		yield return new WaitForSeconds( startDelay );
		// WaitForSeconds counts scaled game time; a null callback is skipped.
		if ( cb != null ) cb( userData );
	}

	public static float time
	{
		get
		{
			if ( Game_Marbles.IsNetworked() )
			{
				// Peers share the network clock, so a start sent by the server lines up. For
				// example, a start of 40.0 and a network time of 52.5 give 12.5.
				return ( (float)Network.time - s_StartTime ) * s_TimeScale;
			}

			return ( Time.time - s_StartTime ) * s_TimeScale;
		}
	}

	private void Awake()
	{
		if ( m_PlayerManager == null )
		{
			m_PlayerManager = GetComponent<PlayerManager_Marbles>();
		}
		if ( m_CoinManager == null )
		{
			m_CoinManager = GetComponent<CoinManager>();
		}
		if ( m_SpinnerManager == null )
		{
			m_SpinnerManager = GetComponent<SpinnerManager>();
		}
		if ( m_NetView == null )
		{
			m_NetView = GetComponent<NetworkView>();
		}
	}
	
	private IEnumerator Start()
    {
		if ( Game_Marbles.IsNetworked() )
		{
			// Networked games wait for RunGame instead of this local setup.
			yield break;
		}

		Uno.SignalManager.Instance.SubscribeToSignal( "FadeInComplete", InstructionsSignal );
		Uno.SignalManager.Instance.SubscribeToSignal( "StartGame", LocalStartGame );

		InitGame();

		// Force a frame here to ensure things initialized before unblocking FadeIn
		yield return new WaitForSeconds( 0.1f );

		Uno.SignalManager.Instance.EmitSignal( "FadeIn" );
	}

	void OnDisable()
	{
		Uno.SignalManager.Instance.UnsubscribeToSignal( "FadeInComplete", InstructionsSignal );
		Uno.SignalManager.Instance.UnsubscribeToSignal( "StartGame", LocalStartGame );
	}

	public void RunGame( object[] args )
	{
		Debug.Log( "Game_Marbles.RunGame()" );

		// This assumes script inits after
		m_GameConfig = (JSONNode)args[ 0 ];

		// Hook up network
		m_NetView.enabled = true;
		// args must hold the config node at index 0 and the view ID at index 1; other types throw
		// on these casts.
		m_NetView.viewID = (NetworkViewID)args[ 1 ];

		m_PlayerManager.Init( m_GameConfig );

		if ( NetworkingShim.Network.isServer )
		{
			// Delays of 3, 5 and 7 seconds put the sync steps before the start, two seconds apart.
			StartCoroutine( CODelayCall( 3.0f, CBServerSyncPlayers, null ) );
			StartCoroutine( CODelayCall( 5.0f, CBServerSyncCoins, null ) );
			StartCoroutine( CODelayCall( 7.0f, CBServerStartGame, null ) );
		}
	}

	public void InstructionsSignal()
	{
		Uno.SignalManager.Instance.EmitSignal( "InstructionsUp" );
		instructions.SetActive( true );
	}
	private void CBServerSyncPlayers( object userData )
	{
		m_PlayerManager.ServerSyncPlayerControllers();
	}
	private void CBServerSyncCoins( object userData )
	{
		m_CoinManager.SyncCoins();
		m_SpinnerManager.SyncSpinners();
	}
	private void CBServerStartGame( object userData )
	{
		ServerStartGame();
	}

	private void ServerStartGame()
	{
		Debug.Log( "ServerStartGame" );

		float startTime = (float)NetworkingShim.Network.time;
		LocalStartGame( startTime );
		// Starting locally with the same value sent to the others keeps the peers' start instants
		// equal.
		m_NetView.RPC( "RPC_StartGame", RPCMode.Others, startTime );
	}

	[RPC] private void RPC_StartGame( float startTime ) { LocalStartGame( startTime ); }

	private void InitGame()
	{
		m_PlayerManager.Init();

		// Need to search from the game after all subsystems have been init'ed
		//
		GameObject[] allObjects = FindObjectsOfType<GameObject>();
		for ( int i = 0; i < allObjects.Length; ++i )
		{
			if ( allObjects[ i ].transform.parent == null )
			{
				// Broadcasting from each root reaches the components of each active hierarchy;
				// objects without the method are ignored.
				allObjects[ i ].BroadcastMessage( "CountdownEntered", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	private void LocalStartGame()
	{
		// Offline, the start is the local Time.time, so time counts from zero here.
		LocalStartGame( Time.time );
	}

	private void LocalStartGame( float startTime )
	{
		GUIPanels.Activate( "" );

		s_StartTime = startTime;

		// Need to search from the game after all subsystems have been init'ed
		//
		GameObject[] allObjects = FindObjectsOfType<GameObject>();
		for ( int i = 0; i < allObjects.Length; ++i )
		{
			if ( allObjects[ i ].transform.parent == null )
			{
				// A networked game has no local countdown (InitGame), so its players are told here.
				if ( Game_Marbles.IsNetworked() )
				{
					allObjects[ i ].BroadcastMessage( "CountdownEntered", SendMessageOptions.DontRequireReceiver );
				}
				allObjects[ i ].BroadcastMessage( "StartGame", SendMessageOptions.DontRequireReceiver );
			}
		}

		// Nor the countdown's StartGame signal, which lets the marbles take input.
		if ( Game_Marbles.IsNetworked() )
		{
			Uno.SignalManager.Instance.EmitSignal( "StartGame" );
		}

		Uno.SignalManager.Instance.EmitSignal( "StartTimer" );
	}

	public static bool IsNetworked()
	{
		return ( NetworkingShim.Network.isClient || NetworkingShim.Network.isServer );
	}

	private void ENTRYPOINT_QUERY( GameObject o )
	{
		// Replies to the querying object with this GameObject. RequireReceiver makes Unity log an
		// error if that object has no handler.
		o.SendMessage( "ENTRYPOINT_RESPONSE", gameObject, SendMessageOptions.RequireReceiver );
	}
}
