/*
 * A Unity-hosted TCP game client that connects to a server chosen from configuration by user ID
 * and XOR-masks every byte in both directions with a fixed key. Login and privilege replies are
 * built here as CalbeviaNetMessage objects and queued on this client as receive tasks.
 * HandleReceiveData switches on their first argument and passes the results to the callbacks set
 * through the two setters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;

using BraroDor;



public class CalbeviaGameClient : CalbeviaTcpClient
{
	const string 	CALBEVIA_ENDECODE_CASE1_MAGICCODE = "PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_KEY_PLACEHOLDER_K";
	/// <summary>
	/// Only the first 189 key characters are used, and each character is cut to its low byte when
	/// it is XORed.
	/// </summary>
	const int 		CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN = 189;
	
	/// <summary>
	/// The setters below assign these events, so each call replaces the earlier handler instead of
	/// adding to it.
	/// </summary>
	private event CalbeviaPrivilegeQueryCallback privilegeQueryCallback;
	private event CalbeviaUserLoginCallback userLoginCallback;
	
	
	public CalbeviaGameClient()
	{
		
	}
	
	/// <summary>
	/// Reuses the scene object found by name or creates it from the Resources prefab and keeps it
	/// across scene loads. Each call also asks for a server agent and, if one comes back, binds it
	/// to this client.
	/// </summary>
	public static new CalbeviaGameClient Instance() 
	{
		
		GameObject tempObj = GameObject.Find("CalbeviaGameClientObject"); 
		if (tempObj == null)
		{
			
			tempObj = GameObject.Instantiate(Resources.Load("CalbeviaGameClientObject")) as GameObject;
			tempObj.name = "CalbeviaGameClientObject";
			GameObject.DontDestroyOnLoad(tempObj);
		}
		
		CalbeviaGameClient tempClient = (CalbeviaGameClient)tempObj.GetComponent("CalbeviaGameClient");
		CalbeviaTcpServerAgent agent = tempClient.CreateServerAgent();			
		if(agent != null){
			agent.SetClient(tempClient); 
		}
		
		return tempClient;
	}
	
	public void OnAgentLogin(BraroDor.CalbeviaNetSession session, string userid, string accessToken)
	{
		if (svrAgent != null)
		{
			svrAgent.OnLogin(session, userid, accessToken);
		}
	}
	
	
	public void SetPrivilegeQueryCallback(CalbeviaPrivilegeQueryCallback callback)
	{
		privilegeQueryCallback = callback;
	}

	public void SetUserLoginCallback(CalbeviaUserLoginCallback callback)
	{
		userLoginCallback = callback;
	}

	/// <summary>
	/// Returns false when the configuration fails to load or has no server for this user ID;
	/// otherwise the address overload decides the result.
	/// </summary>
	public bool Connect(string userid)
	{
		CalbeviaConfigure configure = new CalbeviaConfigure();
		if (!configure.LoadConfig()) return false;
		
		CalbeviaGameSvrInfo svrinfo = configure.GetGameServerInfo(userid);
		if (svrinfo == null) return false;
		
		return Connect(svrinfo.svrIP, svrinfo.svrPORT);
	}

	protected override void HandleReceiveData(BraroDor.CalbeviaNetMessage message)
	{
		// args[0] holds the message type; any type other than the two below is ignored.
		CALBEVIA_GAME_MSGTYPE type = (CALBEVIA_GAME_MSGTYPE)message.args[0].GetInt32();
		switch(type)
		{
		case CALBEVIA_GAME_MSGTYPE.USER_LOGIN_RESPONSE:
			int state = message.args[1].GetInt32();
			Log(BraroDorLogLevel.DEBUG, BraroDorLogCode.TEST, "USERLOGIN : " + state);
			if (userLoginCallback != null) userLoginCallback(this, state);
			// The callback runs before the disconnect, so it still receives a nonzero state, such
			// as -1 from a rejected UserLogin.
			if (state != 0) Disconnect();
			break;
		case CALBEVIA_GAME_MSGTYPE.PRIVILEGE_QEURY_RESPONSE:
			string standard = message.args[1].GetAString();
			string vip = message.args[2].GetAString();
			Log(BraroDorLogLevel.DEBUG, BraroDorLogCode.TEST, "PRIVILEGE_QEURY : " + standard + ", " + vip);
			if (privilegeQueryCallback != null) privilegeQueryCallback(this, standard, vip);
			break;
		default:
			break;
		}
	}

    /// <summary>
    /// Byte i is XORed with key character i mod 189 into a 189-byte buffer, which is flushed each
    /// time it fills; the final partial block is trimmed to its used length. For example, 400 bytes
    /// give two full blocks (378 bytes) plus 22 trailing bytes. Empty input returns an empty list.
    /// </summary>
    protected override List<byte> NetDataEncode(List<byte> dataBytes)
	{
		byte[] encBytes = new byte[CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN];
		int idx = 0;
		
		List<byte> returnData = new List<byte>();
		
		int c = dataBytes.Count;
		if (c > 0)
		{
			for (int i = 0; i < c; i++)
			{
				// The left-hand index is taken before idx++ runs, so the buffer slot and the key
				// character share the same position.
				encBytes[idx] = (byte)(dataBytes[i]^CALBEVIA_ENDECODE_CASE1_MAGICCODE[idx++]);
				if (idx >= CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN)
				{
					// AddRange copies the buffer's current contents, so refilling the buffer
					// afterward leaves returnData unchanged.
					returnData.AddRange(encBytes);
					idx = 0;
				}
			}
		
			if (idx > 0)
			{
				List<byte> left = new List<byte>(encBytes);
				// Slots from idx onward still hold bytes from the previous block, so they are
				// removed.
				left.RemoveRange(idx, CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN-idx);
				returnData.AddRange(left);
			}
		}
		
		return returnData;
	}
	
    /// <summary>
    /// Uses the same XOR as NetDataEncode; XORing twice with the same key restores the input.
    /// </summary>
    protected override List<byte> NetDataDecode(List<byte> dataBytes)
	{
		byte[] encBytes = new byte[CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN];
		int idx = 0;
		
		List<byte> returnData = new List<byte>();
		
		int c = dataBytes.Count;
		if (c > 0)
		{
			for (int i = 0; i < c; i++)
			{
				encBytes[idx] = (byte)(dataBytes[i]^CALBEVIA_ENDECODE_CASE1_MAGICCODE[idx++]);
				if (idx >= CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN)
				{
					returnData.AddRange(encBytes);
					idx = 0;
				}
			}
		
			if (idx > 0)
			{
				List<byte> left = new List<byte>(encBytes);
				left.RemoveRange(idx, CALBEVIA_ENDECODE_CASE1_MAGICCODE_LEN-idx);
				returnData.AddRange(left);
			}
		}
		
		return returnData;
	}
	
	
	
	/// <summary>
	/// Always returns true. The login outcome, 0 on a token match and -1 otherwise, travels in
	/// args[1] of the queued reply.
	/// </summary>
	public bool UserLogin(string userID, string accessToken, byte userType)
	{
		int result = -1;
		// The token that the game server takes comes from the GAME_ACCESS_TOKEN setting; unset, no
		// login succeeds.
		string serverToken = System.Environment.GetEnvironmentVariable("GAME_ACCESS_TOKEN");
		
		if (!string.IsNullOrEmpty(serverToken) && accessToken == serverToken)
		{
			result = 0;
		}
		
		CalbeviaNetMessage message = new CalbeviaNetMessage();
		
		CalbeviaVariant[] args = new CalbeviaVariant[2];
		args[0] = new CalbeviaVariant((int)CALBEVIA_GAME_MSGTYPE.USER_LOGIN_RESPONSE);
		args[1] = new CalbeviaVariant(result);
		
		message.SetTarget(string.Empty, string.Empty, string.Empty, args);
		
		// The session is marked authenticated before the agent is told, and only when the login
		// succeeds.
		if (result == 0)
		{
			this._session.isAuth = true;
			this.OnAgentLogin(this._session, userID, accessToken);
		}
		AddTask(new CalbeviaNetReceiveTask(this, message.BuildMessage().GetWriteBytes()));
		return true;
	}
	
	
	/// <summary>
	/// Replies with two fixed strings, which HandleReceiveData reads as args[1] (standard) and
	/// args[2] (VIP).
	/// </summary>
	public bool UserPrivilegeQuery(string privilege)
	{
		CalbeviaNetMessage message = new CalbeviaNetMessage();
		
		CalbeviaVariant[] args = new CalbeviaVariant[3];
		args[0] = new CalbeviaVariant((int)CALBEVIA_GAME_MSGTYPE.PRIVILEGE_QEURY_RESPONSE);
		args[1] = new CalbeviaVariant("VIP:0", false);
		args[2] = new CalbeviaVariant("FULL:0", false);
		
		message.SetTarget(string.Empty, string.Empty, string.Empty, args);
		
		AddTask(new CalbeviaNetReceiveTask(this, message.BuildMessage().GetWriteBytes()));
		return true;
	}
}
