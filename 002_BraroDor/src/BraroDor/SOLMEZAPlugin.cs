using System;
using UnityEngine;

#if UNITY_EDITOR || UNITY_STANDALONE || UNITY_WEBGL || UNITY_WIIU 
#endif

public enum Game_ID_Enum
{
	None = 0,
	BAD	= 1,
	SOLMEZA	= 2
};

public enum CALBEVIA_GAME_MSGTYPE
{
    NONE = 20001,
    USER_LOGIN_REQUEST,
    USER_LOGIN_RESPONSE,
    PRIVILEGE_QEURY_REQUEST,
    PRIVILEGE_QEURY_RESPONSE
};

public enum ServerErrNo
{
    PaymentQeuryCashResultError = 1000,
    PaymentPayWithCashResultError =1001
};


public enum enumServerStatus{
	START_CONNECT 			= 0x0,
	CONNECT_OK 				= 0x1,
	CONNECT_FAIL 			= 0x2,
	DISCONNECT 				= 0x3,
    LOGIN_FAIL              = 0x4
}

public delegate void CalbeviaClientLogCallback(CalbeviaTcpClient client, int logCode, string text);
public delegate void CalbeviaClientConnectCallback(CalbeviaTcpClient client, bool bConnected);
public delegate void CalbeviaClientDisconnectCallback(CalbeviaTcpClient client);
public delegate void CalbeviaPrivilegeQueryCallback(CalbeviaTcpClient client, string accPrivilege, string gamePrivilege);
public delegate void CalbeviaUserLoginCallback(CalbeviaTcpClient client, int result);
public delegate void CalbeviaTestLatencyCallback(CalbeviaTcpClient client, int msec);
public delegate void CalbeviaHttpRequestCallback(string response, object[] args);
public delegate void CalbeviaPaymentQeuryCashCallback(int result, int cash, object[] args);
public delegate void CalbeviaPaymentPayWithCashCallback(int result, int currentCash, object[] args);
public delegate void CalbeviaPrivilegeQeuryCallback(CalbeviaPrivilegeDBData data, object[] args);
public delegate void CalbeviaPrivilegeExecuteCallback(int retuenValue, object[] args);

namespace BraroDor
{
    public enum BRARODOR_MSGTYPE
    {
        NONE            = 0,
        ALIVEPING       = 1,
        TESTLATENCY_REQUEST,
        TESTLATENCY_RESPONSE,

        // Custom user define MsgType is 9999
        CUSTOM = 9999,
        LOBBY = 10000,
        GAME = 20000,
    };

    public delegate void CalbeviaSessionLogCallback(int logID, string text, CalbeviaNetSession session);
    public delegate void CalbeviaSessionConnectCallback(CalbeviaNetSession session);
    public delegate void CalbeviaSessionDisconnectCallback(CalbeviaNetSession session);
    public delegate void CalbeviaSessionLoginCallback(CalbeviaNetSession session, string userid, string accessToken);
    public delegate void CalbeviaNotifierKickUser(CalbeviaNetSession session);
    
    public interface CalbeviaNetServer
    {
        void SetConnectCallback(CalbeviaSessionConnectCallback callback);
        void SetDisconnectCallback(CalbeviaSessionDisconnectCallback callback);
        void SetLoginCallback(CalbeviaSessionLoginCallback callback);

        void SetNotifierKickUser(CalbeviaNotifierKickUser notifier);
        void SetLogCallback(CalbeviaSessionLogCallback callback);
        void SetLogLevel(int level);

        bool Listen(int bindPort);
        bool Listen(string bindIP, int bindPort);
        void Close();

        void RPCall(CalbeviaNetSession session, string attach, string target, string method, params CalbeviaVariant[] args);
        void RPCallBroadcast(string attach, string target, string method, params CalbeviaVariant[] args);

        void CloseClient(CalbeviaNetSession session);
        void WorkCompleteRemoveSession(CalbeviaNetSession session);

        void DisconnectAll();
    }
}

public enum SOLMEZA_MenuState 
{
	Render=0,
	NoRender=1,
	Active=2,
	DisActive=3,
	DisEnable=4,
	TextureIndex=5,
};

public enum SOLMEZA_AvatarPart {
	Hair=0,
	Body=1,
	Hand=2,
	Foot=3,
	Shoes=4,
	Mask=5,
	MAX=6,
};

public enum SOLMEZA_LoadState
{
	LoadNone=0,
	LoadIng=1,
	LoadWait=2,
	LoadEnd=3,
};

public enum SOLMEZA_LogType
{
	NORMAL =0,
	WARNING=1,
	ERROE=2,
}


public enum SOLMEZA_GameState
{
	None=0,
	
	ShowWait=1,
	Show=2,
	Start=3,

	Enter=4,
	ReadyWait=5,
	ReadyCount =6,
	FightWait=7,
	Fight=8,
	LeaveWait=9,
	Leave=10,
	Rest=11,
	Fall=12,
	FallCount=13,
	StandUp=14,

	WinLose=15,
	Over=16,

	NetWait=17
};

public enum enumStage
{
	Normal=0,
	BuyUI=1,
	BuySuccess=2,
	BuyFailed=3
};

public enum DetectState
{
	Normal=0,	
	Pick2PQRCode=1
};

[Serializable]
public class ArrayIndexes {
	public int[] indexes;
};
