/*
 * Tests for the platform helpers: config lookup by name, command-line parsing, HTTP GET and POST,
 * and the payment agent. The config tests write XML to Stage.ConfigPath, or rely on the shipped
 * copy that Stage.Reset puts there. The HTTP test runs an HttpListener on a port from FreePort,
 * served on a background task that echoes each request's method, path and body. Stage.Until drives
 * frames while it waits, because the HTTP callbacks arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void ConfigLooksUpServersByRegionThenDefault()
    {
        Stage.Reset();
        // The asserts below fix the lookups for this XML: "Bob" gets the AB database, "Carl" gets
        // priv-c, "Zed" falls to the privilege entry marked DEFAULT (port 3), the game server list
        // has no default so "Zed" gets null, and an empty name gets null.
        File.WriteAllText(Stage.ConfigPath,
            "<CONFIG><GAME>" +
            "<GAMEDB><DATABASE REGION=\"AB\" SERVER=\"db-ab\" PORT=\"1\" DBNAME=\"n\" DBUSERNAME=\"u\" DBUSERPWD=\"p\"/></GAMEDB>" +
            "<PRIVILEGESVR><SVRINFO REGION=\"C\" SERVER=\"priv-c\" PORT=\"2\"/><SVRINFO DEFAULT=\"1\" REGION=\"X\" SERVER=\"priv-default\" PORT=\"3\"/></PRIVILEGESVR>" +
            "<GAMESVR><SVRINFO REGION=\"Q\" SERVER=\"game-q\" PORT=\"4\"/></GAMESVR>" +
            "</GAME></CONFIG>");
        var config = new CalbeviaConfigure();
        Assert.True(config.LoadConfig());

        CalbeviaGameDBSvrInfo db = config.GetGameDBSvrInfo("Bob");
        Assert.Equal(("db-ab", 1, "n", "u", "p"), (db.svrIP, db.svrPORT, db.dbName, db.dbUsername, db.dbUserpasswd));
        Assert.Equal("priv-c", config.GetPrivilegeServerInfo("Carl").svrIP);
        Assert.Equal(3, config.GetPrivilegeServerInfo("Zed").svrPORT);
        Assert.Null(config.GetGameServerInfo("Zed"));
        Assert.Null(config.GetGameDBSvrInfo(""));

        // With the file gone, LoadConfig must return false and not throw.
        File.Delete(Stage.ConfigPath);
        Assert.False(new CalbeviaConfigure().LoadConfig());
    }

    [Fact]
    public void ShippedConfigPointsEveryServerAtThisMachine()
    {
        Stage.Reset();
        var config = new CalbeviaConfigure();
        Assert.True(config.LoadConfig());
        // Stage.Reset copied the shipped config, so all three kinds of server resolve to loopback.
        Assert.Equal("127.0.0.1", config.GetGameServerInfo("player.001").svrIP);
        Assert.Equal("127.0.0.1", config.GetPrivilegeServerInfo("123").svrIP);
        Assert.Equal("127.0.0.1", config.GetGameDBSvrInfo("sa").svrIP);
    }

    [Fact]
    public void CommandLineTakesEachSwitchForm()
    {
        // Worked cases: "-port=80" wins over the later "-port=99"; "--Host" takes the next item
        // with its quotes removed; "/mode:fast" uses a colon; lookups ignore case ("host",
        // "MODE"); "-v" before another switch and "-last" at the end read "true"; "stray" is a
        // bare value, not a key.
        var args = new CalbeviaCmdLineArgument(new[] { "-port=80", "--Host", "'example'", "/mode:fast", "-v", "-port=99", "stray", "-last" });
        Assert.Equal("80", args["port"]);
        Assert.Equal("example", args["host"]);
        Assert.Equal("fast", args["MODE"]);
        Assert.Equal("true", args["v"]);
        Assert.Equal("true", args["last"]);
        Assert.Null(args["stray"]);
    }

    [Fact]
    public void HttpRequestHandsTheReplyOrAnEmptyStringToTheCallback()
    {
        Stage.Reset();
        int port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // GetContext throws once the listener stops, and the catch returns, which ends the loop
        // task.
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // The reply echoes method, path and body, so one string checks all three.
                byte[] reply = System.Text.Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + body);
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
        });
        try
        {
            var replies = new List<string>();
            object[] tag = { "tag" };
            // The last argument comes back to the callback as its second argument, the same object
            // and not a copy.
            CalbeviaHttpRequest.HttpGet("http://127.0.0.1:" + port + "/get", (r, a) => { Assert.Same(tag, a); replies.Add(r); }, tag);
            // The form body is URL-encoded, so "u 1" arrives as "userid=u+1".
            CalbeviaHttpRequest.HttpPost("http://127.0.0.1:" + port + "/post", new Dictionary<string, string> { { "userid", "u 1" } }, (r, a) => replies.Add(r), null);
            Assert.True(Stage.Until(() => replies.Count == 2, 3000));
            // Contains, not an index, because the two replies may finish in either order.
            Assert.Contains("GET /get ", replies);
            Assert.Contains("POST /post userid=u+1", replies);

            // Once the listener has stopped, the failed request hands "" to the callback instead
            // of raising an error.
            listener.Stop();
            CalbeviaHttpRequest.HttpGet("http://127.0.0.1:" + port + "/gone", (r, a) => replies.Add(r), null);
            Assert.True(Stage.Until(() => replies.Count == 3, 3000));
            Assert.Equal("", replies[2]);
        }
        finally { listener.Close(); }
    }

    [Fact]
    public void PaymentAgentReportsCashAndPayment()
    {
        var agent = new CalbeviaPaymentAgent();
        object[] p = { "x" };
        (int result, int cash, object[] args) query = default, pay = default;
        // The asserts follow these calls with no frames or waiting, so both callbacks must have
        // run before the calls return.
        agent.QueryCash("u", "t", (r, c, a) => query = (r, c, a), p);
        agent.PayWithCash("u", "t", 20, (r, c, a) => pay = (r, c, a), p);
        Assert.Equal((0, 57), (query.result, query.cash));
        Assert.Equal((0, 30), (pay.result, pay.cash));
        Assert.Same(p, pay.args);
    }

    public static int FreePort()
    {
        // Port 0 lets the OS pick an unused port; the listener is stopped so HttpListener can bind
        // it.
        var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
