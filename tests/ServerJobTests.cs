/*
 * Tests that run the game-logic client and server components together against the privilege server
 * set up by Stage.Privilege, and read most results from logged Debug lines. Joined resets the
 * world, points the config at that server, adds both objects, runs one frame and sets
 * g_VersionType to 3. LoggedIn then connects and waits for the user-data reply. Many tests check
 * afterwards that g_VersionType is still 3.
 */
using UnityEngine;
using Xunit;

public class ServerJobTests
{
    /// <summary>The client and server objects as the boot makes them, and the privilege server stand-in.</summary>
    static SOLMEZA_GameLogicClient Joined(out StandIns.PrivilegeServer privilege)
    {
        // Reset copies the shipped config first; Privilege then rewrites its port, so the
        // components read the patched file.
        Stage.Reset();
        privilege = Stage.Privilege();
        var client = new GameObject("SOLMEZA_GameLogicClient").AddComponent<SOLMEZA_GameLogicClient>();
        new GameObject("SOLMEZA_GameLogicServer").AddComponent<SOLMEZA_GameLogicServer>();
        Stage.Frames(1);
        // Set after the frame, so later asserts that it is still 3 show that no reply changed it.
        SOLMEZA_GlobalProcess.g_VersionType = 3;
        return client;
    }

    static SOLMEZA_GameLogicClient LoggedIn(out StandIns.PrivilegeServer privilege)
    {
        SOLMEZA_GameLogicClient client = Joined(out privilege);
        Assert.True(client.Connect("player.001"));
        // The user-data reply is logged only after connect and login have both finished, so
        // waiting for it waits for both.
        Assert.True(Stage.Until(() => Stage.Logged("RPCUserDataQueryResult:")));
        return client;
    }

    [Fact]
    public void AWrongTokenFailsTheLoginAndDisconnects()
    {
        SOLMEZA_GameLogicClient client = LoggedIn(out _);
        // A second login on a connected client, with a wrong token, must give -1, and within two
        // frames the server logs a disconnect.
        client.UserLogin("player.001", "4321", 1);
        Assert.True(Stage.Until(() => Stage.Logged("UserLoginResult: -1")));
        Stage.Frames(2);
        Assert.True(Stage.Logged("OnDisconnect at server"));
        Assert.False(SOLMEZA_GameLogicClient.GameClient.IsConnected());
    }

    [Fact]
    public void ConnectLogsInAndTheUserDataKeepsTheTrial()
    {
        LoggedIn(out StandIns.PrivilegeServer privilege);
        Assert.True(Stage.Logged("UserLoginResult: 0"));
        Assert.True(Stage.Logged("OnLogin at server: player.001"));
        // The expected line has an empty game privilege and 57 cash, matching g_AccountRemainCash
        // below.
        Assert.True(Stage.Logged("RPCUserDataQueryResult:player.001, game privilege:, remain cash:57"));
        Assert.Equal(57, SOLMEZA_NetProcess.g_AccountRemainCash);
        Assert.Equal(3, SOLMEZA_GlobalProcess.g_VersionType);
        Assert.Contains("/dygprivilegeservice/dygpquery.jsp", privilege.Requests);
    }

    [Fact]
    public void ASecondSessionOfTheSameUserTakesItsDataOver()
    {
        Joined(out _);
        var server = GameObject.Find("SOLMEZA_GameLogicServer").GetComponent<SOLMEZA_GameLogicServer>();
        // Sessions are built directly, with no network. The first is disconnected after the second
        // has logged in as the same user, and reflection reads the private map to show the entry
        // still points at the second.
        BraroDor.CalbeviaNetSession first = new BraroDor.CalbeviaNetSession(), second = new BraroDor.CalbeviaNetSession();
        server.OnLogin(first, "player.001", Stage.AccessToken);
        server.OnLogin(second, "player.001", Stage.AccessToken);
        server.OnDisconnect(first);
        var users = (System.Collections.IDictionary)typeof(SOLMEZA_GameLogicServer)
            .GetField("dicUserIDMapData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(server);
        Assert.Same(second, ((SOLMEZA_UserData)users["player.001"]).session);
    }

    [Fact]
    public void RpcTestIsDroppedBeforeLoginAndAnsweredAfter()
    {
        SOLMEZA_GameLogicClient client = Joined(out _);
        // Before login the test RPC gets no handler log, even after three frames.
        client.RPCallTest();
        Stage.Frames(3);
        Assert.False(Stage.Logged("RPCallTestHandler"));

        // LoggedIn calls Joined, which resets the world again, so this is a fresh client that has
        // logged in.
        client = LoggedIn(out _);
        client.RPCallTest();
        Assert.True(Stage.Until(() => Stage.Logged("123412341234, 中華隊")));
        Assert.True(Stage.Logged(" , 123412341234 ,ABC , 中華隊 , 143214321, 65"));
    }

    [Fact]
    public void LatencyAndPrivilegeQueryAnswerAndTheVersionStaysTrial()
    {
        SOLMEZA_GameLogicClient client = Joined(out _);
        client.TestLatency();
        client.PrivilegeQuery("FULL");
        Assert.True(Stage.Until(() => Stage.Logged("TestLatencyResult: ") && Stage.Logged("PrivilegeQueryResult: VIP:0, FULL:0")));
        Assert.Equal(3, SOLMEZA_GlobalProcess.g_VersionType);
    }

    [Fact]
    public void PrivilegeRpcRepliesWithTheSessionUsersData()
    {
        SOLMEZA_GameLogicClient client = LoggedIn(out StandIns.PrivilegeServer privilege);
        // Cleared under their locks because server threads may append to them, so the asserts
        // below see only this query.
        lock (privilege.Requests) privilege.Requests.Clear();
        lock (Debug.Lines) Debug.Lines.Clear();
        client.RPCPrivilegeQuery();
        Assert.True(Stage.Until(() => Stage.Logged("RPCUserDataQueryResult:player.001, game privilege:, remain cash:57")));
        Assert.Contains("/dygprivilegeservice/dygpquery.jsp", privilege.Requests);
        Assert.Equal(3, SOLMEZA_GlobalProcess.g_VersionType);
    }

    [Fact]
    public void BuyingTheFullVersionIsRefusedAndTheTrialStays()
    {
        SOLMEZA_GameLogicClient client = LoggedIn(out StandIns.PrivilegeServer privilege);
        // Set to Normal first, so the switch to BuyFailed can only come from the buy result.
        SOLMEZA_MainMenuProcess.curStage = enumStage.Normal;
        client.RPCBuyFullVersion();
        Assert.True(Stage.Until(() => Stage.Logged("RPCBuyFullVersionResult:")));
        Assert.True(Stage.Logged("PaymentPayWithCashResult: 0:30"));
        Assert.Contains("/dygprivilegeservice/dygpgivef.jsp", privilege.Requests);
        Assert.Equal(enumStage.BuyFailed, SOLMEZA_MainMenuProcess.curStage);
        Assert.Equal(3, SOLMEZA_GlobalProcess.g_VersionType);
    }

    [Fact]
    public void GiveTimeAndChangeReachTheirCallbacksWithTheRefusal()
    {
        // The agent is used on its own, with only the privilege server; both calls must report -1
        // and hit their own paths.
        Stage.Reset();
        StandIns.PrivilegeServer privilege = Stage.Privilege();
        var results = new System.Collections.Generic.List<int>();
        var agent = new CalbeviaPrivilegeAgent();
        agent.GiveTPrivilege("u1", "MYTEST", "FULL", "1", 3600, (r, a) => results.Add(r), null);
        agent.ChangePrivilegeValue("u1", "MYTEST", "FULL", "1", (r, a) => results.Add(r), null);
        Assert.True(Stage.Until(() => results.Count == 2));
        Assert.Equal(new[] { -1, -1 }, results);
        Assert.Contains("/dygprivilegeservice/dygpgivet.jsp", privilege.Requests);
        Assert.Contains("/dygprivilegeservice/dygpchange.jsp", privilege.Requests);
    }
}
