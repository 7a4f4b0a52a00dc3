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
	ShowSelect=6,
	HideSelect=7,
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


/// <summary>
/// Game Zone 控制器的連線狀態。
/// </summary>
public enum enumDeviceStatus
{
	Disconnected=0,
	Connected=1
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
	Pick2PQRCode=1,
	Pick=2
};

/// <summary>
/// 人物動作類型，即 SOLMEZA_PlayerAction.ActionType 的數值。
/// </summary>
public enum eActionStatus
{
	WAIT=0,
	ATTACK=1,
	BLOCK=2,
	DODGE=3,
	INJURE=4,
	DRUNK=5,
	PANT=6,
	HOLD=7,
	WAS_HOLD=8,
	FALL=9
};

public enum eAttackPart
{
	HEAD=1,
	BODY=2,
	HALF_HEAD=3,
	HALF_BODY=4,
	UNIQUE_SKILL=5
};

public enum eAttackDir
{
	LEFT=0,
	RIGHT=1
};

/// <summary>
/// SOLMEZA_GameProcess.MovePlayer 的移動方向。 1:Forward 2:Back
/// </summary>
public enum eMoveDirection
{
	FRONT=1,
	BACKWARD=2
};

/// <summary>
/// SOLMEZA_PlayerCamera.cameraShake 的類型 (0 左右, 1 上下) 與次數。
/// </summary>
public enum eShakeType
{
	SMALL_SHAKE=0,
	BIG_SHAKE=1
};

public enum eShakeLevel
{
	LEVEL_1=1,
	LEVEL_2=2,
	LEVEL_3=3,
	LEVEL_4=4,
	LEVEL_5=5
};

/// <summary>
/// SpecialStateVal / SpecialStateTime 的索引。
/// </summary>
public enum eSpecialStatus
{
	NOT_DEFANCE=0
};

public enum eSpecialStatusEnum
{
	SPEED_DOWN=1,
	RECOVER_HP=2,
	RECOVER_SP=3,
	RECOVER_EQUAL=4
};

/// <summary>
/// 與 SOLMEZA_GlobalProcess.g_VersionType 共用數值，在版本類型 0~6 之後。
/// </summary>
public enum Game_Lang_Area_Enum
{
	Kor=7,
	Jap=8
};

/// <summary>
/// SOLMEZA_GlobalProcess.g_Language 的數值。
/// </summary>
public enum SOLMEZA_LanguageList
{
	CN=1,
	TW=2,
	EN=3,
	JP=4
};

/// <summary>
/// SOLMEZA_GameProcess.GameMode 的數值。
/// </summary>
public enum SOLMEZA_GameMode
{
	StoryMode=1,
	ExhibitionMatch=2
};

/// <summary>
/// SOLMEZA_CharacterMenuProcess.g_SelectMode 的數值。
/// </summary>
public enum SOLMEZA_SelectMode
{
	SelectModel=0,
	SelectModelExMatch=1
};

[Serializable]
public class ArrayIndexes {
	public int[] indexes;
};
