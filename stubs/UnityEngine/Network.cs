// Engine stand-in (not the engine): the legacy networking API as a plain in-process version that
// lets the game's code run on one machine. No other machine and no address is reached: a host's
// registration is kept in this process's master-server list, RPCs are delivered by name to [RPC]
// receivers of this process (buffered ones again for a later peer), and the callbacks arrive as
// messages at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToAnotherServer = 16, InvalidPassword = 23 }
    public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2, RegistrationSucceeded = 3, HostListReceived = 4 }

    public struct NetworkPlayer
    {
        readonly int index;
        public NetworkPlayer(int index) { this.index = index; }
        public string ipAddress { get { return "127.0.0.1"; } }
        public int port { get { return 25000 + index; } }
        public string guid { get { return "peer-" + index; } }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
        public override int GetHashCode() { return index; }
        public override string ToString() { return index.ToString(); }
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender { get; internal set; }
        public double timestamp { get; internal set; }
        public NetworkView networkView { get; internal set; }
    }

    public sealed class HostData
    {
        public string gameType { get; internal set; }
        public string gameName { get; internal set; }
        public string comment { get; internal set; }
        public int connectedPlayers { get; internal set; }
        public int playerLimit { get; internal set; }
        public bool passwordProtected { get; internal set; }
        public string[] ip { get; internal set; }
        public int port { get; internal set; }
        internal string password;
    }

    public sealed class BitStream
    {
        readonly Queue<object> values;
        public BitStream(bool writing, Queue<object> values) { isWriting = writing; this.values = values; }
        public bool isWriting { get; private set; }
        public bool isReading { get { return !isWriting; } }
        void Serialize<T>(ref T value) { if (isWriting) values.Enqueue(value); else if (values.Count > 0) value = (T)values.Dequeue(); }
        public void Serialize(ref bool value) { Serialize<bool>(ref value); }
        public void Serialize(ref int value) { Serialize<int>(ref value); }
        public void Serialize(ref float value) { Serialize<float>(ref value); }
        public void Serialize(ref NetworkPlayer value) { Serialize<NetworkPlayer>(ref value); }
    }

    public sealed class NetworkView : Behaviour
    {
        internal NetworkPlayer owner;
        public bool isMine { get { return owner == Network.player; } }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            bool toSelf = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
            if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) Network.buffered.Add((this, name, args));
            if (toSelf) Network.Deliver(this, name, args);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (target == Network.player) Network.Deliver(this, name, args);
        }
    }

    public class Network
    {
        internal static readonly List<(NetworkView view, string name, object[] args)> buffered = new List<(NetworkView, string, object[])>();
        static readonly Queue<(string message, object[] args)> callbacks = new Queue<(string, object[])>();
        internal static NetworkMessageInfo CurrentInfo;

        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        public static string incomingPassword { get; set; } = "";
        public static bool isMessageQueueRunning { get; set; } = true;
        public static float sendRate { get; set; } = 15f;
        public static int connections { get; private set; }

        internal static void Reset()
        {
            buffered.Clear(); callbacks.Clear(); MasterServer.hosts.Clear();
            peerType = NetworkPeerType.Disconnected; player = new NetworkPlayer(0); incomingPassword = "";
        }

        public static bool HavePublicAddress() { return false; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            Network.connections = connections;
            peerType = NetworkPeerType.Server;
            player = new NetworkPlayer(0);
            Post("OnServerInitialized");
            return NetworkConnectionError.NoError;
        }

        /// <summary>Connects to a host of this process's master-server list; the host's password must match.</summary>
        public static NetworkConnectionError Connect(HostData host, string password)
        {
            if (host == null || !MasterServer.hosts.Contains(host)) { Post("OnFailedToConnect", NetworkConnectionError.ConnectionFailed); return NetworkConnectionError.NoError; }
            if ((host.password ?? "") != (password ?? "")) { Post("OnFailedToConnect", NetworkConnectionError.InvalidPassword); return NetworkConnectionError.NoError; }
            host.connectedPlayers++;
            peerType = NetworkPeerType.Client;
            player = new NetworkPlayer(host.connectedPlayers - 1);
            Post("OnConnectedToServer");
            foreach (var rpc in buffered.ToArray()) if (rpc.view) Deliver(rpc.view, rpc.name, rpc.args);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            bool wasClient = isClient;
            peerType = NetworkPeerType.Disconnected;
            buffered.Clear();
            if (wasClient) Post("OnDisconnectedFromServer");
        }

        public static void RemoveRPCs(NetworkPlayer playerToRemove) { buffered.RemoveAll(b => !b.view || b.view.owner == playerToRemove); }

        public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
                if (((NetworkView)o).owner == playerToDestroy && playerToDestroy != player) Object.Destroy(((NetworkView)o).gameObject);
        }

        public static void SetSendingEnabled(int group, bool enabled) { }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object made = Object.Instantiate(prefab, position, rotation);
            GameObject go = made as GameObject ?? (made as Component)?.gameObject;
            if (go != null)
            {
                NetworkView view = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
                view.owner = player;
                CurrentInfo = new NetworkMessageInfo { sender = player, networkView = view, timestamp = Time.time };
                Engine.CallWithArgs(go, "OnNetworkInstantiate", new object[] { CurrentInfo });
            }
            return made;
        }

        internal static void Deliver(NetworkView view, string name, object[] args)
        {
            if (!view || view.gameObject == null) return;
            CurrentInfo = new NetworkMessageInfo { sender = player, networkView = view, timestamp = Time.time };
            if (!Engine.CallWithArgs(view.gameObject, name, args ?? new object[0]))
                Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
        }

        internal static void Post(string message, params object[] args) { callbacks.Enqueue((message, args)); }

        /// <summary>Once a frame: the queued callbacks go to every live object, and each view's observed values are serialized.</summary>
        internal static void Pump()
        {
            while (isMessageQueueRunning && callbacks.Count > 0)
            {
                var cb = callbacks.Dequeue();
                foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
                    Engine.CallWithArgs((GameObject)o, cb.message, cb.args);
            }
            if (peerType == NetworkPeerType.Disconnected) return;
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
            {
                var view = (NetworkView)o;
                var values = new Queue<object>();
                CurrentInfo = new NetworkMessageInfo { sender = view.owner, networkView = view, timestamp = Time.time };
                Engine.CallWithArgs(view.gameObject, "OnSerializeNetworkView", new object[] { new BitStream(view.isMine, values), CurrentInfo });
            }
        }
    }

    public sealed class MasterServer
    {
        internal static readonly List<HostData> hosts = new List<HostData>();
        static string requestedType;
        static HostData registered;

        public static string ipAddress { get; set; } = "127.0.0.1";
        public static int port { get; set; } = 23466;
        public static bool dedicatedServer { get; set; }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer) { Network.Post("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer); return; }
            if (registered != null) hosts.Remove(registered);
            registered = new HostData
            {
                gameType = gameTypeName, gameName = gameName, comment = comment, connectedPlayers = 1,
                playerLimit = Network.connections + 1, password = Network.incomingPassword,
                passwordProtected = !string.IsNullOrEmpty(Network.incomingPassword),
                ip = new[] { "127.0.0.1" }, port = Network.player.port,
            };
            hosts.Add(registered);
            Network.Post("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
        }

        public static void UnregisterHost() { if (registered != null) hosts.Remove(registered); registered = null; }
        public static void RequestHostList(string gameTypeName) { requestedType = gameTypeName; Network.Post("OnMasterServerEvent", MasterServerEvent.HostListReceived); }
        public static HostData[] PollHostList() { return hosts.Where(h => h.gameType == requestedType).ToArray(); }
        public static void ClearHostList() { requestedType = null; }
    }
}
