/*
 * Connects this Unity object to a shared CalbeviaGameClient: Awake fetches the client, registers
 * this instance's handlers for connect, disconnect, log, login, privilege query and latency
 * events, and keeps the object alive across scene loads. The expected order is Connect, then
 * OnConnect logs in on success, then UserLoginResult sends RPCUserDataQuery after a successful
 * login. Outgoing remote calls pack CalbeviaVariant arrays and name a server class and handler.
 * The *Result methods that take a CalbeviaNetCArgument read those replies by position. Results are
 * written into static game state: SOLMEZA_GlobalProcess.g_VersionType and
 * SOLMEZA_NetProcess.g_AccountRemainCash.
 */
using BraroDor;
using UnityEngine;

public class SOLMEZA_GameLogicClient : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and the static GameClient property share one client. It stays null
    /// until Awake runs, or if CalbeviaGameClient.Instance() returns null.
    /// </summary>
    private static CalbeviaGameClient gameClient = null;
    
    public static CalbeviaGameClient GameClient
	{
		get { return gameClient; }
	}

	// Client Event Handler
	// ---------------------------------------------------------------------------------
	public void OnConnect(CalbeviaTcpClient client, bool bConnected)
	{
		Log(bConnected? "Connect OK" : "Connect Fail");
		// On success it logs in at once with a fixed user id, user type 1 and the token read from
		// the GAME_ACCESS_TOKEN environment variable. GetEnvironmentVariable returns null when the
		// variable is unset, and that null is passed on unchanged.
		if (bConnected)
		{
			UserLogin("player.001", System.Environment.GetEnvironmentVariable("GAME_ACCESS_TOKEN"), 1);
		}
        else
        {
            Debug.Log("***********************Connect Fail");
        }
	}
	public void OnDisconnect(CalbeviaTcpClient client)
	{
		Log("Disconnect");
	}
	public void OnLog(CalbeviaTcpClient client, int logID, string text)
	{
		Log(logID + ": " + text);
	}

	public void Log(string text)
	{
		Debug.Log(text);
	}
	
  
	
	// Network Facade
	// ---------------------------------------------------------------------------------
	public bool Connect(string userid)
	{
		// These facade methods forward straight to the shared client and return its bool. Unlike
		// the methods below, they do not test the client for null first.
		return gameClient.Connect(userid);
	}

	public bool UserLogin(string userID, string accessToken, byte userType)
	{
		return gameClient.UserLogin(userID, accessToken, userType);
	}

	public bool TestLatency()
	{
		return gameClient.TestLatency();
	}

	public bool AlivePing()
	{
		return gameClient.AlivePing();
	}

    public void PrivilegeQuery(string type)
    {
        // The answer arrives through PrivilegeQueryResult, which Awake registers as the privilege
        // query callback.
        if (gameClient != null)
	    {
            gameClient.UserPrivilegeQuery(type);
        }
    }
    
	// Operation
	// ---------------------------------------------------------------------------------
	public void RPCallTest()
	{
		// The arguments mix a long, two strings built with different flags, and two ints.
		// RPCallTestResult reads element 0 of the reply as Int64 and element 1 as a wide string.
		CalbeviaVariant[] arguments = new CalbeviaVariant[5];
		arguments[0] = new CalbeviaVariant(123412341234L);
		arguments[1] = new CalbeviaVariant("ABC", false);
		arguments[2] = new CalbeviaVariant("中華隊", true);
		arguments[3] = new CalbeviaVariant(143214321);
		arguments[4] = new CalbeviaVariant(65);

        if (gameClient != null)
	    {
		    gameClient.RPCall("SOLMEZA_GameLogicServer", "SOLMEZA_GameLogicServer", "RPCallTestHandler", arguments);
        }
	}
	
    // ---- demo start ----
    public void RPCUserDataQuery()
    {
        CalbeviaVariant[] arguments = new CalbeviaVariant[1];
        arguments[0] = new CalbeviaVariant("player.001", false);

        if (gameClient != null)
        {
            gameClient.RPCall("SOLMEZA_GameLogicServer", "SOLMEZA_GameLogicServer", "RPCUserDataQueryHandler", arguments);
        }
	}
	
	// Response
	private void RPCUserDataQueryResult(BraroDor.CalbeviaNetCArgument args)
    {
		CalbeviaTcpClient client = args.Client;
		CalbeviaVariant[] arguments = args.Arguments;
		
        Debug.Log("RPCUserDataQueryResult:" + arguments[1].GetAString() + ", game privilege:" + arguments[2].GetAString() + ", remain cash:" + arguments[3].GetInt32());
		
		// Reply layout: [0] is an Int16 result code, [1] is a string, [2] is the game privilege
		// string and [3] is the remaining cash as Int32. Only code 0 updates global state.
		short resultCode = arguments[0].GetInt16();
		if (resultCode == 0)
		{
            // Only the exact string "FULL:1:0" gives version type 4. Any other privilege string on
            // success gives 3.
            if (arguments[2].GetAString() == "FULL:1:0")
            {
                SOLMEZA_GlobalProcess.g_VersionType = 4;
            }
            else
            {
                SOLMEZA_GlobalProcess.g_VersionType = 3;
            }
            SOLMEZA_NetProcess.g_AccountRemainCash = arguments[3].GetInt32(); 
        }
        else
        {
            Debug.Log("RPCUserDataQueryResult failed! " + resultCode);
        }
	}

    public void RPCPrivilegeQuery()
    {
        CalbeviaVariant[] arguments = null;

        if (gameClient != null)
        {
            // The call is sent with a null argument array rather than an empty one.
            gameClient.RPCall("SOLMEZA_GameLogicServer", "SOLMEZA_GameLogicServer", "RPCPrivilegeQueryHandler", arguments);
        }
	}
	
	
	// Response 
	private void RPCBuyFullVersionResult(BraroDor.CalbeviaNetCArgument args)
    {
		CalbeviaTcpClient client = args.Client;
		CalbeviaVariant[] arguments = args.Arguments;
		
        Debug.Log("RPCBuyFullVersionResult:" + arguments[0].GetAString() + ", game privilege:" + arguments[1].GetAString() + ", remain cash:" + arguments[2].GetInt32());
        short resultCode = arguments[0].GetInt16();
        string gamePrivilege = arguments[1].GetAString();
        int userRemainCash = arguments[2].GetInt32();
        // On success the menu gets BuyResult(0), then cash and version type 4 are stored. On
        // failure only BuyResult(1) is reported, and cash and version stay as they were.
        if (resultCode == 0)
		{
            SOLMEZA_MainMenuProcess.BuyResult(0);
            SOLMEZA_NetProcess.g_AccountRemainCash = userRemainCash;
            SOLMEZA_GlobalProcess.g_VersionType = 4;
        }
        else
        {
            SOLMEZA_MainMenuProcess.BuyResult(1);
        }
	}
    public void RPCBuyFullVersion()
    {
        CalbeviaVariant[] arguments = new CalbeviaVariant[1];
        // A single byte argument with value 1 is sent.
        arguments[0] = new CalbeviaVariant((byte)1);

        if (gameClient != null)
        {
            gameClient.RPCall("SOLMEZA_GameLogicServer", "SOLMEZA_GameLogicServer", "RPCBuyFullVersionHandler", arguments);
        }
	}
    // ---- demo end ----
	
	
	// Response
	private void UserLoginResult(CalbeviaTcpClient client, int result)
	{
        Debug.Log("UserLoginResult: " + result);
        // Result 0 chains straight into RPCUserDataQuery, so version type and cash are refreshed
        // right after login. Result -3 logs its own message, and every other value logs a generic
        // failure.
        if (result == 0)
        {
            RPCUserDataQuery();
        }
        else if (result == -3)
        {
            Debug.Log("帳號重複登入,請稍候再試.");
        }
        else
        {
            Debug.Log("Loginin failed!");
        }
	}

    private void PrivilegeQueryResult(CalbeviaTcpClient client, string accPrivilege, string gamePrivilege)
    {
        Debug.Log("PrivilegeQueryResult: " + accPrivilege + ", " + gamePrivilege);
        // This handler expects two-part strings, unlike the three-part one checked in
        // RPCUserDataQueryResult. Any value other than "FULL:0" or "FULL:1" leaves g_VersionType
        // unchanged.
        if (gamePrivilege == "FULL:0")
        {
            SOLMEZA_GlobalProcess.g_VersionType = 3;
        }
        else if (gamePrivilege == "FULL:1")
        {
            SOLMEZA_GlobalProcess.g_VersionType = 4;
        }
    }

	private void TestLatencyResult(CalbeviaTcpClient client, int msec)
	{
		Debug.Log("TestLatencyResult: " + msec);
	}
	
	private void RPCallTestResult(BraroDor.CalbeviaNetCArgument args)
    {
		CalbeviaTcpClient client = args.Client;
		CalbeviaVariant[] arguments = args.Arguments;
		
		Debug.Log(arguments[0].GetInt64() + ", " + arguments[1].GetWString());
	}
	
	// Unity Engine
	// ---------------------------------------------------------------------------------
    // This function is called when the instance is loaded (even before Start).
    void Awake()
	{
	    // Keeps this component alive across level loads, so the callbacks bound to this instance
	    // below still have a live target after scene changes.
	    DontDestroyOnLoad(this);

        // networking
        gameClient = CalbeviaGameClient.Instance();
        if (gameClient != null)
	    {
		    gameClient.SetLogLevel(BraroDorLogLevel.ALL);
		    gameClient.SetConnectCallback(OnConnect);
		    gameClient.SetDisconnectCallback(OnDisconnect);
		    gameClient.SetLogCallback(OnLog);
		    gameClient.SetUserLoginCallback(UserLoginResult);
		    gameClient.SetPrivilegeQueryCallback(PrivilegeQueryResult);
		    gameClient.SetTestLatencyCallback(TestLatencyResult);
	    }
	}
	
	void Start()
	{
		// Type.GetType returns null when not running on Mono. In that case, or when the non-public
		// static GetDisplayName method is absent, nothing is logged.
		System.Type type = System.Type.GetType ("Mono.Runtime");

		if (type != null)
        {
		    System.Reflection.MethodInfo dispname = type.GetMethod ("GetDisplayName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

		    if (dispname != null)
			    Debug.Log ("Mono version: " + dispname.Invoke (null, null));
        }
	}
	
	void Update()
	{
	}

	void OnGUI()
	{
	}
    
}
