/*
 * Runs the multiplayer waiting room. On the host, Start assigns seats in mServerSeatMap. The Unity
 * connect and disconnect callbacks, together with the RPCs PlayerInit, ReturnPlayerInit,
 * ClientLagTime/ServerLagTime and SendCommonInfo, build each player's comma-separated record in
 * the shared Game_CommonDefine.g_PlayerList and broadcast it to every client as four strings.
 * OnGUI redraws the room each frame from g_RoomInfo and mPlayerInfoList and offers start, ready
 * and leave buttons. Once every seat is filled and ready, startGame sends the start RPC, which
 * pauses networking and tells mProcess through SendMessage to enter the game.
 */
using UnityEngine;
using System.Collections;

public class Game_CommonRoom : MonoBehaviour {

	/// <summary>
	/// Skins chosen per game in OnGUI; on a dedicated server Awake divides the font size of every
	/// custom style in both by 1.5.
	/// </summary>
	public GUISkin BAD_LOBBY_CN;
	public GUISkin SOLMEZA_LOBBY_CN;

	/// <summary>
	/// Textures that OnGUI looks up by asset name through getTextureByName, one list per game.
	/// </summary>
	public Texture2D[] BAD_TextureList;
	public Texture2D[] SOLMEZA_TextureList;

	/// <summary>
	/// Name-to-texture maps built from the lists in Awake.
	/// </summary>
	private Hashtable BAD_TextureTable = new Hashtable();
	private Hashtable SOLMEZA_TextureTable = new Hashtable();

	/// <summary>
	/// Player records drawn by OnGUI, each 'name,seat,lagMs,ready' plus any further fields;
	/// RefreshPlayerList replaces it with four strings, and an empty string means no player.
	/// </summary>
	private ArrayList mPlayerInfoList = new ArrayList();

	/// <summary>
	/// Host-side scratch lists filled from g_PlayerList before an RPC, because the RPCs take
	/// players and records as separate fixed arguments.
	/// </summary>
	private ArrayList mServerIDList = new ArrayList();
	private ArrayList mServerInfoList = new ArrayList();
	/// <summary>
	/// Maps a seat number as a string ('1' to '4') to the occupant's NetworkPlayer string, or to
	/// '-1' for a free seat; seats absent from the map are never assigned.
	/// </summary>
	private Hashtable mServerSeatMap = new Hashtable();

	/// <summary>
	/// Client copy of the snapshot received by InitPlayerList.
	/// </summary>
	private ArrayList mClientInfoList = new ArrayList();

	/// <summary>
	/// mIsReady is this client's ready state; mEnableStart lets the host's start button act and is
	/// recomputed in SendCommonInfo.
	/// </summary>
	private bool mIsReady = false;
	private bool mEnableStart = false;

	/// <summary>
	/// False between a ready toggle and the server's ReturnCommonInfo, so a client cannot send a
	/// second toggle before the first is applied.
	/// </summary>
	private bool mIsEnableSendReady = true;

	private bool mIsRoomVisible = true;
	/// <summary>
	/// Scene, round and score settings, rewritten from g_RoomInfo on every OnGUI pass while room
	/// info is set.
	/// </summary>
	private int  mSceneIndex = 1;
	private int  mRoundNum = 1;
	private int  mScoreNum = 1;

	/// <summary>
	/// Realtime at which PlayerInit pinged the server, and the round trip in seconds measured when
	/// ServerLagTime answers.
	/// </summary>
	private float mStartLagTime;
	private float mNetDelayTime;

	/// <summary>
	/// Receives the room's SendMessage notifications (OnCreatePlayer, OnDeletePlayer,
	/// OnReceiveRoomInfo, OnEnterGame, OnExitRoom); every send is guarded, so nothing is sent while
	/// it is unset or destroyed.
	/// </summary>
	private MonoBehaviour mProcess;

	//===============================================

	public void setRoomVisible( bool visible )
	{
		mIsRoomVisible = visible;
	}

	public bool isRoomVisible()
	{
		return mIsRoomVisible;
	}

	private void setProcess( MonoBehaviour mono )
	{
		mProcess = mono;
	}

	//===============================================

	public int getSceneIndex()
	{
		return mSceneIndex;
	}

	public int getRoundNum()
	{
		return mRoundNum;
	}

	public int getScoreNum()
	{
		return mScoreNum;
	}

	//===============================================

	void Awake()
	{
		// Renames the object to the shared room name, then rebuilds the texture lookups.
		this.gameObject.name = Game_CommonDefine.g_RoomObjName;

		SOLMEZA_TextureTable.Clear();
		foreach( Texture2D texture in SOLMEZA_TextureList )
		{
			// Add throws if two textures share a name, whereas the BAD table below keeps the last
			// one.
			SOLMEZA_TextureTable.Add( texture.name, texture );
		}

		BAD_TextureTable.Clear();
		if( BAD_TextureList != null )
		{
			foreach( Texture2D texture in BAD_TextureList )
			{
				BAD_TextureTable[texture.name] = texture;
			}
		}

		// Resets the shared room state left over from any earlier room.
		Game_CommonDefine.g_PlayerList.Clear();
		Game_CommonDefine.g_SeatIndex = 0;
		Game_CommonDefine.g_PublicRoom = false;

		if( Game_CommonDefine.g_DedicatedServer == true )
		{
			// The skins are shared assets, so this flag limits the shrink to once per run; a
			// second pass would divide again, for example 18 becomes 12 and then 8.
			if( Game_CommonDefine.g_IsResetRoomFont == true ) return;
			Game_CommonDefine.g_IsResetRoomFont = true;		// reset font once

			for ( int i=0; i<SOLMEZA_LOBBY_CN.customStyles.Length; i++ )
			{
				float f = SOLMEZA_LOBBY_CN.customStyles[i].fontSize;
				f /= 1.5f;
				// Convert.ToInt32 rounds to the nearest whole size, for example 20 / 1.5 = 13.33
				// gives 13.
				SOLMEZA_LOBBY_CN.customStyles[i].fontSize = System.Convert.ToInt32( f );
			}

			for ( int i=0; i<BAD_LOBBY_CN.customStyles.Length; i++ )
			{
				float f = BAD_LOBBY_CN.customStyles[i].fontSize;
				f /= 1.5f;
				BAD_LOBBY_CN.customStyles[i].fontSize = System.Convert.ToInt32( f );
			}
		}
	}

	void Start()
	{
		mPlayerInfoList.Clear();

		mServerIDList.Clear();
		mServerInfoList.Clear();
		mServerSeatMap.Clear();

		mClientInfoList.Clear();

		// Undoes the pause that StartTwoGame and StartFourGame apply, so a room reached after a
		// match processes and sends messages again.
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled( 0, true );

		// With no game selected, fixed room info and four ready players are filled in so the
		// screen has data to draw.
		if( Game_CommonDefine.g_GameID == Game_ID_Enum.None )
		{
			Game_CommonDefine.g_RoomInfo = "RoomName,1,2,3,90,Private";

			mPlayerInfoList.Add( "player1,1,10,True,1" );
			mPlayerInfoList.Add( "player2,2,30,True,2" );
			mPlayerInfoList.Add( "player3,3,30,True,3" );
			mPlayerInfoList.Add( "player4,4,30,True,4" );
		}

		if( Network.isServer )
		{
			// service掛機區
			if( Game_CommonDefine.g_DedicatedServer == true )
			{
				// A dedicated server takes no seat, so seat 1 stays free for a client; otherwise
				// the host sits in seat 1.
				mServerSeatMap["1"] = "-1";
			}
			else
			{
				Game_CommonDefine.g_SeatIndex = 1;
				mServerSeatMap["1"] = Network.player.ToString();
			}

			// 座位實做
			if( Game_CommonDefine.g_GameID == Game_ID_Enum.SOLMEZA )
			{
				mServerSeatMap["2"] = "-1";
			}
			else if( Game_CommonDefine.g_GameID == Game_ID_Enum.BAD )
			{
				mServerSeatMap["4"] = "-1";
				if( Game_CommonDefine.g_MaxPlayer == 4 )
				{
					mServerSeatMap["2"] = "-1";
					mServerSeatMap["3"] = "-1";
				}
			}

			if( Game_CommonDefine.g_DedicatedServer == false )
			{
				string localInfo = string.Empty;
				localInfo += Game_CommonDefine.g_UserName + ",";
				localInfo += Game_CommonDefine.g_SeatIndex.ToString() + ",";
				// The host's record starts with lag 0 and ready True, so the start check only
				// waits on clients.
				localInfo += "0" + ",True,";
				localInfo += Game_CommonDefine.g_PlayerInfo;
				// Drops the last character; with an empty g_PlayerInfo that is the comma after
				// True, leaving 'name,1,0,True'.
				localInfo = localInfo.Substring( 0, localInfo.Length-1 );

				Game_CommonDefine.g_PlayerList[Network.player] = localInfo;

				Debug.Log( localInfo );

				mPlayerInfoList.Add( localInfo );

				if( mProcess ) mProcess.gameObject.SendMessage( "OnCreatePlayer", localInfo, SendMessageOptions.DontRequireReceiver );
			}

			// Hosts apply room info directly here; clients receive it through PlayerInit.
			InitRoomInfo( Game_CommonDefine.g_RoomInfo );
		}
	}

	//===============================================

	Texture2D getTextureByName( string name )
	{
		// Looks in the table of the selected game, with any game other than BAD using the SOLMEZA
		// table; an unknown name is logged and returns null.
		if( Game_CommonDefine.g_GameID == Game_ID_Enum.BAD )
		{
			if( BAD_TextureTable.Contains( name ) )
			{
				return ( Texture2D )BAD_TextureTable[name];
			}
			else
			{
				Debug.Log( name );
				return null;
			}
		}
		else
		{
			if( SOLMEZA_TextureTable.Contains( name ) )
			{
				return ( Texture2D )SOLMEZA_TextureTable[name];
			}
			else
			{
				Debug.Log( name );
				return null;
			}
		}
	}

	//===============================================

	void OnGUI()
	{
		if( mIsRoomVisible == false )
			return;

		// Lower GUI.depth values draw on top, so GUI with a depth below 2 covers the room.
		GUI.depth = 2;

		if( Game_CommonDefine.g_GameID == Game_ID_Enum.BAD )
		{
			GUI.skin = BAD_LOBBY_CN;
		}
		else
		{
			GUI.skin = SOLMEZA_LOBBY_CN;
		}

		// Layout works in percent of the screen, with W and H each 1% of width and height; on
		// 1920x1080 the logo sits at x 720, 480 wide and 960 tall.
		float W = Screen.width/100.0f;
		float H = Screen.height/100.0f;

		float offsetW = W*37.5f;
		float offsetH = 0.0f;
		float sizeW = W*25.0f;
		float sizeH = sizeW*2.0f;

		GUI.DrawTexture( new Rect( offsetW, offsetH, sizeW, sizeH ), getTextureByName("Gamelobby_Readyroom_Logobar_Af") );

		if( Game_CommonDefine.g_RoomInfo != string.Empty )
		{
			// Room info fields: index 1 is the scene, 2 the player count, 3 the rounds and 4 the
			// score; the last field is the access type.
			string[] tokens = Game_CommonDefine.g_RoomInfo.Split(',');
			string scene = tokens[1];
			string player = tokens[2];
			string round = tokens[3];
			string score = tokens[4];

			// Parsed on every frame, so the getters return the values last drawn.
			mSceneIndex = int.Parse( scene );
			mRoundNum = int.Parse( round );
			mScoreNum = int.Parse( score );

			// Scene '1' selects texture 'SystemMsg_Newroom_Af_01'.
			GUI.DrawTexture( new Rect( W*40.2f, H*20f, W*19.8f, H*10.0f ), getTextureByName("SystemMsg_Newroom_Af_0"+scene) );

			// Only a player count of '4' shows the two-versus-two label.
			string person = "1 对 1";
			if( player == "4" )
				person = "2 对 2";

			GUI.Label( new Rect( W*40f, H*33.5f, W*20f, H*5f ), person, "WaitRoomInfo" );
			GUI.Label( new Rect( W*40f, H*39f, W*20f, H*5f ), round+" 局制", "WaitRoomInfo" );
			// The score unit suffix differs between BAD and the other games.
			string extra = "秒";
			if( Game_CommonDefine.g_GameID == Game_ID_Enum.BAD )
				extra = "分";
			GUI.Label( new Rect( W*40f, H*44f, W*20f, H*5f ), score+" "+extra, "WaitRoomInfo" );

			if ( Network.isServer )
			{
				// The host's button only acts when mEnableStart is set; otherwise a disabled-style
				// button is drawn and its click is ignored.
				if( mEnableStart == true )
				{
					if( GUI.Button( new Rect( W*38.0f, H*50, W*24.0f, H*12.0f ), string.Empty, "StartGame_On" ) )
					{
						startGame();
					}
				}
				else
				{
					GUI.Button( new Rect( W*38.0f, H*50, W*24.0f, H*12.0f ), string.Empty, "StartGame_Off" );
				}
			}
			else if ( Network.isClient )
			{
				// Clients toggle ready; the style shows Cancel when already ready, and the _Off
				// variant while waiting for ReturnCommonInfo.
				if( mIsEnableSendReady == true )
				{
					string ready = (mIsReady ? "CancelGame_On" : "ReadyGame_On");
					if( GUI.Button( new Rect( W*38.0f, H*50, W*24.0f, H*12.0f ), string.Empty, ready ) )
					{
						readyGame();
					}
				}
				else
				{
					string ready = (mIsReady ? "CancelGame_Off" : "ReadyGame_Off");
					GUI.Button( new Rect( W*38.0f, H*50.0f, W*24.0f, H*12.0f ), string.Empty, ready );
				}
			}

			// With no game selected, an extra start button is drawn whose click is ignored.
			if( Game_CommonDefine.g_GameID == Game_ID_Enum.None )
			{
				GUI.Button( new Rect( W*38.0f, H*50, W*24.0f, H*12.0f ), string.Empty, "StartGame_On" );
			}

			if ( GUI.Button( new Rect( W*44f, H*66f, W*12f, H*6f ), string.Empty, "LeaveGame_On" ) )
			{
				exitRoom();
			}

			// 顯示玩家資料
			for ( int i=0; i<mPlayerInfoList.Count; i++ )
			{
				// Each record is placed by its seat token: seats 1 and 3 on the left at 20% and
				// 55% height, seats 2 and 4 on the right; empty records and other seats are
				// skipped.
				string info = mPlayerInfoList[i].ToString();
				if ( info != string.Empty )
				{
					string[] tokens2 = info.Split(',');
					int seat = int.Parse(tokens2[1]);

					if ( seat == 1 )
					{
						drawPlayer( new Vector2(2.0f, 20.0f ), new Vector2(20.0f, 6.0f), info );
					}
					else if ( seat == 2 )
					{
						drawPlayer( new Vector2(78.0f, 20.0f ), new Vector2(20.0f, 6.0f), info );
					}
					else if ( seat == 3 )
					{
						drawPlayer( new Vector2(2.0f, 55.0f ), new Vector2(20.0f, 6.0f), info );
					}
					else if ( seat == 4 )
					{
						drawPlayer( new Vector2(78.0f, 55.0f ), new Vector2(20.0f, 6.0f), info );
					}
				}
			}
		}

		// 顯示自掛機ＰＯＲＴ
		if( Game_CommonDefine.g_DedicatedServer == true )
		{
			// A dedicated server shows the port it listens on.
			GUI.Box( new Rect(5.0f, 10.0f, 70f, 25f), "Port" );
			GUI.Box( new Rect(80.0f, 10.0f, 70f, 25f), Network.player.port.ToString() );
		}
	}

	//===============================================

	void drawPlayer( Vector2 topLeft, Vector2 size, string info )
	{
		// topLeft and size are in percent of the screen; the name takes two size rows, the lag the
		// third and the ready state the fourth, each trimmed by 5 pixels.
		float W = Screen.width/100.0f;
		float H = Screen.height/100.0f;

		var offsetW = W*topLeft.x;
		var offsetH = H*topLeft.y;
		var sizeW = W*size.x;
		var sizeH = H*size.y;

		string[] tokens = info.Split(',');
		string name = tokens[0];
		string seat = tokens[1];
		string lag = tokens[2];
		string ready = tokens[3];

		GUI.Label( new Rect( offsetW, offsetH, sizeW, sizeH*2f-5f ), seat+": "+name, "WaitRoomPlayer" );
		GUI.Label( new Rect( offsetW, offsetH+sizeH*2f, sizeW, sizeH-5f ), lag.ToString()+"毫秒", "WaitRoomPlayer" );
		if ( ready == "True" )
			GUI.Label( new Rect( offsetW, offsetH+sizeH*3f, sizeW, sizeH-5f ), "准备", "WaitRoomPlayer" );
		else
			GUI.Label( new Rect( offsetW, offsetH+sizeH*3f, sizeW, sizeH-5f ), "等待中", "WaitRoomPlayer" );
	}

	//===============================================

	void exitRoom()
	{
		mIsRoomVisible = false;
		// Leaving hides the room, disconnects and removes the host entry from the master server.
		Network.Disconnect();
		MasterServer.UnregisterHost();
	}

	void readyGame()
	{
		// The toggle is sent with the last measured delay, and the button stays disabled until the
		// server answers with ReturnCommonInfo.
		mIsReady = !mIsReady;
		mIsEnableSendReady = false;

		networkView.RPC( "SendCommonInfo", RPCMode.Server, Network.player, mNetDelayTime, mIsReady );
	}

	void startGame()
	{
		// Copies g_PlayerList into parallel ID and record lists in one enumeration, so index i in
		// both belongs to the same player.
		mServerIDList.Clear();
		mServerInfoList.Clear();

		var iter = Game_CommonDefine.g_PlayerList.GetEnumerator();
		while( iter.MoveNext() )
		{
			mServerIDList.Add( iter.Key );
			mServerInfoList.Add( iter.Value );
		}

		// Starts only when the connected count equals g_MaxPlayer; counts other than 2 or 4 send
		// nothing.
		if( mServerIDList.Count != Game_CommonDefine.g_MaxPlayer )
		{
			Debug.LogError( "StartGame Error" );
		}
		else if( mServerIDList.Count == 2 )
		{
			networkView.RPC( "StartTwoGame", RPCMode.All, mServerIDList[0], mServerIDList[1], mServerInfoList[0], mServerInfoList[1] );
		}
		else if( mServerIDList.Count == 4 )
		{
			networkView.RPC( "StartFourGame", RPCMode.All, mServerIDList[0], mServerIDList[1], mServerIDList[2], mServerIDList[3], mServerInfoList[0], mServerInfoList[1], mServerInfoList[2], mServerInfoList[3] );
		}
	}

	//===============================================
	// 以下為網路狀況處理
	//===============================================

	void OnDisconnectedFromServer()
	{
		if( mProcess ) mProcess.gameObject.SendMessage( "OnExitRoom", SendMessageOptions.DontRequireReceiver );
	}

	void OnPlayerConnected( NetworkPlayer player )
	{
		Debug.Log( "Player " + player.ToString() + " connected from " + player.ipAddress + ":" + player.port );

		// A newcomer is not ready, so start stays blocked until SendCommonInfo recomputes it.
		mEnableStart = false;

		// Registers the player with an empty record until ReturnPlayerInit fills it.
		Game_CommonDefine.g_PlayerList[player] = string.Empty;

		// Takes the first free seat found; Hashtable order is unspecified, so it is not
		// necessarily the lowest. With no seat free, seat stays 0, an error is logged and the
		// client is still sent 0.
		int seat = 0;
		var iter = mServerSeatMap.GetEnumerator();
		while( iter.MoveNext() )
		{
			string name = iter.Value.ToString();
			if( name == "-1" )
			{
				seat = int.Parse( iter.Key.ToString() );
				mServerSeatMap[iter.Key] = player.ToString();
				Debug.Log( "Assign Seat " + seat );
				break;
			}
		}

		if( seat == 0 )
		{
			Debug.LogError( "Error Assign Seat" );
		}

		// PlayerInit goes only to the newcomer and carries its seat and the room info.
		networkView.RPC( "PlayerInit", player, seat, Game_CommonDefine.g_RoomInfo );

		mServerInfoList.Clear();
		var iter2 = Game_CommonDefine.g_PlayerList.GetEnumerator();
		while( iter2.MoveNext() )
		{
			mServerInfoList.Add( iter2.Value );
		}

		// Pads the list to four because InitPlayerList takes exactly four strings; the newcomer's
		// still-empty record is part of the snapshot.
		for( int i = mServerInfoList.Count; i < 4; i++ )
		{
			mServerInfoList.Add( string.Empty );
		}

		networkView.RPC( "InitPlayerList", player, mServerInfoList[0], mServerInfoList[1], mServerInfoList[2], mServerInfoList[3] );
	}

	void OnPlayerDisconnected( NetworkPlayer player )
	{
		Debug.Log( "Player " + player.ToString() + " disconnected" );

		mEnableStart = false;

		// Frees the seat whose occupant string matches this player; seat 0 means the player held
		// none.
		int seat = 0;
		var iter = mServerSeatMap.GetEnumerator();
		while( iter.MoveNext() )
		{
			string name = iter.Value.ToString();
			if( name == player.ToString() )
			{
				seat = int.Parse( iter.Key.ToString() );
				mServerSeatMap[iter.Key] = "-1";
				Debug.Log( "Free Seat " + seat );
				break;
			}
		}

		if( seat == 0 )
		{
			Debug.LogError( "Error Free Seat" );
		}

		Game_CommonDefine.g_PlayerList.Remove( player );

		// Clears that player's buffered RPCs and network-instantiated objects so later joiners do
		// not receive them.
		Network.RemoveRPCs( player );
		Network.DestroyPlayerObjects( player );

		// Every client gets the updated list, then PlayerChange with create false so mProcess
		// removes that seat's player.
		sendPlayerList();

		networkView.RPC( "PlayerChange", RPCMode.All, seat, false );
	}

	//===============================================
	// 以下為RPC
	//===============================================

	void InitRoomInfo( string roomInfo )
	{
		Debug.Log( "InitRoomInfo : " + roomInfo );

		Game_CommonDefine.g_RoomInfo = roomInfo;

		string[] tokens = Game_CommonDefine.g_RoomInfo.Split(',');
		// Only a last field of exactly 'Public' marks the room public; otherwise the false set in
		// Awake stays.
		string access = tokens[tokens.Length-1];
		if( access == "Public" )
		{
			Game_CommonDefine.g_PublicRoom = true;
			Debug.Log( "This is Public Room." );
		}

		if( mProcess ) mProcess.gameObject.SendMessage( "OnReceiveRoomInfo", SendMessageOptions.DontRequireReceiver );
	}

	//===============================================

	void sendPlayerList()
	{
		// Builds the same four-slot snapshot as OnPlayerConnected, but broadcasts it to all as
		// RefreshPlayerList.
		mServerInfoList.Clear();

		var iter2 = Game_CommonDefine.g_PlayerList.GetEnumerator();
		while( iter2.MoveNext() )
		{
			mServerInfoList.Add( iter2.Value );
		}

		for( int i = mServerInfoList.Count; i < 4; i++ )
		{
			mServerInfoList.Add( string.Empty );
		}

		networkView.RPC( "RefreshPlayerList", RPCMode.All, mServerInfoList[0], mServerInfoList[1], mServerInfoList[2], mServerInfoList[3] );
	}

	[RPC]
	void ClientLagTime( NetworkPlayer player )
	{
		// Runs on the server and answers the asking client at once, so the client's elapsed time
		// is one round trip.
		networkView.RPC( "ServerLagTime", player );
	}

	[RPC]
	void ServerLagTime()
	{
		// Elapsed seconds since PlayerInit's ping; a ping at 12.30 answered at 12.38 gives 0.08.
		mNetDelayTime = Time.realtimeSinceStartup - mStartLagTime;

		networkView.RPC( "SendCommonInfo", RPCMode.Server, Network.player, mNetDelayTime, mIsReady );
	}

	[RPC]
	void SendCommonInfo( NetworkPlayer player, float time, bool ready )
	{
		// Runs on the server and rebuilds the record, keeping the name, the seat and the fields
		// from index 4 while replacing lag and ready.
		if( Game_CommonDefine.g_PlayerList.ContainsKey( player ) )
		{
			Debug.Log( "SendCommonInfo Succeed" );
			
			var info = Game_CommonDefine.g_PlayerList[player].ToString();
			var tokens = info.Split( ',' );

			string rawInfo = string.Empty;
			rawInfo += tokens[0] + ",";
			rawInfo += tokens[1] + ",";
			// Converts seconds to whole milliseconds, truncated, so 0.0856 s gives 85.
			int toint = (int)(time * 1000.0f);
			rawInfo += toint.ToString() + ",";
			rawInfo += ready.ToString() + ",";

			for( int i = 4; i < tokens.Length; i++ )
			{
				rawInfo += tokens[i] + ",";
			}
			rawInfo = rawInfo.Substring( 0, rawInfo.Length-1 );

			Game_CommonDefine.g_PlayerList[player] = rawInfo;

			Debug.Log( rawInfo );
		}
		else
		{
			Debug.LogError( "SendCommonInfo Failed" );
		}

		// Sent even when the player is unknown, so the client's ready button is re-enabled either
		// way.
		networkView.RPC( "ReturnCommonInfo", player );

		mEnableStart = false;

		// Start is allowed only when the list holds g_MaxPlayer players and none has an empty
		// record or ready 'False'.
		if ( Game_CommonDefine.g_PlayerList.Count == Game_CommonDefine.g_MaxPlayer )
		{
			mEnableStart = true;

			var iter = Game_CommonDefine.g_PlayerList.GetEnumerator();
			while( iter.MoveNext() )
			{
				var info = iter.Value.ToString();
				if( info != string.Empty )
				{
					var tokens = info.Split(',');
					if( tokens[3] == "False" )
					{
						mEnableStart = false;
						break;
					}
				}
				else
				{
					mEnableStart = false;
					break;
				}
			}
		}

		// service自動開始
		if( Game_CommonDefine.g_DedicatedServer == true && mEnableStart == true )
		{
			startGame();
		}
		else
		{
			sendPlayerList();
		}
	}

	[RPC]
	void ReturnCommonInfo()
	{
		mIsEnableSendReady = true;
	}

	//===============================================

	[RPC]
	void InitPlayerList( string info1, string info2, string info3, string info4 )
	{
		// Runs on the newcomer: each existing player's record raises OnCreatePlayer, and empty
		// slots are skipped.
		mClientInfoList.Clear();
		mClientInfoList.Add( info1 );
		mClientInfoList.Add( info2 );
		mClientInfoList.Add( info3 );
		mClientInfoList.Add( info4 );

		for( int i = 0; i < mClientInfoList.Count; i++ )
		{
			var info = mClientInfoList[i].ToString();
			if( info != string.Empty )
			{
				if( mProcess ) mProcess.gameObject.SendMessage( "OnCreatePlayer", info, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	[RPC]
	void PlayerInit( int seat, string roomInfo )
	{
		// Runs on the client that just joined and builds its record with lag 1 and ready False,
		// trimmed the same way as the host's in Start.
		Game_CommonDefine.g_SeatIndex = seat;

		string localInfo = string.Empty;
		localInfo += Game_CommonDefine.g_UserName + ",";
		localInfo += Game_CommonDefine.g_SeatIndex.ToString() + ",";
		localInfo += "1" + ",False,";
		localInfo += Game_CommonDefine.g_PlayerInfo;
		localInfo = localInfo.Substring( 0, localInfo.Length-1 );

		networkView.RPC( "ReturnPlayerInit", RPCMode.Server, Network.player, localInfo );

		// Starts the round-trip timer just before pinging; ServerLagTime computes the delay.
		mStartLagTime = Time.realtimeSinceStartup;
		networkView.RPC( "ClientLagTime", RPCMode.Server, Network.player );

		InitRoomInfo( roomInfo );
	}

	[RPC]
	void ReturnPlayerInit( NetworkPlayer player, string info )
	{
		if( Game_CommonDefine.g_PlayerList.ContainsKey( player ) )
		{
			Debug.Log( "AddPlayer : " + info + " Succeed" );
			Game_CommonDefine.g_PlayerList[player] = info;
		}
		else
		{
			Debug.LogError( "AddPlayer : " + info + " Failed" );
		}

		// The list is broadcast before PlayerChange so that receivers' mPlayerInfoList already
		// holds the seat's record when PlayerChange looks it up.
		sendPlayerList();

		string[] tokens = info.Split(',');
		int seat = int.Parse(tokens[1]);
		networkView.RPC( "PlayerChange", RPCMode.All, seat, true );
	}

	[RPC]
	void RefreshPlayerList( string info1, string info2, string info3, string info4 )
	{
		// Replaces the whole list with exactly four entries, where empty strings are free slots.
		mPlayerInfoList.Clear();
		mPlayerInfoList.Add( info1 );
		mPlayerInfoList.Add( info2 );
		mPlayerInfoList.Add( info3 );
		mPlayerInfoList.Add( info4 );
	}

	[RPC]
	void PlayerChange( int seat, bool create )
	{
		if( create )
		{
			// With create set, the record whose seat matches is passed to OnCreatePlayer;
			// otherwise only the seat number goes to OnDeletePlayer.
			for( int i = 0; i < mPlayerInfoList.Count; i++ )
			{
				string info = mPlayerInfoList[i].ToString();
				if( info != string.Empty )
				{
					string[] tokens = info.Split(',');
					int s = int.Parse(tokens[1]);
					if( s == seat )
					{
						if( mProcess ) mProcess.gameObject.SendMessage( "OnCreatePlayer", info, SendMessageOptions.DontRequireReceiver );
					}
				}
			}
		}
		else
		{
			if( mProcess ) mProcess.gameObject.SendMessage( "OnDeletePlayer", seat.ToString(), SendMessageOptions.DontRequireReceiver );
		}
	}

	[RPC]
	void StartTwoGame( NetworkPlayer player1, NetworkPlayer player2, string info1, string info2 )
	{
		// Clients replace their player list with the server's pairs, while the host keeps its own.
		if( Network.isClient )
		{
			Game_CommonDefine.g_PlayerList.Clear();
			Game_CommonDefine.g_PlayerList[player1] = info1;
			Game_CommonDefine.g_PlayerList[player2] = info2;
		}

		// Stops sending on group 0 and pauses incoming message handling; Start turns both back on.
		Network.SetSendingEnabled( 0, false );
		Network.isMessageQueueRunning = false;

		mIsRoomVisible = false;

		if( mProcess ) mProcess.gameObject.SendMessage( "OnEnterGame", SendMessageOptions.DontRequireReceiver );
	}

	[RPC]
	void StartFourGame( NetworkPlayer player1, NetworkPlayer player2, NetworkPlayer player3, NetworkPlayer player4, string info1, string info2, string info3, string info4 )
	{
		// Same steps as StartTwoGame, for four players.
		if( Network.isClient )
		{
			Game_CommonDefine.g_PlayerList.Clear();
			Game_CommonDefine.g_PlayerList[player1] = info1;
			Game_CommonDefine.g_PlayerList[player2] = info2;
			Game_CommonDefine.g_PlayerList[player3] = info3;
			Game_CommonDefine.g_PlayerList[player4] = info4;
		}

		Network.SetSendingEnabled( 0, false );
		Network.isMessageQueueRunning = false;

		mIsRoomVisible = false;

		if( mProcess ) mProcess.gameObject.SendMessage( "OnEnterGame", SendMessageOptions.DontRequireReceiver );
	}
}
