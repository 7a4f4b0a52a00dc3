/*
 * Tests the database layer in two ways. One path is the server component's stored-procedure tests,
 * whose callbacks write logged result lines. The other uses CalbeviaDataStorage and
 * CalbeviaDataScheduler directly. A result carries a return value, 0 on success and -1 on failure,
 * along with its output parameters or a data set. Dispose removes the database object after each
 * test, so its worker stops.
 */
using System.Collections.Generic;
using System.Data;
using BeldaRa;
using UnityEngine;
using Xunit;

/// <summary>Needs the MariaDB of db/start-mariadb.sh, with db/schema.sql applied.</summary>
public class DbTests : System.IDisposable
{
    const string ConnStr = "Data Source=10.15.20.77,1433;Initial Catalog=CalbeviaPrivilegeDB;User Id=sa;Password=<DB_PASSWORD>;";

    /// <summary>The scheduler's worker runs until its object is destroyed; it must not go on spinning through the other tests.</summary>
    public void Dispose()
    {
        GameObject db = GameObject.Find("CalbeviaDatabaseObject");
        // Object.Destroy takes effect at the end of a frame, so one frame is stepped to let the
        // object go.
        if (db != null) { Object.Destroy(db); Engine.Frame(); }
    }

    static SOLMEZA_GameLogicServer ConnectedServer()
    {
        Stage.Reset();
        var server = new GameObject("SOLMEZA_GameLogicServer").AddComponent<SOLMEZA_GameLogicServer>();
        // DBConnect must run before any test procedure is queued.
        server.DBConnect();
        return server;
    }

    [Fact]
    public void StoredProcedureResultsReachTheCallbackOnTheMainThread()
    {
        SOLMEZA_GameLogicServer server = ConnectedServer();
        server.DBSPTestExecute();
        // The first wait covers the callback reaching the log; the exact line then checks return
        // value 0 followed by the two output values.
        Assert.True(Stage.Until(() => Stage.Logged("SPExecuteResultTest")));
        Assert.True(Stage.Logged("SPExecuteResultTest : 0 - 2 : 2000, [abcdefg]"));

        server.DBSPTestQuery();
        Assert.True(Stage.Until(() => Stage.Logged("SPQueryResultTest")));
        Assert.True(Stage.Logged("SPQueryResultTest : 0 - Tables Count 1 : 0:{ Rows 1 : 0:[1, Gloves, 300]}"));
    }

    [Fact]
    public void UnreachableDatabaseReportsMinusOneWithNoResults()
    {
        // A free local port has no listener, so the connection fails; the finally block clears the
        // variable again.
        System.Environment.SetEnvironmentVariable("SQLCLIENT_MARIADB", "127.0.0.1:" + PlatformTests.FreePort());
        try
        {
            SOLMEZA_GameLogicServer server = ConnectedServer();
            server.DBSPTestQuery();
            server.DBSPTestExecute();
            Assert.True(Stage.Until(() => Stage.Logged("SPExecuteResultTest")));
            // Both callbacks still fire, each with -1 and nothing after the dash.
            Assert.True(Stage.Logged("SPQueryResultTest : -1 - "));
            Assert.True(Stage.Logged("SPExecuteResultTest : -1 - "));
        }
        finally { System.Environment.SetEnvironmentVariable("SQLCLIENT_MARIADB", null); }
    }

    [Fact]
    public void FailingProcedureGivesMinusOneAndTheOutputsAreCopies()
    {
        var storage = new CalbeviaDataStorage(ConnStr);
        Assert.Equal(-1, storage.ExecSProc("NoSuchProcedure", 1));
        // Inputs 21 and " x " give 42 and "[x]": the number is doubled, and the text is trimmed
        // and bracketed.
        Assert.Equal(0, storage.ExecSProc("SPTestExecute", 21, " x "));
        object[] first = storage.GetParams();
        Assert.Equal(new object[] { 42, "[x]" }, first);
        // first still holds 42 after this call, so GetParams returned a copy. Param reads a named
        // output of the latest call: 5 doubled is 10.
        storage.ExecSProc("SPTestExecute", 5, "y");
        Assert.Equal(42, first[0]);
        Assert.Equal(10, storage.Param("@pDouble"));
    }

    [Fact]
    public void TasksOutsideStartAndCloseAreDropped()
    {
        var done = new List<CalbeviaDBTask>();
        var scheduler = new CalbeviaDataScheduler(ConnStr);
        scheduler.SetResultCallback(t => { lock (done) done.Add(t); });
        // This task is added before Start and is dropped. Only the query added between Start and
        // Close reaches the callback.
        scheduler.AddDBWorkTask(new CalbeviaDBExecuteTask("SPTestExecute", new object[] { 1, "a" }, (r, o) => { }));
        scheduler.Start();
        scheduler.AddDBWorkTask(new CalbeviaDBQueryTask("SPTestQuery", new object[] { 1000, "abcdefg" }, (r, d) => { }));
        Assert.True(SpinUntil(() => { lock (done) return done.Count == 1; }));
        scheduler.Close();
        scheduler.AddDBWorkTask(new CalbeviaDBExecuteTask("SPTestExecute", new object[] { 2, "b" }, (r, o) => { }));
        // The sleep gives the task added after Close time to appear; done must still hold the
        // query alone.
        System.Threading.Thread.Sleep(200);
        lock (done)
        {
            Assert.Single(done);
            var query = (CalbeviaDBQueryTask)done[0];
            Assert.Equal(0, query.returnValue);
            // The query's data set holds one table whose first row is the Gloves record.
            Assert.Equal("Gloves", query.result.Tables[0].Rows[0]["Name"]);
        }
    }

    static bool SpinUntil(System.Func<bool> condition) { return System.Threading.SpinWait.SpinUntil(condition, 10000); }
}
