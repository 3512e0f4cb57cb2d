// Stand-in for the NetworkingShim value types (the game's layer over Unity's legacy networking):
// plain data; nothing here ever opens a connection.
using System;

namespace NetworkingShim
{
    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

    /// <summary>Marks a method that NetworkView.RPC may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPCAttribute : Attribute { }

    public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    public enum NetworkConnectionError { NoError, ConnectionFailed, AlreadyConnectedToServer, InvalidPassword, TooManyConnectedPlayers, CreateSocketOrThreadFailure }

    public enum ConnectionTesterStatus
    {
        Error = -2,
        Undetermined = -1,
        PublicIPIsConnectable = 0,
        PublicIPPortBlocked = 1,
        PublicIPNoServerStarted = 2,
        LimitedNATPunchthroughPortRestricted = 3,
        LimitedNATPunchthroughSymmetric = 4,
        NATpunchthroughFullCone = 5,
        NATpunchthroughAddressRestrictedCone = 6,
    }

    /// <summary>Identifies one NetworkView across peers. The default value is unassigned.</summary>
    public struct NetworkViewID : IEquatable<NetworkViewID>
    {
        readonly int id;

        internal NetworkViewID(int id) { this.id = id; }

        public static NetworkViewID unassigned => default;

        public bool Equals(NetworkViewID other) => id == other.id;
        public override bool Equals(object obj) => obj is NetworkViewID other && Equals(other);
        public override int GetHashCode() => id;
        public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.id == b.id;
        public static bool operator !=(NetworkViewID a, NetworkViewID b) => a.id != b.id;
        public override string ToString() => id == 0 ? "ViewID unassigned" : "ViewID " + id;
    }

    public struct NetworkPlayer
    {
        public string ipAddress;
        public int port;

        public NetworkPlayer(string ip, int port)
        {
            ipAddress = ip;
            this.port = port;
        }

        public override string ToString() => ipAddress + ":" + port;
    }

    public struct NetworkMessageInfo
    {
        public double timestamp;
        public NetworkPlayer sender;
        public NetworkView networkView;

        public override string ToString() => "NetworkMessageInfo(" + sender + " at " + timestamp + ")";
    }

    /// <summary>State-synchronization stream; with no peers nothing is ever serialized.</summary>
    public class BitStream
    {
        public bool isReading { get; internal set; }
        public bool isWriting { get; internal set; }
    }

    /// <summary>A hosted game as a master server would list it.</summary>
    public class HostData
    {
        public string comment = "";
        public int connectedPlayers;
        public string gameName = "";
        public string gameType = "";
        public string[] ip = new string[0];
        public bool passwordProtected;
        public int playerLimit;
        public int port;
        public bool useNat;
    }
}
