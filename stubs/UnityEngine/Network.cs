// Engine stand-in (not the engine): the legacy networking API as a plain in-process version that
// lets the game's code run on one machine. No other machine and no address is reached. The server
// and the peers that join it all live in this process: a host's registration is kept in this
// process's master-server list and listed to a request for its game type; a connection to a listed
// host joins it as a new peer; an RPC is delivered by name to the [RPC] receivers of its view once
// for each peer that it reaches, with Network.player and NetworkMessageInfo.sender set as on that
// peer (buffered ones again for a later peer); the connection callbacks arrive as messages at the
// next frame; Network.Instantiate makes the object for the instantiating peer and a copy for each
// other peer; and once a frame OnSerializeNetworkView carries what the owner's copy writes to the
// other copies, which read it.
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
        /// <summary>Its first six characters differ from peer to peer.</summary>
        public string guid { get { return index.ToString("D6") + "000000"; } }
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
        internal BitStream(bool writing, Queue<object> values) { isWriting = writing; this.values = values; }
        public bool isWriting { get; private set; }
        void Serialize<T>(ref T value) { if (isWriting) values.Enqueue(value); else if (values.Count > 0) value = (T)values.Dequeue(); }
        public void Serialize(ref bool value) { Serialize<bool>(ref value); }
        public void Serialize(ref int value) { Serialize<int>(ref value); }
        public void Serialize(ref NetworkPlayer value) { Serialize<NetworkPlayer>(ref value); }
    }

    public sealed class NetworkView : Behaviour
    {
        static int nextViewID = 1;
        /// <summary>Each view gets its own id, never copied by Instantiate; Network.Instantiate shares it with the object's copies on the other peers.</summary>
        [NonSerialized] internal int viewID = nextViewID++;
        /// <summary>The peer that instantiated the object, and the peer whose copy this is.</summary>
        internal NetworkPlayer owner, viewer;
        internal bool placed;

        NetworkPlayer Viewer { get { return placed ? viewer : Network.player; } }
        public bool isMine { get { return !placed || owner == viewer; } }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            NetworkPlayer self = Network.player;
            var targets = new List<NetworkPlayer>();
            if (mode == RPCMode.Server) targets.Add(Network.ServerPlayer);
            else
            {
                if (mode == RPCMode.All || mode == RPCMode.AllBuffered) targets.Add(self);
                targets.AddRange(Network.AllPeers().Where(p => p != self));
            }
            if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) Network.buffered.Add((this, name, args, self));
            foreach (NetworkPlayer target in targets) Network.Deliver(this, name, args, self, target);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (Network.AllPeers().Contains(target)) Network.Deliver(this, name, args, Network.player, target);
        }
    }

    public class Network
    {
        internal static readonly List<(NetworkView view, string name, object[] args, NetworkPlayer sender)> buffered = new List<(NetworkView, string, object[], NetworkPlayer)>();
        static readonly Queue<(string message, object[] args, NetworkPlayer asPeer)> callbacks = new Queue<(string, object[], NetworkPlayer)>();
        static readonly List<NetworkPlayer> peers = new List<NetworkPlayer>();
        static NetworkPlayer? localClient;
        static int nextPeer;
        internal static NetworkMessageInfo CurrentInfo;

        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        public static string incomingPassword { get; set; } = "";
        public static bool isMessageQueueRunning { get; set; } = true;
        public static float sendRate { get { return 15f; } }
        internal static int connections;
        internal static NetworkPlayer ServerPlayer { get { return new NetworkPlayer(0); } }

        internal static void Reset()
        {
            buffered.Clear(); callbacks.Clear(); peers.Clear(); localClient = null; MasterServer.Reset();
            peerType = NetworkPeerType.Disconnected; player = ServerPlayer; nextPeer = 1; incomingPassword = "";
            isMessageQueueRunning = true;
        }

        /// <summary>The server and every peer connected to it, all in this process.</summary>
        internal static List<NetworkPlayer> AllPeers()
        {
            var all = new List<NetworkPlayer>();
            if (peerType != NetworkPeerType.Disconnected) all.Add(ServerPlayer);
            all.AddRange(peers);
            if (localClient.HasValue) all.Add(localClient.Value);
            return all;
        }

        public static bool HavePublicAddress() { return false; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            Network.connections = connections;
            peers.Clear();
            peerType = NetworkPeerType.Server;
            player = ServerPlayer;
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Joins a host of this process's master-server list as a new peer; the host's password must
        /// match. A server of this process that connects to its own host adds the peer beside itself;
        /// otherwise this process becomes that client.
        /// </summary>
        public static NetworkConnectionError Connect(HostData host, string password)
        {
            if (host == null || !MasterServer.hosts.Contains(host)) { Post("OnFailedToConnect", player, NetworkConnectionError.ConnectionFailed); return NetworkConnectionError.NoError; }
            if ((host.password ?? "") != (password ?? "")) { Post("OnFailedToConnect", player, NetworkConnectionError.InvalidPassword); return NetworkConnectionError.NoError; }
            var peer = new NetworkPlayer(nextPeer++);
            host.connectedPlayers++;
            if (isServer)
            {
                peers.Add(peer);
                Post("OnPlayerConnected", ServerPlayer, peer);
            }
            else
            {
                peerType = NetworkPeerType.Client;
                player = peer;
                localClient = peer;
            }
            Post("OnConnectedToServer", peer);
            foreach (var rpc in buffered.ToArray()) if (rpc.view) Deliver(rpc.view, rpc.name, rpc.args, rpc.sender, peer);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected) return;
            foreach (NetworkPlayer peer in peers) Post("OnDisconnectedFromServer", peer);
            if (isClient) Post("OnDisconnectedFromServer", player);
            peers.Clear();
            localClient = null;
            buffered.Clear();
            peerType = NetworkPeerType.Disconnected;
            player = ServerPlayer;
        }

        public static void RemoveRPCs(NetworkPlayer playerToRemove) { buffered.RemoveAll(b => !b.view || b.sender == playerToRemove); }

        public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
                if (((NetworkView)o).owner == playerToDestroy) Object.Destroy(((NetworkView)o).gameObject);
        }

        public static void SetSendingEnabled(int group, bool enabled) { }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            NetworkPlayer self = player;
            Object made = null;
            foreach (NetworkPlayer viewer in new[] { self }.Concat(AllPeers().Where(p => p != self)))
            {
                Object copy = Object.Instantiate(prefab, position, rotation);
                GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
                if (made == null) made = copy;
                if (go == null) continue;
                NetworkView view = go.GetComponent<NetworkView>() ?? go.AddComponent<NetworkView>();
                if (viewer != self) view.viewID = ((made as GameObject ?? (made as Component).gameObject).GetComponent<NetworkView>()).viewID;
                view.owner = self; view.viewer = viewer; view.placed = true;
                AsPeer(viewer, () =>
                {
                    CurrentInfo = new NetworkMessageInfo { sender = self, networkView = view, timestamp = Time.time };
                    Engine.CallWithArgs(go, "OnNetworkInstantiate", new object[] { CurrentInfo });
                });
            }
            return made;
        }

        /// <summary>Runs an RPC receiver as the target peer would: Network.player is the target, the sender is in the message info.</summary>
        internal static void Deliver(NetworkView view, string name, object[] args, NetworkPlayer sender, NetworkPlayer target)
        {
            if (!view || view.gameObject == null) return;
            AsPeer(target, () =>
            {
                CurrentInfo = new NetworkMessageInfo { sender = sender, networkView = view, timestamp = Time.time };
                if (!Engine.CallWithArgs(view.gameObject, name, args ?? new object[0]))
                    Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
            });
        }

        static void AsPeer(NetworkPlayer peer, Action action)
        {
            if (peerType == NetworkPeerType.Disconnected) { action(); return; }
            NetworkPeerType savedType = peerType;
            NetworkPlayer savedPlayer = player;
            peerType = peer == ServerPlayer ? NetworkPeerType.Server : NetworkPeerType.Client;
            player = peer;
            try { action(); }
            finally
            {
                // A receiver that disconnected leaves the process disconnected.
                if (peerType != NetworkPeerType.Disconnected) { peerType = savedType; player = savedPlayer; }
            }
        }

        internal static void Post(string message, NetworkPlayer asPeer, params object[] args) { callbacks.Enqueue((message, args, asPeer)); }

        /// <summary>Once a frame: the queued callbacks go to every live object, and the views' observed values are carried from owner to copies.</summary>
        internal static void Pump()
        {
            while (isMessageQueueRunning && callbacks.Count > 0)
            {
                var cb = callbacks.Dequeue();
                foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
                    AsPeer(cb.asPeer, () => Engine.CallWithArgs((GameObject)o, cb.message, cb.args));
            }
            if (peerType == NetworkPeerType.Disconnected) return;
            var views = Object.FindObjectsOfType(typeof(NetworkView)).Cast<NetworkView>().Where(v => v.placed).ToList();
            foreach (NetworkView mine in views.Where(v => v.isMine))
            {
                var values = new Queue<object>();
                CurrentInfo = new NetworkMessageInfo { sender = mine.owner, networkView = mine, timestamp = Time.time };
                Engine.CallWithArgs(mine.gameObject, "OnSerializeNetworkView", new object[] { new BitStream(true, values), CurrentInfo });
                foreach (NetworkView copy in views.Where(v => v.viewID == mine.viewID && v != mine))
                {
                    var read = new Queue<object>(values);
                    AsPeer(copy.viewer, () => Engine.CallWithArgs(copy.gameObject, "OnSerializeNetworkView", new object[] { new BitStream(false, read), CurrentInfo }));
                }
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

        internal static void Reset() { hosts.Clear(); requestedType = null; registered = null; }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer) { Network.Post("OnMasterServerEvent", Network.player, MasterServerEvent.RegistrationFailedNoServer); return; }
            if (registered != null) hosts.Remove(registered);
            registered = new HostData
            {
                gameType = gameTypeName, gameName = gameName, comment = comment, connectedPlayers = dedicatedServer ? 0 : 1,
                playerLimit = Network.connections + (dedicatedServer ? 0 : 1), password = Network.incomingPassword,
                passwordProtected = !string.IsNullOrEmpty(Network.incomingPassword),
                ip = new[] { "127.0.0.1" }, port = Network.player.port,
            };
            hosts.Add(registered);
            Network.Post("OnMasterServerEvent", Network.player, MasterServerEvent.RegistrationSucceeded);
        }

        public static void UnregisterHost() { if (registered != null) hosts.Remove(registered); registered = null; }
        public static void RequestHostList(string gameTypeName) { requestedType = gameTypeName; Network.Post("OnMasterServerEvent", Network.player, MasterServerEvent.HostListReceived); }
        public static HostData[] PollHostList() { return hosts.Where(h => h.gameType == requestedType).ToArray(); }
        public static void ClearHostList() { requestedType = null; }
    }
}
