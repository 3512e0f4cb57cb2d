/*
 * A collectible that registers with CoinManager under its localId. When a player touches it, it
 * adds one to that player's coin count and spawns the shared capture effect. It then removes
 * itself, through the network when the game is networked and locally otherwise.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public int localId;

    private NetworkingShim.NetworkView m_NetView;

    void Awake()
    {
        m_NetView = GetComponent<NetworkingShim.NetworkView>();
        if (m_NetView != null)
        {
            // Turns off state synchronization and clears the observed component so the view
            // carries no state stream; CoinManager assigns its view ID later.
            m_NetView.stateSynchronization = NetworkingShim.NetworkStateSynchronization.Off;
            m_NetView.observed = null;
        }
    }

    void Start()
    {
        CoinManager.Register(localId, this);
    }

    void Reset()
    {
    }

    void OnCollisionEnter(Collision c)
    {
        PlayerController pc = PlayerController.Fetch(c.gameObject);
        if (pc == null)
            return;
        
        pc.m_Coins++;

        GameObject fxCapturePrefab = CoinManager.GetFxCoinCapturePrefab();
        if (fxCapturePrefab != null)
        {
            GameObject instance = Instantiate(fxCapturePrefab);
            instance.transform.position = transform.position;
        }

        if (Game_Marbles.IsNetworked())
        {
            // Clears this view's buffered RPCs first, then destroys the coin on all peers through
            // the network.
            NetworkingShim.Network.RemoveRPCs(m_NetView.viewID);
            NetworkingShim.Network.Destroy(m_NetView.viewID);
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
