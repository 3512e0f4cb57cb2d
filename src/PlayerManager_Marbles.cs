/*
 * Sets up the local players at game start. It checks that every model in m_players exists, picks a
 * player count, activates only the spawn-point set for that count, and configures each
 * PlayerController. The parameterless Init uses the lobby's desired count capped at
 * m_players.Length and creates every controller. The JSON overload uses all of m_players and
 * creates none itself. ServerSyncPlayerControllers and its RPC create only the controller at
 * m_LocalPlayerIndex. CreatePlayerController sets the index, color, texture and spawn point before
 * broadcasting PostAwake.
 */
using UnityEngine;
using SimpleJSON;

public class PlayerManager_Marbles : MonoBehaviour
{
	public GameObject[] m_players;

	public Transform m_SpawnRoot;
	public GameObject[] m_SpawnSets;

	public Color[] m_PlayerColors;
	public Texture2D[] m_PlayerTextures;

	int m_LocalPlayerIndex;
	int m_NumPlayers;

	public GameObject[] m_PlayerControllers;

	NetworkingShim.NetworkView m_NetView;

    void Awake()
    {
		if (m_NetView == null)
		{
			m_NetView = GetComponent<NetworkingShim.NetworkView>();
		}
    }

    public bool Init()
	{
		// return if we don't have enough models, for some reason
		for (int i=0; i<m_players.Length; ++i)
		{
			if (m_players[i] == null)
				return false;
		}

		m_LocalPlayerIndex = 0;
		// Example: a lobby count of 4 with 2 models gives 2. m_SpawnSets needs at least that many
		// entries, and a count of 0 would index -1 below.
		m_NumPlayers = Mathf.Min((int)MultiglassesLobby.desiredPlayerCount, m_players.Length);

		m_PlayerControllers = new GameObject[m_NumPlayers];

		// initialize the appropriate SpawnPoint set
		for (int i=0; i<m_SpawnSets.Length; ++i)
		{
			// Every set is turned off first, so only the one matching the player count stays
			// active.
			m_SpawnSets[i].SetActive(false);
		}

		// NB: -1 b/c array is zero-indexed
		m_SpawnSets[m_NumPlayers-1].SetActive(true);

        for (int i=0; i < m_NumPlayers; ++i)
        {
            CreatePlayerController(i);
        }

		return true;
	}

	public bool Init(JSONNode gameConfig)
	{

		// return if we don't have enough models, for some reason
		for (int i=0; i<m_players.Length; ++i)
		{
			if (m_players[i] == null)
				return false;
		}

		var numPlayers = m_players.Length;
		var localPlayerIdx = 0;

		Debug.Log("PlayerManager.Init() = " + localPlayerIdx + ", " + numPlayers);

		m_LocalPlayerIndex = localPlayerIdx;
		m_NumPlayers = numPlayers;

		m_PlayerControllers = new GameObject[numPlayers];

		// initialize the appropriate SpawnPoint set
		for (int i=0; i<m_SpawnSets.Length; ++i)
		{
			m_SpawnSets[i].SetActive(false);
		}

		// NB: -1 b/c array is zero-indexed
		m_SpawnSets[numPlayers-1].SetActive(true);
		
		return true;
	}

	public void ServerSyncPlayerControllers()
	{
		LocalSyncPlayerControllers();
		// The calling peer creates its controller first, then asks the others to do the same.
		m_NetView.RPC("RPC_SyncPlayerControllers", NetworkingShim.RPCMode.Others);
	}

	[NetworkingShim.RPC]
	void RPC_SyncPlayerControllers()
	{
		LocalSyncPlayerControllers();
	}

	void LocalSyncPlayerControllers()
	{
		CreatePlayerController(m_LocalPlayerIndex);
	}

	bool CreatePlayerController(int playerIndex)
	{
        Debug.Log("CreatePlayerController: " + playerIndex);

		var go = m_players[playerIndex];
		// The player is parked 1000 units above the spawn root until an avatar is spawned at its
		// spawn point.
		go.transform.parent = m_SpawnRoot;
		go.transform.localPosition = Vector3.up  *  1000f;

		PlayerController player = go.GetComponentsInChildren<PlayerController>(true)[0];

		// find my SpawnPoint
		SpawnPoint mySpawnPoint = null;
		// Spawn points are taken from the set for the current count, which must be the set
		// activated in Init.
		var spawnSet = m_SpawnSets[m_NumPlayers - 1];
		var spawnPoints = spawnSet.GetComponentsInChildren<SpawnPoint>();
		foreach(var point in spawnPoints)
		{
			// The last matching point wins. If none matches, the starting spawn point stays null
			// and PlayerController.Spawn does nothing.
			if (point.m_PlayerIndex == playerIndex)
			{
				mySpawnPoint = point;
			}
		}

		// alright, let's roll!!!
		player.m_PlayerIndex.m_Index = playerIndex;
		// The color and texture arrays are indexed by player index, so they need an entry for
		// every player.
		player.m_PlayerColor = m_PlayerColors[playerIndex];
		player.m_PlayerTexture = m_PlayerTextures[playerIndex];
		
		player.m_StartingSpawnPoint = mySpawnPoint;

		player.BroadcastMessage("PostAwake", null, SendMessageOptions.DontRequireReceiver);

		return true;
	}
}
