/*
 * Keeps a static table of SpinnerSync objects keyed by their local id. SyncSpinners allocates a
 * new network view id for each spinner, enables that spinner's network view locally and sends the
 * same id pairing to the other peers. Receivers apply the pairing through RPC_SyncSpinner, but a
 * server ignores it. Local ids must match across peers for each pairing to reach the same spinner.
 */
using System.Collections.Generic;

using UnityEngine;

public class SpinnerManager : MonoBehaviour
{
	static Dictionary<int, SpinnerSync> s_Spinners;
	static SpinnerManager s_Instance;

	NetworkingShim.NetworkView m_NetView;

	void Awake()
	{
		// The most recent Awake sets the instance.
		s_Instance = this;

		if (m_NetView == null)
		{
			m_NetView = GetComponent<NetworkingShim.NetworkView>();
		}
	}

	void OnDestroy()
	{
		// The table is emptied but kept, so spinners in a later scene register into the same
		// dictionary.
		if (s_Spinners != null)
			s_Spinners.Clear();
	}

	public static void Register(int id, SpinnerSync c)
	{
		if (s_Spinners == null)
		{
			s_Spinners = new Dictionary<int, SpinnerSync>();
		}
		// Add throws on a duplicate id, for example two spinners both left at the default -1.
		s_Spinners.Add(id, c);
	}

	public void SyncSpinners()
	{
		if (s_Spinners == null)
			return;

		foreach(var kvp in s_Spinners)
		{
			var id = kvp.Key;
			var netId = NetworkingShim.Network.AllocateViewID();
			LocalSyncSpinner(id, netId);
			// The spinner id and its new view id are sent for each spinner.
			m_NetView.RPC("RPC_SyncSpinner", NetworkingShim.RPCMode.Others, id, netId);
		}
	}
	
	[NetworkingShim.RPC]
	void RPC_SyncSpinner(int id, NetworkingShim.NetworkViewID netId)
	{
		// The server skips the RPC here.
		if (NetworkingShim.Network.isServer)
			return;

		LocalSyncSpinner(id, netId);
	}

	void LocalSyncSpinner(int id, NetworkingShim.NetworkViewID netId)
	{
		if (s_Spinners == null)
			return;
	
		SpinnerSync sync = null;
		// An id with no registered spinner is ignored.
		if(s_Spinners.TryGetValue(id, out sync))
		{
			var nv = sync.GetComponent<NetworkingShim.NetworkView>();
			nv.viewID = netId;
			nv.enabled = true;
		}
	}
}
