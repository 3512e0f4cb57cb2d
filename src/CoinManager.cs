/*
 * Keeps a static map from each coin's localId to its Coin and hands out network view IDs.
 * SyncCoins allocates one ID per registered coin, applies it locally and sends it to others by
 * RPC; clients apply it through the same lookup. The last CoinManager to run Awake serves the
 * capture effect prefab.
 */
using NetworkingShim;
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    private static Dictionary<int, Coin> s_Coins;
    private static CoinManager s_Instance;

    private NetworkingShim.NetworkView m_NetView;
    public GameObject m_FxCoinCapturePrefab;

    void Awake()
    {
        s_Instance = this;
        if (m_NetView == null)
            m_NetView = GetComponent<NetworkingShim.NetworkView>();
    }

    void OnDestroy()
    {
        // The map is static and so outlives this component; clearing it here drops every
        // registered coin.
        if (s_Coins != null)
            s_Coins.Clear();
    }

    public static void Register(int id, Coin c)
    {
        if (s_Coins == null)
            s_Coins = new Dictionary<int, Coin>();
        // When an id is registered twice, the first coin is kept and later ones are ignored.
        if (!s_Coins.ContainsKey(id))
            s_Coins.Add(id, c);
    }

    public void SyncCoins()
    {
        foreach (KeyValuePair<int, Coin> kvp in s_Coins)
        {
            int localId = kvp.Key;

            NetworkViewID netId = Network.AllocateViewID();
            LocalSyncCoin(localId, netId);
            // Sends both the localId and the newly allocated ID, so every peer binds the same coin
            // to the same view ID.
            m_NetView.RPC("RPC_SyncCoin", RPCMode.Others, localId, netId);
        }
    }

    [RPC]
    private void RPC_SyncCoin(int id, NetworkViewID netId)
    {
        // Should ignore on the server where it initiated
        if (Network.isServer)
            return;

        LocalSyncCoin(id, netId);
    }

    private void LocalSyncCoin(int id, NetworkViewID netId)
    {
        if (s_Coins == null)
            return;

        Coin c = null;
        // Find the matching Coin and assign its viewId
        if (s_Coins.TryGetValue(id, out c))
        {
            // The coin uses the viewID assigned here when it calls RemoveRPCs and Destroy on
            // pickup.
            NetworkView nv = c.GetComponent<NetworkView>();
            nv.viewID = netId;

            nv.enabled = true;
        }
    }

    public static GameObject GetFxCoinCapturePrefab()
    {
        // Reads from whichever CoinManager last ran Awake; before one has, s_Instance is null.
        return s_Instance.m_FxCoinCapturePrefab;
    }

}
