/*
 * Tests for the networking client, run through Stage's engine: routed RPCs with every variant
 * type, the login gate on client RPCs, and the login, disconnect, privilege and latency callbacks.
 * RpcProbe is a scene component whose static fields keep the last routed call. ClientWithProbe
 * resets the world, adds the probe, clears its record and returns the client instance. Each test
 * issues calls, then advances frames with Stage.Frames before it asserts, because results only
 * show up once frames have run.
 */
using System;
using System.Collections.Generic;
using BraroDor;
using UnityEngine;
using Xunit;

/// <summary>A scene component that receives the routed RPCs.</summary>
public class RpcProbe : MonoBehaviour
{
    /// <summary>
    /// Static, so a test can read what arrived without holding the component; ClientWithProbe nulls
    /// it, so a null means nothing was routed since the reset.
    /// </summary>
    public static CalbeviaVariant[] Received;
    public static object Argument;
    /// <summary>
    /// The tests route the server agent's RPCall to Deliver and the client's RPCall to Forward;
    /// both keep the whole argument so a test can check its Client or Session.
    /// </summary>
    void Deliver(CalbeviaNetCArgument a) { Argument = a; Received = a.Arguments; }
    void Forward(CalbeviaNetSArgument a) { Argument = a; Received = a.Arguments; }
}

public class NetTests
{
    /// <summary>
    /// One value for each constructor overload; the two strings differ by the bool flag, and
    /// AssertEveryType reads index 4 with GetAString and 5 with GetWString, so the order must
    /// match.
    /// </summary>
    static CalbeviaVariant[] EveryType()
    {
        return new[]
        {
            new CalbeviaVariant((byte)200), new CalbeviaVariant((short)-1234), new CalbeviaVariant(-123456789),
            new CalbeviaVariant(123412341234L), new CalbeviaVariant("ABC", false), new CalbeviaVariant("中華隊", true),
            new CalbeviaVariant(new byte[] { 1, 2, 3 }),
        };
    }

    static void AssertEveryType(CalbeviaVariant[] v)
    {
        // The count is checked first, so a short array fails here and not with an index error.
        Assert.Equal(7, v.Length);
        Assert.Equal(200, v[0].GetByte());
        Assert.Equal(-1234, v[1].GetInt16());
        Assert.Equal(-123456789, v[2].GetInt32());
        Assert.Equal(123412341234L, v[3].GetInt64());
        Assert.Equal("ABC", v[4].GetAString());
        Assert.Equal("中華隊", v[5].GetWString());
        Assert.Equal(new byte[] { 1, 2, 3 }, v[6].GetBytes());
    }

    static CalbeviaGameClient ClientWithProbe()
    {
        // Reset comes first so the probe lands in the fresh world; Received is cleared after it,
        // because the static value survives from earlier tests.
        Stage.Reset();
        new GameObject("RpcProbe").AddComponent<RpcProbe>();
        RpcProbe.Received = null;
        return CalbeviaGameClient.Instance();
    }

    [Fact]
    public void ServerRpcReachesTheClientSideReceiverWithEveryVariantType()
    {
        CalbeviaGameClient client = ClientWithProbe();
        client.svrAgent.RPCall(null, "RpcProbe", "RpcProbe", "Deliver", EveryType());
        // Delivery waits for a frame; without it Received would still be null.
        Stage.Frames(1);
        AssertEveryType(RpcProbe.Received);
        // Same, not Equal: the argument must carry the very instance that Instance returned.
        Assert.Same(client, ((CalbeviaNetCArgument)RpcProbe.Argument).Client);
    }

    [Fact]
    public void ClientRpcIsDroppedBeforeLoginAndForwardedAfter()
    {
        CalbeviaGameClient client = ClientWithProbe();
        // Before UserLogin this call reaches nothing, so Received stays null even after a frame.
        client.RPCall("RpcProbe", "RpcProbe", "Forward", EveryType());
        Stage.Frames(1);
        Assert.Null(RpcProbe.Received);

        client.UserLogin("u", Stage.AccessToken, 1);
        client.RPCall("RpcProbe", "RpcProbe", "Forward", EveryType());
        Stage.Frames(1);
        AssertEveryType(RpcProbe.Received);
        Assert.True(((CalbeviaNetSArgument)RpcProbe.Argument).Session.isAuth);
    }

    [Fact]
    public void UserLoginAcceptsOnlyItsTokenAndDisconnectsOtherwise()
    {
        CalbeviaGameClient client = ClientWithProbe();
        var results = new List<int>();
        int disconnects = 0;
        string logins = "";
        client.SetConnectCallback((c, ok) => { });
        client.SetDisconnectCallback(c => disconnects++);
        client.SetUserLoginCallback((c, r) => results.Add(r));
        client.svrAgent.SetLoginCallback((s, user, token) => logins += user);
        client.Connect("127.0.0.1", 0);

        // A token other than Stage.AccessToken gives result -1, one disconnect within two frames
        // and a closed connection, and the server's login callback never fires.
        client.UserLogin("bad", "1234", 1);
        Stage.Frames(2);
        Assert.Equal(new[] { -1 }, results);
        Assert.Equal(1, disconnects);
        Assert.False(client.IsConnected());

        // After the refusal, a login with the right token still reports 0, and only "good" reaches
        // the server callback.
        client.UserLogin("good", Stage.AccessToken, 1);
        Stage.Frames(1);
        Assert.Equal(new[] { -1, 0 }, results);
        Assert.Equal("good", logins);
    }

    [Fact]
    public void ADisconnectWithNoDisconnectCallbackIsNoError()
    {
        CalbeviaGameClient client = ClientWithProbe();
        bool connected = false;
        client.SetConnectCallback((c, ok) => connected = ok);
        client.Connect("127.0.0.1", 0);
        Stage.Frames(1);
        client.Disconnect();
        Stage.Frames(1);
        Assert.True(connected);
        // Logged scans the captured Debug lines, so this shows that no null-reference text was
        // logged while disconnecting.
        Assert.False(Stage.Logged("NullReferenceException"));
    }

    [Fact]
    public void PrivilegeQueryAndLatencyAnswerThroughTheirCallbacks()
    {
        CalbeviaGameClient client = ClientWithProbe();
        string privileges = null;
        int latency = -1;
        client.SetPrivilegeQueryCallback((c, acc, game) => privileges = acc + "|" + game);
        client.SetTestLatencyCallback((c, ms) => latency = ms);
        client.UserPrivilegeQuery("FULL");
        client.TestLatency();
        Stage.Frames(1);
        Assert.Equal("VIP:0|FULL:0", privileges);
        // The range is loose because the latency is measured in real time.
        Assert.InRange(latency, 0, 1000);
    }
}
