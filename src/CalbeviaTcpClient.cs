/*
 * Runs a TCP-style client locally, without a socket. Connecting, RPC forwarding and latency tests
 * all become tasks in a queue, which Update drains on Unity's main thread each frame. AddTask
 * locks the queue. Update fires the connect, disconnect and log callbacks, and routes parsed
 * messages to a named GameObject component through SendMessage. Connect and Disconnect also notify
 * the attached CalbeviaTcpServerAgent, which sends RPCs back by queuing receive tasks on this
 * client. Subclasses supply message encoding and decoding, and handle custom message types.
 */
using BraroDor;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;

using LitJson;

public abstract class CalbeviaTcpClient
	: MonoBehaviour
{
	public enum CalbeviaNetTaskType
	{
		CONNECT,
		DISCONNECT,
		RECEIVE,
		LOG,
		FORWARDRPC,
	};

	public class CalbeviaNetTask
	{
		public CalbeviaNetTaskType type;
		public CalbeviaTcpClient session;
		/// <summary>
		/// Milliseconds from Environment.TickCount at the moment the task is made. This value can
		/// be negative once the tick count wraps.
		/// </summary>
		public int createTime;

		public CalbeviaNetTask(CalbeviaNetTaskType t, CalbeviaTcpClient s)
		{
			type = t;
			session = s;
			createTime = System.Environment.TickCount;
		}
	}

	public class CalbeviaNetConnectTask: CalbeviaNetTask
	{
		public bool bConnected;

		public CalbeviaNetConnectTask(CalbeviaTcpClient s, bool connected): base(CalbeviaNetTaskType.CONNECT, s)
		{
			bConnected = connected;
		}
	}

	public class CalbeviaNetDisconnectTask: CalbeviaNetTask
	{
		public CalbeviaNetDisconnectTask(CalbeviaTcpClient s): base(CalbeviaNetTaskType.DISCONNECT, s)
		{
		}
	}

	public class CalbeviaNetReceiveTask: CalbeviaNetTask
	{
		public List<byte> data;

		public CalbeviaNetReceiveTask(CalbeviaTcpClient s, List<byte> d): base(CalbeviaNetTaskType.RECEIVE, s)
		{
			data = d;
		}
	}

	#region Forward RPC
	#region client use
	public class CalbeviaNetLogTask: CalbeviaNetTask
	{
		public int logErrCode;
		public string msg;

		public CalbeviaNetLogTask(CalbeviaTcpClient s, int e, string m): base(CalbeviaNetTaskType.LOG, s)
		{
			logErrCode = e;
			msg = m;
		}
	}
	#endregion

	#region client and server share
	public class CalbeviaNetForwardRPCTask: CalbeviaNetTask
	{
		public string attach;
		public string target;
		public string method;
		public CalbeviaVariant[] args;

		/// <summary>
		/// Forward tasks carry no session. Update uses this client's own _session when it
		/// dispatches them.
		/// </summary>
		public CalbeviaNetForwardRPCTask(string a, string t, string m, CalbeviaVariant[] v): base(CalbeviaNetTaskType.FORWARDRPC, null)
		{
			attach = a;
			target = t;
			method = m;
			args = v;
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Shared by AddTask callers and Update. Every access goes through lock(tasks).
	/// </summary>
	private Queue<CalbeviaNetTask> tasks = new Queue<CalbeviaNetTask>();

	private TcpClient client;

	/// <summary>
	/// Set by Connect and cleared by Disconnect. IsConnected reports it.
	/// </summary>
	private bool alive;

	private event CalbeviaClientConnectCallback connectCallback;
	private event CalbeviaClientDisconnectCallback disconnectCallback;
	private event CalbeviaTestLatencyCallback testLatencyCallback;

	public CalbeviaTcpServerAgent svrAgent;

    protected CalbeviaNetSession _session = new CalbeviaNetSession();

    private int pingLastTime;

	#region logger
	/// <summary>
	/// Bit mask of the levels that Log lets through. SetLogLevel replaces it.
	/// </summary>
	private int logLevel = BraroDorLogLevel.NORMAL;
	private CalbeviaClientLogCallback logCallback;
	#endregion

	public void AddTask(CalbeviaNetTask task)
	{
		lock(tasks)
		{
			tasks.Enqueue(task);
		}
	}

	#region agent callback
	private void OnAgentConnect(CalbeviaNetSession session)
	{
		// This uses Unity's bool test on a component, so a destroyed agent is treated the same as
		// a missing one.
		if (svrAgent)
		{
			svrAgent.OnConnect(session);
		}
	}

	private void OnAgentDisconnect(CalbeviaNetSession session)
	{
		if (svrAgent)
		{
			svrAgent.OnDisconnect(session);
		}
	}
    #endregion

    public CalbeviaTcpServerAgent CreateServerAgent()
    {
        // The result is cast directly, so an object of any other type throws InvalidCastException.
        svrAgent = (CalbeviaTcpServerAgent)CalbeviaGameGlobal.CreateGameServer();
        return svrAgent;
    }

	public void SetConnectCallback(CalbeviaClientConnectCallback callback)
	{
		connectCallback = callback;
	}

	public void SetDisconnectCallback(CalbeviaClientDisconnectCallback callback)
	{
		disconnectCallback = callback;
	}

	#region BraroDorClientLogger
	public void SetLogCallback(CalbeviaClientLogCallback callback)
	{
		logCallback = callback;
	}

	public void SetLogLevel(int level)
	{
		logLevel = level;
	}

	protected void Log(int level, int logErrCode, string msg)
	{
		// level is a bit mask tested against logLevel; with the default of NORMAL, only NORMAL passes,
		// so calls at DEBUG or ERROR are dropped.
		if ((level & logLevel) > 0)
		{
			AddTask(new CalbeviaNetLogTask(this, logErrCode, msg));
		}
    }
    #endregion

    #region test latency
    public void SetTestLatencyCallback(CalbeviaTestLatencyCallback callback)
	{
		testLatencyCallback = callback;
	}
#endregion

	#region message forward
	/// <summary>
	/// The call is dropped until the session is authenticated. Otherwise it waits for Update, which
	/// sends it to the named GameObject component with a CalbeviaNetSArgument.
	/// </summary>
	public void RPCall(string attach, string target, string method, params CalbeviaVariant[] args)
	{
		if (!_session.isAuth)
		{
			return;
		}

		AddTask(new CalbeviaNetForwardRPCTask(attach, target, method, args));
	}
    #endregion

    #region client RPC interface
    /// <summary>
    /// Returns false while client is null. Otherwise it builds the message, runs it through the
    /// subclass encoder and passes the result to SendNetByteData. A null encoding is logged as
    /// SENDDATAFAIL at ERROR level.
    /// </summary>
    public bool SendNetMessage(CalbeviaNetMessage message)
    {
        if (client == null)
        {
		    return false;
        }

        CalbeviaNetByteBuffer buffer = message.BuildMessage();
        if (buffer == null)
        {
            return false;
        }

        List<byte> data = NetDataEncode(buffer.GetWriteBytes());
        if (data == null)
        {
            Log(BraroDorLogLevel.ERROR, BraroDorLogCode.SENDDATAFAIL, "send data encoding fail");
            return false;
        }
        return SendNetByteData(data);
    }

    public bool TestLatency()
    {
        // `System.Environment.TickCount` after system start, it will exceed value of int,
        // and it will become negative value.
        CalbeviaNetMessage message = new CalbeviaNetMessage();
        // Empty routing strings and args of [TESTLATENCY_RESPONSE, current tick] send Update down
        // its system-message branch.
        message.SetTarget(string.Empty, string.Empty, string.Empty, new CalbeviaVariant((int)BRARODOR_MSGTYPE.TESTLATENCY_RESPONSE), new CalbeviaVariant(System.Environment.TickCount));
        // The message loops back as a receive task, so the latency measured is the wait until a
        // later Update drains the queue.
        AddTask(new CalbeviaNetReceiveTask(this, message.BuildMessage().GetWriteBytes()));
        return true;
    }

    public bool AlivePing()
	{
        return true;
	}

    #endregion
    public bool IsConnected()
    {
		return alive;
    }

    /// <summary>
    /// Connect succeeds immediately and ignores ip and port. The agent is notified first, and any
    /// connect callback runs later, in Update.
    /// </summary>
    public bool Connect(string ip, int port)
	{
		// 连客户端时，本地模拟上线
		OnAgentConnect(_session);

		// The connect task is queued only when a connect callback exists, since Update calls
		// connectCallback without a null check.
		alive = true;
		if (connectCallback != null)
	    {
		    AddTask(new CalbeviaNetConnectTask(this, true));
		}

		return true;
	}

	/// <summary>
	/// Only a call made while alive notifies the agent and queues a disconnect task. Repeated calls
	/// just leave alive false.
	/// </summary>
	public void Disconnect()
	{
		if (alive)
		{
			OnAgentDisconnect(_session);

			AddTask(new CalbeviaNetDisconnectTask(this));
			client = null;
		}
		alive = false;
	}

	#region client interface
	/// <summary>
	/// Receives parsed messages with empty routing whose first argument is CUSTOM or above.
	/// </summary>
	protected abstract void HandleReceiveData(CalbeviaNetMessage message);
	/// <summary>
	/// A null return makes SendNetMessage log an error and fail.
	/// </summary>
	protected abstract List<byte> NetDataEncode(List<byte> sendData);
	protected abstract List<byte> NetDataDecode(List<byte> receivedBytes);
	#endregion

	#region Internal IO interface
	bool SendNetByteData(List<byte> data)
    {
		// 直接返回成功
		return true;
    }
	#endregion

	void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		// The lock is held for the whole drain. Other threads wait in AddTask, while tasks queued
		// on this thread by callbacks (the lock is reentrant) are handled in the same pass.
		lock (tasks)
		{
			while(tasks.Count > 0)
			{
				CalbeviaNetTask task = tasks.Dequeue();
				switch(task.type)
				{
				case CalbeviaNetTaskType.CONNECT:
					{
					CalbeviaNetConnectTask connetTask = (CalbeviaNetConnectTask)task;
					// connectCallback and logCallback are called without null checks; a queued
					// task whose callback is unset throws here and leaves the rest of the queue for
					// the next frame.
					connectCallback(connetTask.session, connetTask.bConnected);

                    pingLastTime = System.Environment.TickCount;
					break;
					}
				case CalbeviaNetTaskType.DISCONNECT:
				    {
					if (disconnectCallback != null)
					{
						disconnectCallback(task.session);
					}

                    pingLastTime = 0;
				    break;
					}
				case CalbeviaNetTaskType.RECEIVE:
					{
					CalbeviaNetReceiveTask receiveTask = (CalbeviaNetReceiveTask)task;

					CalbeviaNetMessage message = new CalbeviaNetMessage();
					if (message.ParseMessage(receiveTask.data))
					{
						string attach = message.attach;
						string target = message.target;
						string method = message.method;

						// Non-empty routing sends the message to that GameObject's component by
						// name. A missing object or component quietly drops it.
						if (attach.Length > 0 && target.Length > 0 && method.Length > 0)
						{
						    GameObject go = GameObject.Find(attach);
						    if (go != null)
						    {
							    Component com = go.GetComponent(target);
							    if (com != null)
							    {
									com.SendMessage(method, new CalbeviaNetCArgument(receiveTask.session, message.args));
							    }
						    }
						}
						else
						{
							// Empty routing marks a system message, whose first argument holds the
							// message type.
							int msgType = message.args[0].GetInt32();
							// Types below CUSTOM (9999) are handled here; CUSTOM and above go
							// to the subclass.
							if (msgType < (int)BRARODOR_MSGTYPE.CUSTOM)
							{
								switch(msgType)
								{
									case (int)BRARODOR_MSGTYPE.TESTLATENCY_RESPONSE:
									{
									// Both values are int milliseconds, so 105000 now minus 104980
									// sent gives 20. Under C#'s default unchecked arithmetic, the
									// difference stays right even if TickCount wrapped in between.
									int timeToComplete = System.Environment.TickCount - message.args[1].GetInt32();

									string log = "TESTLATENCY : " + timeToComplete;
                                    Log(BraroDorLogLevel.DEBUG, BraroDorLogCode.TEST, log);						

								    if (testLatencyCallback != null)
									{
										testLatencyCallback(this, timeToComplete);
								    }
									break;
									}
									default:
									break;
								}
							}
							else
							{
								HandleReceiveData(message);
							}
						}
					}
					break;
					}
				case CalbeviaNetTaskType.LOG:
					{
					CalbeviaNetLogTask logTask = (CalbeviaNetLogTask)task;
					logCallback(logTask.session, logTask.logErrCode, logTask.msg);
					break;
					}
				case CalbeviaNetTaskType.FORWARDRPC:
					{
					CalbeviaNetForwardRPCTask fwdTask = (CalbeviaNetForwardRPCTask)task;
					// Unlike the RECEIVE branch, this dispatch is wrapped in a try block. An
					// exception is written to the Unity console and the queue keeps draining.
					try
					{
						GameObject go = GameObject.Find(fwdTask.attach);
						if (go != null)
						{
							Component com = go.GetComponent(fwdTask.target);
							if (com != null)
							{
								com.SendMessage(fwdTask.method, new CalbeviaNetSArgument(_session, fwdTask.args));
							}
						}
					}
					catch(Exception ex)
					{
						Debug.Log(ex.ToString());
					}
					break;
					}
				}
			}
		}
    }

    /// <summary>
    /// Destroying the component runs Disconnect, so the agent hears of the disconnect if the client
    /// was alive.
    /// </summary>
    void OnDestroy()
    {
		Disconnect();
    }
}
