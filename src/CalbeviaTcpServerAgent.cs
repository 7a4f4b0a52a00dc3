/*
 * A Unity component that implements CalbeviaNetServer for a single local client. Listening,
 * closing and per-client operations do nothing. RPCs become receive tasks on the CalbeviaTcpClient
 * set through SetClient. Connect, disconnect and login events go to callbacks registered by the
 * setters, and each is skipped when its callback is unset.
 */
using UnityEngine;

public class CalbeviaTcpServerAgent
	: MonoBehaviour
	, BraroDor.CalbeviaNetServer
{
	#region implements: CalbeviaNetServerCallback
	public void SetConnectCallback(BraroDor.CalbeviaSessionConnectCallback callback)
	{
		connectCallback = callback;
	}

	public void SetDisconnectCallback(BraroDor.CalbeviaSessionDisconnectCallback callback)
	{
		disconnectCallback = callback;
	}

	public void SetLoginCallback(BraroDor.CalbeviaSessionLoginCallback callback)
	{
		loginCallback = callback;
	}

	public void SetNotifierKickUser(BraroDor.CalbeviaNotifierKickUser notifier)
	{
		notifierKickUser = notifier;
	}
	// logger
	public void SetLogCallback(BraroDor.CalbeviaSessionLogCallback callback)
	{
	}
	// logger
	public void SetLogLevel(int level)
	{
	}
	#endregion

	#region createLocalServerSession
	/// <summary>
	/// Reuses a scene object with the given name if one exists. Otherwise it instantiates the
	/// Resources prefab of that name, gives the copy the same name, and keeps it across scene
	/// loads.
	/// </summary>
	public static CalbeviaTcpServerAgent Instance(string serverTypeName) 
    {
        GameObject obj = GameObject.Find(serverTypeName);
        if (obj == null)
        {
            obj = GameObject.Instantiate(Resources.Load(serverTypeName)) as GameObject;
            obj.name = serverTypeName;
            DontDestroyOnLoad(obj);
        }
        // Returns null when the object has no CalbeviaTcpServerAgent component.
        CalbeviaTcpServerAgent server = (CalbeviaTcpServerAgent)obj.GetComponent("CalbeviaTcpServerAgent");
        return server;
    }
	#endregion

#region implements: BraroDor.CalbeviaNetServer
    // tcp server interface
    public bool Listen(int bindPort)
	{
		// Reports success without binding anything.
		return true;
	}

	// 监听
	public bool Listen(string bindIP, int bindPort)
	{
		return true;
	}
    
	// 关闭
	public void Close()
	{
	}

	// 通知消息
	public void RPCall(BraroDor.CalbeviaNetSession session, string attach, string target, string method, params CalbeviaVariant[] args)
	{
		// The session argument is not used. Every call reaches the single client, which parses and
		// dispatches the message in its next Update.
		BraroDor.CalbeviaNetMessage message = new BraroDor.CalbeviaNetMessage();
		message.SetTarget(attach, target, method, args);
		// SetClient must have been called first; with _client null this line throws.
		_client.AddTask(new CalbeviaTcpClient.CalbeviaNetReceiveTask(_client, message.BuildMessage().GetWriteBytes()));
	}

	public void RPCallBroadcast(string attach, string target, string method, params CalbeviaVariant[] args)
	{
        // A broadcast is the same single-client delivery, with a null session.
        RPCall(null, attach, target, method, args);
    }

	// 关闭指定套接字
	public void CloseClient(BraroDor.CalbeviaNetSession session)
    {
	}

    #region CalbeviaNetSessionSvrAgent interface 
    public void WorkCompleteRemoveSession(BraroDor.CalbeviaNetSession session)
    {
        // Only writes a console line. No session bookkeeping is kept here.
        Debug.Log("CalbeviaTcpServerAgent::WorkCompleteRemoveSession: OK");
	}

    #endregion

    public void DisconnectAll()
    {

    }
#endregion

	#region events
	//net agent
	public void OnConnect(BraroDor.CalbeviaNetSession session)
	{
		if (connectCallback != null)
		{
			connectCallback(session);
		}
	}

	// net agent
	public void OnDisconnect(BraroDor.CalbeviaNetSession session)
	{
		if (disconnectCallback != null)
		{
			disconnectCallback(session);
		}
	}

	// dyn logic
	public void OnLogin(BraroDor.CalbeviaNetSession session, string userid, string accessToken)
	{
		if (loginCallback != null)
		{
			loginCallback(session, userid, accessToken);
		}
	}
	#endregion	

	BraroDor.CalbeviaSessionConnectCallback connectCallback;
	BraroDor.CalbeviaSessionDisconnectCallback disconnectCallback;
	BraroDor.CalbeviaSessionLoginCallback loginCallback;

	BraroDor.CalbeviaNotifierKickUser notifierKickUser;

	CalbeviaTcpClient _client;
	/// <summary>
	/// Links this agent to the client whose task queue receives every RPCall.
	/// </summary>
	public void SetClient(CalbeviaTcpClient c) { _client = c; }
}
