/*
 * Unity component that hosts a game server and ties client requests to asynchronous privilege,
 * payment and database services. Start creates the server and registers the connect, disconnect,
 * login, kick and log callbacks, and the other server wrappers need it to have run first.
 * Logged-in users are kept twice: by session, which request handlers use, and by user id, which
 * agent callbacks use because they get back only the context array they were given. Each client
 * request starts a chain of agent calls whose result callbacks update the stored user record and
 * finally answer the session with RPCall. The database methods start a shared scheduler and log
 * stored-procedure results.
 */
using UnityEngine;
using System.Collections.Generic;

using BraroDor;

public class SOLMEZA_GameLogicServer : MonoBehaviour
{
    /// <summary>
    /// Null until Start assigns it; Listen, DisconnectAll, Close, LogoutComplete and the result
    /// callbacks use it without a null check.
    /// </summary>
    private BraroDor.CalbeviaNetServer gameServer = null;

    /// <summary>
    /// One record per session, added on login and removed on disconnect; request handlers ignore
    /// sessions that are not in it.
    /// </summary>
    private Dictionary<CalbeviaNetSession, SOLMEZA_UserData> dicUserData = new Dictionary<CalbeviaNetSession, SOLMEZA_UserData>();
    /// <summary>
    /// A second login with the same id from another session overwrites the entry, so the id maps to
    /// the newest session's record.
    /// </summary>
    private Dictionary<string, SOLMEZA_UserData> dicUserIDMapData = new Dictionary<string, SOLMEZA_UserData>();

    public CalbeviaNetServer GameServer
    {
        get 
        {
            return gameServer;
        }
    }


    public void OnConnect(CalbeviaNetSession session)
    {
        Log("OnConnect at server");
    }

    public void OnDisconnect(CalbeviaNetSession session)
    {
        Log("OnDisconnect at server");

        // Sessions that never logged in have no record, so only the server-side removal below runs
        // for them.
        if (dicUserData.ContainsKey(session) == true)
        {
            SOLMEZA_UserData userData = dicUserData[session];

            // A later session of the same user has taken the id over; its entry stays.
            if (dicUserIDMapData.ContainsKey(userData.id) == true && dicUserIDMapData[userData.id] == userData)
            {
                dicUserIDMapData.Remove(userData.id);
            }
            dicUserData.Remove(session);
        }

        // Runs on each disconnect, logged in or not.
        LogoutComplete(session);
    }

    public void OnLogin(CalbeviaNetSession session, string userid, string accessToken)
    {
        Debug.Log("OnLogin at server: " + userid);

        // A repeated login on the same session is ignored, so the first id stays bound to that
        // session.
        if (dicUserData.ContainsKey(session) == false)
        {
            SOLMEZA_UserData userData = new SOLMEZA_UserData();
            userData.session = session;
            userData.id = userid;

            dicUserData.Add(session, userData);
            // Indexer assignment, not Add, so an id already mapped from another session is
            // replaced instead of throwing.
            dicUserIDMapData[userData.id] = userData;
        }
    }

    public void OnNotifierKickUser(CalbeviaNetSession session)
    {
        Log("OnNotifierKickUser: " + session.GetSessionID());
        // Only the server-side removal runs here; the user records are cleared by OnDisconnect.
        this.LogoutComplete(session);
    }

    public void OnLog(int logID, string text, CalbeviaNetSession session)
    {
        this.Log(logID + ":" +text);
    }

    void Awake()
    {
         // Keeps the component, and with it the server and both dictionaries, alive across scene
         // loads.
         DontDestroyOnLoad(this);
    }

	void Start () 
    {
        gameServer = CalbeviaGameGlobal.CreateGameServer();
		
        // If creation returns null, no callbacks are registered.
        if (gameServer != null)
        {
            gameServer.SetLogLevel(BraroDorLogLevel.ALL);
            
            gameServer.SetConnectCallback(OnConnect);
            gameServer.SetDisconnectCallback(OnDisconnect);

            gameServer.SetLoginCallback(OnLogin);
            gameServer.SetNotifierKickUser(OnNotifierKickUser);

            gameServer.SetLogCallback(OnLog);
        }
	}

    public bool Listen(string bindIP, int bindPort)
    {
        return gameServer.Listen(bindIP, bindPort);
    }

    public void DisconnectAll()
    {
        gameServer.DisconnectAll();
    }

    public void Close()
    {
        gameServer.Close();
    }
 
    public void Log(string msg)
    {
        Debug.Log(msg);
    }

    /// <summary>
    /// Hands the session back to the server for removal; called from both disconnect and kick.
    /// </summary>
    private void LogoutComplete(CalbeviaNetSession session)
    {
        gameServer.WorkCompleteRemoveSession(session);
    }

    /*for test*/
    private void RPCallTestHandler(CalbeviaNetSArgument objParam)
    {
        CalbeviaNetSession session = objParam.Session;
        // Arguments are read by position with fixed types: Int64, ANSI string, wide string, Int32,
        // byte, so the caller must send at least these five in this order.
        CalbeviaVariant[] paramArray = objParam.Arguments;

        Debug.Log("RPCallTestHandler: " + session.GetSessionID() + " , " + paramArray[0].GetInt64() + " ,"
            + paramArray[1].GetAString() + " , " + paramArray[2].GetWString() + " , " + paramArray[3].GetInt32() + ", " + paramArray[4].GetByte());

        CalbeviaVariant[] inParams = new CalbeviaVariant[2];

        inParams[0] = new CalbeviaVariant(123412341234);
        inParams[1] = new CalbeviaVariant("中華隊", true);
        // Replies to the calling session through the client's RPCallTestResult with the two values
        // above.
        gameServer.RPCall(session, "SOLMEZA_GameLogicClient", "SOLMEZA_GameLogicClient", "RPCallTestResult", inParams);
    }
    /// <summary>
    /// First step of the user data chain: privilege query, then PrivilegeQueryResult stores
    /// privileges and starts the cash query, then PaymentQeuryCashResult stores cash and replies
    /// with RPCUserDataQueryResult. A session with no record gets no reply.
    /// </summary>
    private void RPCUserDataQueryHandler(CalbeviaNetSArgument objParam)
    {
        CalbeviaNetSession session = objParam.Session;
        CalbeviaVariant[] paramArray = objParam.Arguments;

        Debug.Log("RPCUserDataQueryHandler(): " + session.GetSessionID());

        if (dicUserData.ContainsKey(session) == true)
        {
            SOLMEZA_UserData userData = dicUserData[session];
            Debug.Log("SOLMEZA_UserData:" + userData.id);

            // Context passed through to PrivilegeQueryResult, which requires exactly two elements:
            // id at 0, token at 1.
            object[] objParams = new object[2];
            objParams[0] = userData.id;
            objParams[1] = userData.accessToken;

            CalbeviaPrivilegeAgent agent = new CalbeviaPrivilegeAgent();
            agent.QueryPrivilegeDataSet(userData.id, "MYTEST", new CalbeviaPrivilegeQeuryCallback(PrivilegeQueryResult), objParams);
        }
    }

    private void RPCPrivilegeQueryHandler(CalbeviaNetSArgument objParam)
    {
        // The session user's privileges, through the same query and reply as the user data.
        RPCUserDataQueryHandler(objParam);
    }

    public void AccountCashQuery(string userid, string accesstoken)
    {
        CalbeviaPaymentAgent agent = new CalbeviaPaymentAgent();
        // Two elements to match the Length == 2 check in PaymentQeuryCashResult.
        object[] objParams2 = new object[2];
        objParams2[0] = userid;
        objParams2[1] = accesstoken;

        agent.QueryCash(userid, accesstoken, new CalbeviaPaymentQeuryCashCallback(PaymentQeuryCashResult), objParams2);
    }

    private void RPCBuyFullVersion()
    {
        CalbeviaPaymentAgent agent = new CalbeviaPaymentAgent();
        // Uses a fixed user, token and price, not a session record; the result goes to the same
        // callback as RPCBuyFullVersionHandler.
        string userid = "testuser.123";
        string accesstoken = "<ACCESS_TOKEN>";  /*to receive from client*/
        int price = 20;

        // Three elements: id, token, price; PaymentPayWithCashResult requires exactly three on its
        // success path.
        object[] callbackArgs = new object[2 + 1];
        callbackArgs[0] = userid;
        callbackArgs[1] = accesstoken;
        callbackArgs[2] = price;

        agent.PayWithCash(userid, accesstoken, price, new CalbeviaPaymentPayWithCashCallback(PaymentPayWithCashResult), callbackArgs);
    }

    private void PrivilegeFull(string userid)
    {
        CalbeviaPrivilegeAgent agent2 = new CalbeviaPrivilegeAgent();
        // Read back by PrivilegeFPrivilegeResult as id, privilege name and value.
        object[] objParams2 = new object[3];
        objParams2[0] = userid; /*userid */
        objParams2[1] = "FULL";
        objParams2[2] = "1";

        agent2.GiveFPrivilege(userid, "MYTEST", "FULL", "1", new CalbeviaPrivilegeExecuteCallback(PrivilegeFPrivilegeResult), objParams2);

    }

    /// <summary>
    /// Purchase chain: pay 20 from cash, then on success PaymentPayWithCashResult stores the cash
    /// and calls PrivilegeFull, whose callback replies RPCBuyFullVersionResult; on failure the
    /// payment callback replies at once. A session with no record gets no reply.
    /// </summary>
    public void RPCBuyFullVersionHandler(CalbeviaNetSArgument objParam)
    {
        CalbeviaNetSession session = objParam.Session;
        CalbeviaVariant[] paramArray = objParam.Arguments;

        if (dicUserData.ContainsKey(session) == true)
        {
            SOLMEZA_UserData userData = dicUserData[session];
            Debug.Log("SOLMEZA_UserData:" + userData.id);

            string userid = userData.id;
            string accesstoken = userData.accessToken;  /*to receive from client*/

            CalbeviaPaymentAgent agent = new CalbeviaPaymentAgent();

            int price = 20;

            object[] callbackArgs = new object[2 + 1];
            callbackArgs[0] = userData.id;
            callbackArgs[1] = userData.accessToken;
            callbackArgs[2] = price;

            agent.PayWithCash(userid, accesstoken, price, new CalbeviaPaymentPayWithCashCallback(PaymentPayWithCashResult), callbackArgs);
        }
    }

    public void PrivilegeQueryResult(CalbeviaPrivilegeDBData data, object[] args)
    {
        // A null result ends the chain here, so the client gets no RPCUserDataQueryResult.
        if (data == null)
            return;

        string accountPrivilege = GetPrivilegeString(data.ACCOUNTPRIVILEGE);
        string gamePrivilege = GetPrivilegeString(data.GAMEPRIVILEGE);

        Debug.Log("PrivilegeQueryResult: " + accountPrivilege + "," + gamePrivilege);

        if (args.Length == 2)
        {
            string userid = args[0].ToString();
            if (dicUserIDMapData.ContainsKey(userid) == true)
            {
            }

            // The indexer throws KeyNotFoundException if the id is no longer mapped, for example
            // when the user disconnected while the query was pending; the later callbacks look up
            // users the same way.
            SOLMEZA_UserData userData = dicUserIDMapData[args[0].ToString()];
            userData.accPrivilege = accountPrivilege;
            userData.gamePrivilege = gamePrivilege;

            // Passes the same id and token on, continuing the chain to PaymentQeuryCashResult.
            AccountCashQuery(args[0].ToString(), args[1].ToString());
        }
        else
        {
            Debug.Log("args numbers is not correct!");
        }


    }
    public void PrivilegeFPrivilegeResult(int result, object[] args)
    {
        Debug.Log("PrivilegeFPrivilegeResult: " + result + "," + args[0] + ":" + args[1] + ":" + args[2]);

        if (args.Length == 3)
        {
            //userid = args[0]
            string userid = args[0].ToString();
            if (dicUserIDMapData.ContainsKey(userid) == true)
            {
            }

            SOLMEZA_UserData userData = dicUserIDMapData[args[0].ToString()];
            // Replaces the stored privilege string with name:value followed by "0"; args "FULL"
            // and "1" give "FULL:10", a different shape from GetPrivilegeString's
            // name:value:expire entries.
            userData.gamePrivilege = args[1] + ":" + args[2] + "0";

            CalbeviaVariant[] inParams = new CalbeviaVariant[3];
            // The client receives result as short, the privilege string, then remaining cash, in
            // that order.
            inParams[0] = new CalbeviaVariant((short)result);
            inParams[1] = new CalbeviaVariant(userData.gamePrivilege, false);
            inParams[2] = new CalbeviaVariant(userData.userReaminCash);
            gameServer.RPCall(userData.session, "SOLMEZA_GameLogicClient", "SOLMEZA_GameLogicClient", "RPCBuyFullVersionResult", inParams);
        }

    }

    /// <summary>
    /// Joins entries as name:value:expire separated by commas; entries A/1/t1 and B/2/t2 give
    /// "A:1:t1,B:2:t2", and an empty list gives an empty string.
    /// </summary>
    string GetPrivilegeString(List<CalbeviaPrivilegeData> dataList)
    {
        string versionString = string.Empty;
        foreach (CalbeviaPrivilegeData data in dataList)
        {
            string versionKeyValue = data.PrivilegeName + ":" + data.PrivilegeValue + ":" + data.PrivilegeExpireTime;
            // Each entry contains at least two colons, so the string is empty only before the
            // first entry, and no leading comma is written.
            if (versionString != string.Empty)
                versionString += ",";

            versionString += versionKeyValue;
        }
        return versionString;
    }

    public void ChangePrivilegeResult(int retuenValue, object[] args)
    {
        Debug.Log("ChangePrivilegeResult: " + retuenValue + "," + args[0] + ":" + args[1] + ":" + args[2]);
    }

    /// <summary>
    /// Last step of the user data chain: stores the cash and replies with result, id, game
    /// privilege string and cash.
    /// </summary>
    public void PaymentQeuryCashResult(int result, int cash, object[] args)
    {
        Debug.Log("PaymentQeuryCashResult: " + result + ":" + cash + ":" + args[0] + ":" + args[1]);
        if (args.Length == 2)
        {
            //userid = args[0]
            //accesstoken = args[1]
            string userid = args[0].ToString();
            if (dicUserIDMapData.ContainsKey(userid) == true)
            {
            }

            SOLMEZA_UserData userData = dicUserIDMapData[args[0].ToString()];
            userData.userReaminCash = cash;

            CalbeviaVariant[] inParams = new CalbeviaVariant[4];
            // The byte cast keeps only the low 8 bits of result; 0 stays 0, 256 also becomes 0.
            inParams[0] = new CalbeviaVariant((byte)result);
            inParams[1] = new CalbeviaVariant(userData.id, false);
            inParams[2] = new CalbeviaVariant(userData.gamePrivilege, false);
            inParams[3] = new CalbeviaVariant(userData.userReaminCash);
            gameServer.RPCall(userData.session, "SOLMEZA_GameLogicClient", "SOLMEZA_GameLogicClient", "RPCUserDataQueryResult", inParams);
        }
        else
        {
            Debug.Log("args numbers is not correct!");
        }
    }
    public void PaymentPayWithCashResult(int result, int currentCash, object[] args)
    {
        Debug.Log("PaymentPayWithCashResult: " + result + ":" + currentCash + ":" + args[0] + ":" + args[1] + ":" + args[2]);
        // Result 0 continues to PrivilegeFull; any other value replies at once with two values,
        // result and cash, where the success path later sends three.
        if (result == 0)
        {
            if (args.Length == 3)
            {
                //userid = args[0]
                //accesstoken = args[1]
                //price = args[2]
                string userid = args[0].ToString();
                if (dicUserIDMapData.ContainsKey(userid) == true)
                {
                }

                SOLMEZA_UserData userData = dicUserIDMapData[args[0].ToString()];
                // This stored cash is what PrivilegeFPrivilegeResult later reports as remaining.
                userData.userReaminCash = currentCash;

                PrivilegeFull(args[0].ToString());
            }
            else
            {
                Debug.Log("args numbers is not correct!");
            }
        }
        else
        {
            Debug.Log("Qeury Cash Result failed");

            //userid = args[0]
            //accesstoken = args[1]
            //price = args[2]
            string userid = args[0].ToString();
            if (dicUserIDMapData.ContainsKey(userid) == true)
            {
            }

            SOLMEZA_UserData userData = dicUserIDMapData[args[0].ToString()];
            CalbeviaVariant[] inParams = new CalbeviaVariant[2];
            inParams[0] = new CalbeviaVariant((short)result);
            inParams[1] = new CalbeviaVariant(currentCash);
            gameServer.RPCall(userData.session, "SOLMEZA_GameLogicClient", "SOLMEZA_GameLogicClient", "RPCBuyFullVersionResult", inParams);
        }
    }

    /* for db interface*/
    public void DBConnect()
    {
        // Nothing happens if the scheduler instance is null.
        CalbeviaDatabaseScheduler scheduler = CalbeviaDatabaseScheduler.Instance();
        if (scheduler != null)
        {
            string dbServerIP = "10.15.20.77";
            int dbServerIPPort = 1433; /*SQL server tcp port*/
            string dbName = "CalbeviaPrivilegeDB";
            string dbOwnerID = "sa";
            string dbOwnerPassword = "<DB_PASSWORD>";

            string connStr = string.Empty;
            // Produces the form "Data Source=host,port;Initial Catalog=name;User
            // Id=id;Password=pw;".
            connStr += "Data Source=" + dbServerIP + "," + dbServerIPPort + ";";
            
            connStr += "Initial Catalog=" + dbName + ";";
            connStr += "User Id=" + dbOwnerID + ";";
            connStr += "Password=" + dbOwnerPassword + ";";
            
            // The password segment is replaced before logging, so only the masked string is
            // printed.
            Debug.Log("connStr: " + connStr.Replace("Password=" + dbOwnerPassword, "Password=****"));  
          
            scheduler.StartSchedule(connStr);
        }
    }
    
	
	
    public void DBSPTestExecute()
    {
        CalbeviaDatabaseScheduler scheduler = CalbeviaDatabaseScheduler.Instance();
        if (scheduler != null)
        {
            object[] inParams = new object[2];
            inParams[0] = 1000;
            inParams[1] = "abcdefg ";
            // Two positional parameters; the outcome arrives in SPExecuteResultTest.
            scheduler.ExecuteSP("SPTestExecute", inParams, new BeldaRa.CalbeviaDBExecuteResultCallback(SPExecuteResultTest));
        }
    }

    public void DBSPTestQuery()
    {
        CalbeviaDatabaseScheduler scheduler = CalbeviaDatabaseScheduler.Instance();
        if (scheduler != null)
        {
            object[] inParams = new object[2];
            inParams[0] = 1000;
            inParams[1] = "abcdefg ";
            // Same parameters as the execute test; the returned DataSet arrives in
            // SPQueryResultTest.
            scheduler.QuerySP("SPTestQuery", inParams, new BeldaRa.CalbeviaDBQueryResultCallback(SPQueryResultTest));
        }
    }

    /// <summary>
    /// Formats "count : v1, v2"; results {5, "x"} give "2 : 5, x", and null or empty results give
    /// an empty string.
    /// </summary>
    public void SPExecuteResultTest(int retValue, object[] results)
    {
        string strResults = string.Empty;
        if (results != null && results.Length > 0)
        {
            strResults = results.Length + " : ";
            for (int i = 0; i < results.Length; i++)
            {
                if (i > 0)
                    strResults += ", ";

                strResults += results[i].ToString();
            }
        }

        Log("SPExecuteResultTest : " + retValue + " - " + strResults);
    }

    public void SPQueryResultTest(int retValue, System.Data.DataSet result)
    {
        string resultsString = string.Empty;

        if (result != null)
        {
            // Nests tables, rows and columns: one table holding a row (1, "a") gives "Tables Count
            // 1 : 0:{ Rows 1 : 0:[1, a]}". A null DataSet leaves the string empty.
            resultsString = "Tables Count " + result.Tables.Count + " : ";
            if (result.Tables.Count > 0)
            {
                for (int i = 0; i < result.Tables.Count; i++)
                {
                    resultsString += i + ":{ Rows " + result.Tables[i].Rows.Count + " : ";
                    for (int j = 0; j < result.Tables[i].Rows.Count; j++)
                    {
                        resultsString += j + ":[";
                        for (int k = 0; k < result.Tables[i].Rows[j].ItemArray.Length; k++)
                        {
                            if (k > 0)
                                resultsString += ", ";

                            resultsString += result.Tables[i].Rows[j].ItemArray[k].ToString();
                        }
                        resultsString += "]";
                    }
                    resultsString += "}";
                }
            }
        }
        Log("SPQueryResultTest : " + retValue + " - " + resultsString);
        // Log also calls Debug.Log, so this message appears twice in the Unity log.
        Debug.Log("SPQueryResultTest : " + retValue + " - " + resultsString);
    }
}
