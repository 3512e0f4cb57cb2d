using UnityEngine;

using Uno;

public class PlayerControllerRemote : MonoBehaviour
{
	NetworkingShim.NetworkView m_NetView;

	public GameObject m_RemoteProxyPrefab;
	
	[NetworkingShim.RPC]
	void RPC_SpawnNetworkProxyPlayer(int id, NetworkingShim.NetworkViewID netId, Vector3 position, Quaternion rotation)
	{
		var go = GameObject.Instantiate(m_RemoteProxyPrefab);
		go.transform.position = position;
		go.transform.rotation = rotation;

		// For example, id 0 gives "RemoteAvatar_1".
		go.name = "RemoteAvatar_" + (id+1);

		go.GetComponent<PlayerIndexer>().m_Index = id;

		var nv = go.GetComponent<NetworkingShim.NetworkView>();
		nv.viewID = netId;
		nv.enabled = true;
		// With gravity off, the proxy body is not pulled down by local physics.
		go.GetComponent<Rigidbody>().useGravity = false;
	}
}
