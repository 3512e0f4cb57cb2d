using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_STANDALONE || UNITY_WSA || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_NACL || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WINRT || UNITY_WEBGL || UNITY_PSP2
using SimpleJSON;
using System.Net.NetworkInformation;

namespace PellaRen {
    public class PellaRenUtils
    {

        public enum ExternalConnectivityResult
        {
            None        = 0,
            Full        = 1,
            Full_NAT    = 2,
            Partial     = 3
        }

        public static ExternalConnectivityResult TestExternalConnectivity()
        {
            // Requires a connection open to any port at the external network address
            NetworkingShim.ConnectionTesterStatus natStatus = NetworkingShim.Network.TestConnectionNAT();

            switch (natStatus)
            {
                // Error conditions
                case NetworkingShim.ConnectionTesterStatus.Error:
                case NetworkingShim.ConnectionTesterStatus.Undetermined:
                case NetworkingShim.ConnectionTesterStatus.PublicIPPortBlocked:
                case NetworkingShim.ConnectionTesterStatus.PublicIPNoServerStarted:
                    return ExternalConnectivityResult.None;

                // Direct connection possible
                case NetworkingShim.ConnectionTesterStatus.PublicIPIsConnectable:
                    return ExternalConnectivityResult.Full;

                // NAT may be blocking certain types of connections
                case NetworkingShim.ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                case NetworkingShim.ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                    return ExternalConnectivityResult.Partial;

                case NetworkingShim.ConnectionTesterStatus.NATpunchthroughFullCone:
                case NetworkingShim.ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
                    return ExternalConnectivityResult.Full;

                default:
                    return ExternalConnectivityResult.None;
            }

        }

        public static string[] GetLocalIPv4()
        {
            List<string> ipv4Addresses = new List<string>();
            foreach(NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                if(item.OperationalStatus == OperationalStatus.Up)
                {
                    foreach(UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                    {
                        if(ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ipv4Addresses.Add(ip.Address.ToString());
                        }
                    }
                }
            }
            return ipv4Addresses.ToArray();
        }

        #region Network Shim helper functions
        public static string ToJson(NetworkingShim.HostData hostData)
        {
            JSONClass obj = new JSONClass() {
                { "comment",            new JSONData(hostData.comment)          },
                { "connectedPlayers",   new JSONData(hostData.connectedPlayers) },
                { "gameName",           new JSONData(hostData.gameName)         },
                { "gameType",           new JSONData(hostData.gameType)         },
            };

            JSONArray ips = new JSONArray();
            for (int i = 0; i < hostData.ip.Length; ++i)
            {
                JSONData ip = new JSONData(hostData.ip[i]);
                ips.Add(ip);
            }

            obj.Add("ip", ips);
            obj.Add("passwordProtected", new JSONData(hostData.passwordProtected));
            obj.Add("playerLimit", new JSONData(hostData.playerLimit));
            obj.Add("port", new JSONData(hostData.port));
            obj.Add("useNat", new JSONData(hostData.useNat));
            return obj.ToString();
        }

        public static bool FromJson(string s, ref NetworkingShim.HostData oHostData)
        {
            JSONNode node = JSON.Parse(s);
            if (node == null)
            {
                return false;
            }

            string comment = node["comment"].Value;
            int connectedPlayers = node["connectedPlayers"].AsInt;
            string gameName = node["gameName"].Value;
            string gameType = node["gameType"].Value;

            JSONArray ips = node["ip"].AsArray;
            string[] ip = new string[ips.Count];
            for (int i = 0; i < ip.Length; ++i)
            {
                ip[i] = ips[i];
            }

            bool passwordProtected = node["passwordProtected"].AsBool;
            int playerLimit = node["playerLimit"].AsInt;
            int port = node["port"].AsInt;
            bool useNat = node["useNat"].AsBool;

            oHostData.comment = comment;
            oHostData.connectedPlayers = connectedPlayers;
            oHostData.gameName = gameName;
            oHostData.gameType = gameType;
            oHostData.ip = ip;
            oHostData.passwordProtected = passwordProtected;
            oHostData.playerLimit = playerLimit;
            oHostData.port = port;
            oHostData.useNat = useNat;

            return true;
        }

        public static string ToJson(NetworkingShim.NetworkPlayer player)
        {
            JSONClass obj = new JSONClass() {
                { "ip", new JSONData(player.ipAddress) },
                { "port", new JSONData(player.port) }
            };
            return obj.ToString();
        }

        public static bool FromJson(string s, ref NetworkingShim.NetworkPlayer oPlayer)
        {
            JSONNode node = JSON.Parse(s);
            if (node == null)
            {
                return false;
            }

            string ip = node["ip"].Value;
            int port = node["port"].AsInt;
            oPlayer = new NetworkingShim.NetworkPlayer(ip, port);

            return true;
        }
        #endregion

        #region Unity helper functions
        public static string ToJson(Color color)
        {
            JSONClass obj = new JSONClass() {
                { "r", new JSONData(color.r) },
                { "g", new JSONData(color.g) },
                { "b", new JSONData(color.b) },
                { "a", new JSONData(color.a) }
            };

            return obj.ToString();
        }

        public static bool FromJson(string s, ref Color oColor)
        {
            JSONNode node = JSON.Parse(s);
            if (node == null)
            {
                return false;
            }

            float r = node["r"].AsFloat;
            float g = node["g"].AsFloat;
            float b = node["b"].AsFloat;
            float a = node["a"].AsFloat;

            oColor = new Color(r, g, b, a);
            return true;
        }
        #endregion

    }
}
#endif // UNITY_EDITOR || UNITY_STANDALONE || UNITY_WSA || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_NACL || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WINRT || UNITY_WEBGL || UNITY_PSP2
