/*
 * Runs one local player. It registers itself in a static table keyed by its PlayerIndexer index so
 * other code can Fetch it, spawns its avatar at a spawn point, tracks coins and race time, and
 * forwards end and reset messages to its state machines. PlayerManager_Marbles broadcasts
 * PostAwake after setting the index, color and starting spawn point, and registration and naming
 * rely on that order. A spawn is requested through SpawnPoint.QueueSpawn and completed in
 * SpawnedCallback. Update spawns whenever m_Respawn is set and no avatar exists.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Uno;

using TiltFive;

public class PlayerController : MonoBehaviour
{
	private delegate void DelayFunc();

	/// <summary>
	/// Static table shared by all players and keyed by index; it is created on first use by either
	/// Register or Fetch, and a later registration at the same index replaces the earlier one.
	/// </summary>
	static Dictionary<int, PlayerController> s_PlayerControllers;

	public PlayerIndexer m_PlayerIndex;
	public MarbleMovement m_Movement;
	public PlayerCamera m_PlayerCamera;
	public HUDLayers m_PlayerHud;

	NetworkingShim.NetworkView m_NetView;

	public GameObject m_SpawnedAvatarObject;
	public GameObject m_SpawnedAvatarObject2;

	// static variables
	public string m_PlayerName;
	public Color m_PlayerColor;
	public Texture2D m_PlayerTexture;
	public GameObject m_AvatarPrefab;
	public SpawnPoint m_StartingSpawnPoint;

	public GameObject m_FxAvatarDeathPrefab;
	public GameObject m_FxAvatarRevivePrefab;

	// for networking
	NetworkingShim.NetworkViewID m_AvatarNetId;
	
	// dynamic variables
	public int m_Coins;
	public float m_Time;


	public CustomLorvavioScript.MirrorTransformPos mirrorTransformPos;
	public CustomLorvavioScript.LookAtTransform lookAtTransform;
	public GameObject itemSpawned;


	SpawnPoint m_ActualSpawnPoint;

	bool m_Respawn;
	bool m_TriggerCoinPenalty;

	static void Register(PlayerController player)
	{
		if (s_PlayerControllers == null)
		{
			s_PlayerControllers = new Dictionary<int, PlayerController>();
		}

		PlayerIndexer pi;
		// A controller without a PlayerIndexer on its own object is never registered, so Fetch
		// cannot find it.
		if (player.TryGetComponent(out pi))
		{
			s_PlayerControllers[ pi.m_Index ] = player;
		}
	}

	public static PlayerController Fetch(GameObject o)
	{
		// Avatars get their owner's index copied in SpawnedCallback, so passing an avatar object
		// here returns the owning controller.
		var pi = o.GetComponent<PlayerIndexer>();
		if (pi == null)
			return null;

		return PlayerController.Fetch( pi.m_Index );
	}

	public static PlayerController Fetch(int index)
	{
		if (s_PlayerControllers == null)
		{
			s_PlayerControllers = new Dictionary<int, PlayerController>();
		}

		PlayerController pc = null;
		s_PlayerControllers.TryGetValue(index, out pc);
		return pc;
	}

	void Awake()
	{
		if(m_PlayerIndex == null)
		{
			m_PlayerIndex = GetComponent<PlayerIndexer>();
		}

		if(m_Movement == null)
		{
			m_Movement = GetComponent<MarbleMovement>();
		}

		// Takes the first match, including inactive children and this object itself.
		var cams = GetComponentsInChildren<PlayerCamera>(true);
		if (cams.Length > 0)
			m_PlayerCamera = cams[0];

		var huds = GetComponentsInChildren<HUDLayers>(true);
		if (huds.Length > 0)
			m_PlayerHud = huds[0];

		if (m_NetView == null)
		{
			m_NetView = GetComponent<NetworkingShim.NetworkView>();
		}
	}

	void PostAwake()
	{
		Register(this);

		// The index is zero-based, so index 0 is named "Player_1"; the name is later used as the
		// avatar's name prefix.
		m_PlayerName = string.Format("Player_{0}", m_PlayerIndex.m_Index+1);
		
		m_ActualSpawnPoint = m_StartingSpawnPoint;
	}

	void Update()
	{
		// the race time runs until this player finishes
		if (!m_Finished)
			m_Time = Game_Marbles.time;

		// respawn if we should and don't already have an avatar
		if (m_SpawnedAvatarObject == null  &&  m_Respawn)
		{
			// Spawn clears m_Respawn, so a request is queued only once rather than every frame
			// while the avatar is pending.
			Spawn();
		}

		// if we have an avatar, and the Back button is pressed, kill it
		if (m_PlayerIndex.m_Index >= 0  &&  m_PlayerIndex.m_Index < InControl.InputManager.Devices.Count)
		{
			// The input device is picked by the player's index into InControl's device list, and
			// button 4 is treated as the back button.
			var device = InControl.InputManager.Devices[m_PlayerIndex.m_Index];
			if (device != null  &&  device.Buttons[4].IsPressed)
			{
				if (m_SpawnedAvatarObject != null)
				{
					// Restart runs only while an avatar exists, so holding the button restarts
					// again each time a new avatar appears.
					Restart();
				}
			}
		}
	}

	void Restart()
	{
		// Clearing m_Finished lets Update resume copying the global time into m_Time, so the zero
		// set below lasts only until the next frame.
		m_Finished = false;

		KillAvatar();

		m_ActualSpawnPoint = m_StartingSpawnPoint;
		m_Respawn = true;

		// Each restart puts the coin count back to 100.
		m_Coins = 100;
		m_TriggerCoinPenalty = false;

		m_Movement.enabled = true;
		m_Time = 0;
	}

	public void Spawn()
	{
		if(m_ActualSpawnPoint == null)
			return;

		// This controller is passed as the user data and cast back in SpawnedCallback.
		m_ActualSpawnPoint.QueueSpawn(m_AvatarPrefab, SpawnedCallback, this);
		m_Respawn = false;
		

		if (restartDelay != null)
			StopCoroutine(restartDelay);
	}

	void SpawnedCallback(GameObject spawnedObject, object userData)
	{
		if (spawnedObject == null)
		{
			return;
		}

		var source = (PlayerController)userData;
		if (source == null)
		{
			return;
		}

		spawnedObject.name = source.m_PlayerName + "_Avatar";

		var pi = spawnedObject.GetComponent<PlayerIndexer>();
		// Copying the index lets Fetch and SetMeshTexture resolve the avatar to this player.
		pi.m_Index = source.m_PlayerIndex.m_Index;

		NetworkingShim.NetworkView networkView;
		if (spawnedObject.TryGetComponent(out networkView))
		{
			// This uses the view id allocated in CountdownEntered, so the avatar keeps one id
			// across respawns until the next countdown.
			networkView.viewID = source.m_AvatarNetId;
			networkView.enabled = true;
		}
		

		itemSpawned = spawnedObject;
		// mirrorTransformPos must be assigned, because it is dereferenced without a check.
		mirrorTransformPos.toFollow = itemSpawned.transform;

		spawnedObject.BroadcastMessage("PostAwake", null, SendMessageOptions.DontRequireReceiver);

		// The T5 player enum is offset by one from the zero-based index: index 0 is sent as
		// (PlayerIndex)1.
		T5_PlayerSpawnEvent tMessage = new T5_PlayerSpawnEvent((PlayerIndex)(pi.m_Index + 1), spawnedObject, false);		

		Uno.SignalManager.Instance.EmitSignal<T5_PlayerSpawnEvent>("T5PlayerSpawnEvent", tMessage);
		// Once this is set, Update stops requesting spawns until the avatar is gone again.
		source.m_SpawnedAvatarObject = spawnedObject;

		if (Game_Marbles.IsNetworked())
		{
			// Other peers receive the index, the view id and the spawn pose.
			source.m_NetView.RPC("RPC_SpawnNetworkProxyPlayer",
				NetworkingShim.RPCMode.Others, pi.m_Index, source.m_AvatarNetId, spawnedObject.transform.position,
				spawnedObject.transform.rotation);
		}
		
	}

	[NetworkingShim.RPC]
	void RPC_SpawnNetworkProxyPlayer(int index, NetworkingShim.NetworkViewID netId, Vector3 pos, Quaternion rot)
	{
		// On this object the RPC only logs an error; PlayerControllerRemote has a method with the
		// same signature that builds the proxy.
		Debug.LogError("THIS SHOULD NOT BE CALLED!!!!");
	}

	// ========================================
	// Set where this player will spawn
	//
	public void SetSpawnPoint(SpawnPoint point)
	{
		// The next Spawn uses this point until ResetSpawn or Restart puts back the starting point.
		m_ActualSpawnPoint = point;
	}

	public void ResetSpawn()
	{
		m_ActualSpawnPoint = m_StartingSpawnPoint;
	}

	// ========================================
	// Notification that the countdown is done and we can start transmitting
	//
	public void CountdownEntered()
	{
		// Setting the flag lets Update spawn on the next frame.
		m_Respawn = true;
		if (Game_Marbles.IsNetworked())
		{
			m_AvatarNetId = NetworkingShim.Network.AllocateViewID();
		}
	}

	// ========================================
	// Kill off the existing avatar ( if we have one )
	//
	public void KillAvatar()
	{
		m_TriggerCoinPenalty = true;

		if (m_FxAvatarDeathPrefab != null)
		{
			var fx = GameObject.Instantiate(m_FxAvatarDeathPrefab);
			// Callers must ensure an avatar exists, because its transform is read without a null
			// check.
			fx.transform.position = m_SpawnedAvatarObject.transform.position;
		}

		if (Game_Marbles.IsNetworked())
		{
			// In the networked branch, m_SpawnedAvatarObject is not cleared here.
			NetworkingShim.NetworkView networkView = m_SpawnedAvatarObject.GetComponent<NetworkingShim.NetworkView>();
			NetworkingShim.Network.RemoveRPCs(networkView.viewID);
			NetworkingShim.Network.Destroy(networkView.viewID);
		}
		else
		{
			Destroy(m_SpawnedAvatarObject);
			m_SpawnedAvatarObject = null;
		}

		m_Respawn = true;
	}

	// ========================================
	// Called when we cross the finish line
	//
	bool m_Finished = false;
	public void FinishLine()
	{
		// The three signals are emitted in this order before movement stops.
		Uno.SignalManager.Instance.EmitSignal("StopTimer");
		Uno.SignalManager.Instance.EmitSignal("GameOver");
		Uno.SignalManager.Instance.EmitSignal("ExitGame");

		m_Movement.enabled = false;
		// The avatar must have a Rigidbody; zeroing its velocity and freezing every axis pins the
		// marble where it crossed the line.
		m_SpawnedAvatarObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		m_SpawnedAvatarObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

		// This stops Update from advancing m_Time, which keeps the finish time for the end screen.
		m_Finished = true;
	}

	// ========================================
	// Wait the given amount of time, then execute the given function
	//
	IEnumerator restartDelay;
	IEnumerator CODelay(float delay, DelayFunc fn)
	{
		// wait a bit
		yield return new WaitForSeconds(delay);
		// With a null function the coroutine only waits.
		if (fn != null)
			fn();
	}

	public void EndGame()
	{
		// disallow new avatars
		m_Respawn = false;
		var tifsms = GetComponents<TIFSM>();
		foreach(var fsm in tifsms)
		{
			// Every TIFSM on this object receives the message; EndGame_TIFSM moves to its end
			// screen on it.
			fsm.ProcessMessage("EndGame");
		}
	}

	public void ResetGame()
	{
		Debug.Log("Reset Game");
		foreach(var fsm in GetComponents<TIFSM>())
		{
			// This only messages the state machines; coins, time and spawning are not touched
			// here.
			fsm.ProcessMessage("ResetGame");
		}
	}
}
