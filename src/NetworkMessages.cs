/*
 * Writes each networking callback it receives to the Unity console, with the argument's text where
 * one is passed.
 */
using UnityEngine;

public class NetworkMessages : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		
	}

    void OnConnectedToServer()
    {
        // Every handler returns at once while the component is disabled, so nothing is logged in
        // that state.
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnConnectedToServer()");
    }

    /// <summary>
    /// info is logged through its ToString, so the text depends on how that type formats itself.
    /// </summary>
    void OnDisconnectedFromServer(NetworkingShim.NetworkDisconnection info)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnDisconnectedFromServer() => " + info.ToString());
    }

    void OnFailedToConnect(NetworkingShim.NetworkConnectionError error)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnFailedToConnect() => " + error.ToString());
    }

    void OnNetworkInstantiate(NetworkingShim.NetworkMessageInfo info)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnNetworkInstantiate() => " + info.ToString());
    }

    void OnPlayerConnected(NetworkingShim.NetworkPlayer player)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnPlayerConnected() => " + player.ToString());
    }

    void OnPlayerDisconnected(NetworkingShim.NetworkPlayer player)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnPlayerDisconnected() => " + player.ToString());
    }

    /// <summary>
    /// Only the call itself is logged. The stream and message info are not read or written.
    /// </summary>
    void OnSerializeNetworkView(NetworkingShim.BitStream stream, NetworkingShim.NetworkMessageInfo info)
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnSerializeNetworkView()");
    }

    void OnServerInitialized()
    {
        if (!enabled)
        {
            return;
        }

        Debug.Log("OnServerInitialized()");
    }
}
