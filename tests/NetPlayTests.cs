/*
 * Tests the online lobby, room and match inside one process, with a host peer and a guest peer
 * side by side. Online resets the stage and selects the game on a non-dedicated setup.
 * HostWithGuest also starts a server, registers Room1 with the master server and connects a guest.
 * SceneObject builds components the way a scene holds them. Field, Call and AsPeer reach
 * non-public members and run code as a given peer.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class NetPlayTests
{
    /// <summary>
    /// Field and Call use these instance flags, so they reach instance members of either visibility
    /// but no static ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
    /// <summary>
    /// The method is found by name only, so the named method must have no overloads.
    /// </summary>
    static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

    /// <summary>A scene component made as the scene would hold it: its inspector lists empty, then woken.</summary>
    static T SceneObject<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        // The object stays inactive while the NetworkView and component are added and each public
        // Texture2D[] field gets an empty array, so Awake runs with non-null lists.
        go.active = false;
        go.AddComponent<NetworkView>();
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType == typeof(Texture2D[])) f.SetValue(c, new Texture2D[0]);
        go.active = true;
        return c;
    }

    /// <summary>Runs an action as that peer's own machine would run it.</summary>
    static void AsPeer(NetworkPlayer peer, System.Action action)
    {
        // AsPeer is a non-public static method on Network, so it is invoked by reflection.
        typeof(Network).GetMethod("AsPeer", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { peer, action });
    }

    static void Online()
    {
        Stage.Reset();
        Game_CommonDefine.g_GameID = Game_ID_Enum.SOLMEZA;
        Game_CommonDefine.g_DedicatedServer = false;
    }

    /// <summary>A host, and a guest that joined its room beside it in this process.</summary>
    static void HostWithGuest()
    {
        Online();
        SOLMEZA_GlobalProcess.InitGlobal();
        // One connection on port 25001, without NAT.
        Network.InitializeServer(1, 25001, false);
        // The text after the name is the room data; the lobby test expects it joined after the
        // name as Room1,1,2,3,90,Private.
        MasterServer.RegisterHost("VELNEVO_SOLMEZA_GAME_VER2.0", "Room1", "1,2,3,90,Private");
        MasterServer.RequestHostList("VELNEVO_SOLMEZA_GAME_VER2.0");
        // The guest joins the first listed host, and one frame lets the connection complete.
        Network.Connect(MasterServer.PollHostList()[0], "");
        Stage.Frames(1);
    }

    [Fact]
    public void CreatedRoomIsListedAndParsedAndAWrongPasswordIsRefused()
    {
        Online();
        Game_CommonLobby lobby = SceneObject<Game_CommonLobby>("lobby");
        Stage.Frames(1);
        // With mCreatePassword set before creatRoom, the room is listed as password-protected,
        // shown as true.
        lobby.GetType().GetField("mCreatePassword", Any).SetValue(lobby, "pw");
        lobby.SendMessage("creatRoom", "Room1");
        Stage.Frames(2);

        Assert.Equal("Room1,1,2,3,90,Private", Game_CommonDefine.g_RoomInfo);
        Assert.Equal("1 Room1", ((ArrayList)Field(lobby, "mHostNameArray"))[0]);
        Assert.Equal(true, ((ArrayList)Field(lobby, "mHostPasswordArray"))[0]);
        // parseHostInfo fills by-reference parameters. The array holds the input and then three
        // slots, which Invoke writes back.
        object[] parse = { ((ArrayList)Field(lobby, "mHostInfoArray"))[0], null, 0, 0 };
        Assert.Equal(true, Call(lobby, "parseHostInfo", parse));
        // The two counts come back as 1 and 2 and also lead the parts as "1/2", followed by the
        // other room fields.
        Assert.Equal((1, 2), ((int)parse[2], (int)parse[3]));
        Assert.Equal(new[] { "1/2", "1", "2", "3", "90", "Private" }, (string[])parse[1]);

        // Joining entry 0 with a wrong password is refused with the ErrorPassword message.
        Call(lobby, "joinRoom", 0, "bad");
        Stage.Frames(1);
        Assert.Equal("ErrorPassword", Field(lobby, "mShowSystemMsgType").ToString());
    }

    [Fact]
    public void TheBadLobbyDrawsWithItsOwnTextures()
    {
        Online();
        // With g_GameID set to BAD, the lookup is expected to find the mask in BAD_TextureList
        // even though the SOLMEZA list is empty.
        Game_CommonDefine.g_GameID = Game_ID_Enum.BAD;
        var go = new GameObject("lobby");
        go.active = false;
        Game_CommonLobby lobby = go.AddComponent<Game_CommonLobby>();
        var mask = new Texture2D(1, 1) { name = "Masklayer_01" };
        lobby.SOLMEZA_TextureList = new Texture2D[0];
        lobby.BAD_TextureList = new[] { mask };
        go.active = true;
        Assert.Same(mask, Call(lobby, "getTextureByName", "Masklayer_01"));
    }

    [Fact]
    public void RoomSeatsAJoiningPlayerAndFreesTheSeat()
    {
        Online();
        Game_CommonDefine.g_RoomInfo = "Room1,1,2,3,90,Private";
        // Two seats; when the room wakes, the host takes one, so Single sees only the host.
        Game_CommonDefine.g_MaxPlayer = 2;
        Network.InitializeServer(1, 25001, false);
        MasterServer.RegisterHost("VELNEVO_SOLMEZA_GAME_VER2.0", "Room1", "1,2,3,90,Private");
        Game_CommonRoom room = SceneObject<Game_CommonRoom>("room");
        Stage.Frames(1);
        Assert.Single(Game_CommonDefine.g_PlayerList);

        MasterServer.RequestHostList("VELNEVO_SOLMEZA_GAME_VER2.0");
        Network.Connect(MasterServer.PollHostList()[0], "");
        Stage.Frames(2);
        var joined = new NetworkPlayer(1);
        Assert.Equal(2, Game_CommonDefine.g_PlayerList.Count);
        // The second comma field of a player entry is its seat, which is 2 for the guest; the log
        // confirms the assignment.
        Assert.Equal("2", Game_CommonDefine.g_PlayerList[joined].ToString().Split(',')[1]);
        Assert.True(Stage.Logged("Assign Seat 2"));

        // The disconnect is sent as a message to the room, which removes the entry and frees seat
        // 2.
        room.gameObject.SendMessage("OnPlayerDisconnected", joined);
        Assert.False(Game_CommonDefine.g_PlayerList.ContainsKey(joined));
        Assert.True(Stage.Logged("Free Seat 2"));
    }

    [Fact]
    public void ClientActionIsCheckedByTheHostAndReturned()
    {
        Online();
        SOLMEZA_GlobalProcess.InitGlobal();
        Network.InitializeServer(1, 25001, false);
        MasterServer.RegisterHost("VELNEVO_SOLMEZA_GAME_VER2.0", "Room1", "1,2,3,90,Private");
        // The server is dropped and then joined as a client, so isClient is true before the game
        // object wakes.
        Network.Disconnect();
        MasterServer.RequestHostList("VELNEVO_SOLMEZA_GAME_VER2.0");
        Network.Connect(MasterServer.PollHostList()[0], "");
        Assert.True(Network.isClient);
        SOLMEZA_NetGameProcess game = SceneObject<SOLMEZA_NetGameProcess>("game");
        Stage.Frames(1);

        // The client's action goes to the host for checking. The returned log line carries the
        // name and False, and waitNetAction is cleared.
        game.sendNetAction("RightJab", false);
        Assert.True(Stage.Logged("ReturnClientAction : RightJab  False"));
        Assert.False((bool)Field(game, "waitNetAction"));
    }

    [Fact]
    public void HostActionAndNetPlayerStateReachThePeers()
    {
        HostWithGuest();
        SOLMEZA_NetProcess.g_PlayerList.Clear();
        // Only the host's record is set here; its second field, 1, is the seat.
        SOLMEZA_NetProcess.g_PlayerList[new NetworkPlayer(0)] = "Tom,1,x,y,2,1,2,3,4,5,6";
        SOLMEZA_NetProcess.ParsePlayerList();
        SOLMEZA_NetGameProcess game = SceneObject<SOLMEZA_NetGameProcess>("game");
        Stage.Frames(1);

        game.sendNetAction("LeftJab", true);
        Assert.True(Stage.Logged("ServerAction : LeftJab"));

        // FindObjectsOfType returns Object[], and each element is cast to SOLMEZA_NetSyncAction.
        // Two are expected: the host's own player and its copy.
        SOLMEZA_NetSyncAction[] players = Object.FindObjectsOfType(typeof(SOLMEZA_NetSyncAction)) is Object[] found
            ? System.Array.ConvertAll(found, o => (SOLMEZA_NetSyncAction)o) : null;
        Assert.Equal(2, players.Length);
        SOLMEZA_NetSyncAction mine = System.Array.Find(players, p => p.networkView.isMine);
        SOLMEZA_NetSyncAction copy = System.Array.Find(players, p => !p.networkView.isMine);
        // The owned player is disabled. setLoadOver on it reaches the copy within two frames, and
        // the copy is named after the record.
        Assert.False(mine.enabled);
        mine.setLoadOver(new NetworkPlayer(0));
        Stage.Frames(2);
        Assert.True(copy.IsLoadOver());
        Assert.Equal("Tom", copy.name);
    }

    [Fact]
    public void EachPeersPlayerKeepsItsOwnNameAndTheMatchFindsBoth()
    {
        HostWithGuest();
        NetworkPlayer host = new NetworkPlayer(0), guest = new NetworkPlayer(1);
        string hostName = SOLMEZA_NetProcess.GetUserName(), guestName = null;
        AsPeer(guest, () => guestName = SOLMEZA_NetProcess.GetUserName());
        SOLMEZA_NetProcess.g_PlayerList.Clear();
        // Each name is read from its own peer, so the two differ; seats 1 and 2 follow the name in
        // each record.
        SOLMEZA_NetProcess.g_PlayerList[host] = hostName + ",1,0,True,1,0,0,0,0,0,0";
        SOLMEZA_NetProcess.g_PlayerList[guest] = guestName + ",2,0,True,2,0,0,0,0,0,0";
        SOLMEZA_NetProcess.ParsePlayerList();
        SOLMEZA_GameProcess.GameMode = 4;
        new GameObject("1PBornPoint");
        new GameObject("2PBornPoint");
        SOLMEZA_NetGameProcess game = SceneObject<SOLMEZA_NetGameProcess>("game");
        Stage.Frames(1);

        // The guest's own game loads its level: its player is made, and its load is over.
        AsPeer(guest, () => game.gameObject.SendMessage("OnNetworkLoadedLevel"));
        System.Array.Find((SOLMEZA_NetSyncAction[])Object.FindObjectsOfType(typeof(SOLMEZA_NetSyncAction)), p => p.name == guestName).setLoadOver(guest);
        // The host's load state is set to LoadWait before NetLoadOver is called, and four frames
        // pass before the checks.
        SOLMEZA_LoadingProcess.g_LoadState = SOLMEZA_LoadState.LoadWait;
        SOLMEZA_NetGameProcess.NetLoadOver();
        Stage.Frames(4);

        Assert.NotEqual(hostName, guestName);
        // Each player is expected to have a name_seatP_Net object and an object named after the
        // player.
        Assert.NotNull(GameObject.Find(hostName + "_1P_Net"));
        Assert.NotNull(GameObject.Find(guestName + "_2P_Net"));
        Assert.NotNull(GameObject.Find(hostName));
        Assert.NotNull(GameObject.Find(guestName));
    }
}
