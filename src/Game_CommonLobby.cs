/*
 * Runs a networked game lobby for two games, chosen by Game_CommonDefine.g_GameID, on Unity's
 * legacy MasterServer and Network APIs. Update polls the master server for hosts at a throttled
 * rate and rebuilds three parallel lists: display name, player count plus comment, and password
 * flag. OnGUI pages through those lists as a 2 by 3 grid of room tiles. Creating a room starts a
 * server and registers it with a comma-separated comment that the room list later parses back into
 * scene, player, round and score fields. Only one modal dialog is drawn per frame, and while any
 * is open the lobby buttons become plain textures. Master server and connection callbacks feed
 * results back as timed system messages or as messages sent to mProcess.
 */
using System;
using UnityEngine;

public class Game_CommonLobby : MonoBehaviour
{
    /// <summary>
    /// System message kinds; None means no message box is open, and any other value takes
    /// precedence over the other dialogs in OnGUI.
    /// </summary>
    private enum LB_SysMsgType
    {
        None = 0,
        ErrorRoomName = 1,
        NoRoom = 2,
        RoomFull = 3,
        Connecting = 4,//正在连接
        JoinFailed = 5,//加入房间失败
        NoAvailableRoom = 6,//没有合适的房间
        ErrorPassword = 7,//密码错误
        SystemError = 8,
    }

    /// <summary>
    /// Game type strings passed to MasterServer; hosts are requested and registered under the one
    /// that matches the current game.
    /// </summary>
    private const string mGameTypeSOLMEZA = "VELNEVO_SOLMEZA_GAME_VER2.0";
    private const string mGameTypeBAD = "VELNEVO_BAD_GAME_VER2.0";

    public GUISkin BAD_LOBBY_CN=null;
    public GUISkin SOLMEZA_LOBBY_CN=null;
    /// <summary>
    /// Textures are looked up by asset name through the tables built in Awake, so these names must
    /// match the strings passed to getTextureByName.
    /// </summary>
    public Texture2D[] BAD_TextureList;
    public Texture2D[] SOLMEZA_TextureList;
    private System.Collections.Hashtable BAD_TextureTable=new System.Collections.Hashtable();
    private System.Collections.Hashtable SOLMEZA_TextureTable = new System.Collections.Hashtable();


    /// <summary>
    /// Port used by InitializeServer; Start copies in the per-game port, and the dedicated-server
    /// port field in OnGUI can change it later.
    /// </summary>
    private int mPort;
    private int mPortSOLMEZA = 25001;
    private int mPortBAD = 26001;
    private bool mUseNAT;

    private string mGameType=string.Empty;

    /// <summary>
    /// Hosts beyond this count in a poll result are not listed, so each list index names the same
    /// position in the PollHostList array that joinRoom reads.
    /// </summary>
    private int mMaxHostNum=400;
    /// <summary>
    /// Minimum seconds between host list requests; Update asks again only once mEnableRequest is
    /// set and this much time has passed since mLastRequestTime.
    /// </summary>
    private float mRequestDelayTime=2.5f;//请求延迟
    private float mLastRequestTime;
    private bool mEnableRequest = true;
    /// <summary>
    /// Three parallel lists indexed alike: display name "n name", info "connected/limit,comment",
    /// and a boxed bool password flag. Every add and clear touches all three so their indexes stay
    /// aligned.
    /// </summary>
    private System.Collections.ArrayList mHostNameArray = new System.Collections.ArrayList();
    private System.Collections.ArrayList mHostInfoArray = new System.Collections.ArrayList();
    private System.Collections.ArrayList mHostPasswordArray = new System.Collections.ArrayList();

    private int mCurIndex=0;//当前选中房间
    /// <summary>
    /// Host index remembered by joinRoom so the password dialog can retry the same room.
    /// </summary>
    private int mJoinIndex = 0;
    /// <summary>
    /// Grid dimensions used by moveMenu, 2 rows by 3 columns; drawRoomList uses its own locals with
    /// the same values.
    /// </summary>
    private const int mPageHang = 2;
    private const int mPageLie = 3;
    /// <summary>
    /// 1-based page number; drawRoomList recomputes mTotalPage each frame and pulls mCurPage back
    /// if the list shrinks.
    /// </summary>
    private int mCurPage=1;
    private int mTotalPage=1;

    /// <summary>
    /// Receiver for the OnExitLobby and OnEnterRoom messages; when it is unset, those messages are
    /// simply not sent.
    /// </summary>
    private MonoBehaviour mProcess = null;
    private LB_SysMsgType mShowSystemMsgType=LB_SysMsgType.None;
    private string mSystemMsg = string.Empty;
    /// <summary>
    /// Time.time at which the current system message closes itself; 0 means it stays until a button
    /// closes it.
    /// </summary>
    private float mShowSystemTime=0;
    
    private bool mIsShowPassword=false;
    private string mJoinPassword=string.Empty;

    private bool mIsShowAssignRoom=false;
    private int mAssignRoomNum = 1;

    private bool mIsShowCreateRoom=false;
    private string mCreateRoomName="SOLMEZA";
    private string mCreatePassword=string.Empty;

    /// <summary>
    /// Create-room choices are indexes into the option arrays below; the arrows wrap them at both
    /// ends, and Start rewrites some option values for BAD.
    /// </summary>
    private int mCreateSceneIndex = 0;

    private int[] mCreateSceneArray = new int[3] { 1, 2, 3 };

    private int mCreatePlayerIndex = 0;
    /// <summary>
    /// Player counts offered; SOLMEZA has 2 in both slots, and BAD replaces the second with 4.
    /// </summary>
    private int[] mCreatePlayerArray = new int[2] { 2, 2 };

    private int mCreateRoundIndex = 1;
    private int[] mCreateRoundArray = new int[3] { 1,3,5 };

    private int mCreateScoreIndex=1;
    private int[] mCreateScoreArray = new int[3] { 60,90, 120 };

    private bool mIsLobbyVisible = true;

    private bool mIsModalDialogShow = false;//如果存在模态对话框显示，其他相关按钮就不可点击.

    /// <summary>
    /// Hiding the lobby stops both host polling in Update and all drawing in OnGUI.
    /// </summary>
    public void setLobbyVisible(bool visible)
    {
        this.mIsLobbyVisible =visible;
    }

    public bool isLobbyVisible()
    {
        return this.mIsLobbyVisible;
    }

    /// <summary>
    /// Reflects the last visible OnGUI pass, since the flag is recomputed at the start of each one.
    /// </summary>
    public bool isModalDialogShow()
    {
        return this.mIsModalDialogShow;
    }

    /// <summary>
    /// Stores the behaviour that receives the lobby exit and room entry messages.
    /// </summary>
    private void setProcess(MonoBehaviour mono)
    {
        mProcess=mono;
    }

	private void Awake()
    {
        gameObject.name = Game_CommonDefine.g_LobbyObjName;
        SOLMEZA_TextureTable.Clear();
        // Texture names become lookup keys; two textures with the same name make Hashtable.Add
        // throw.
        foreach (Texture2D td in SOLMEZA_TextureList)
        {
            SOLMEZA_TextureTable.Add(td.name, td);
        }
        BAD_TextureTable.Clear();
        foreach (Texture2D td in BAD_TextureList)
        {
            BAD_TextureTable.Add(td.name, td);
        }

        // Clears any room info left from a previous room; creatRoom fills it again only after a
        // server has started.
        Game_CommonDefine.g_RoomInfo = string.Empty;
        //最后一个场景是服务器端，将字号变小。
        if (Game_CommonDefine.g_DedicatedServer)
        {
            // g_IsResetLobbyFont is static and the skins are assets referenced here, so the shrink
            // runs once; without the guard, each reload of the lobby would divide the sizes by 1.5
            // again.
            if (Game_CommonDefine.g_IsResetLobbyFont)
            {
                return;
            }
            Game_CommonDefine.g_IsResetLobbyFont = true;
            for (int i = 0; i < SOLMEZA_LOBBY_CN.customStyles.Length; i++)
            {
                // Each custom style font is divided by 1.5 and rounded by Convert.ToInt32, which
                // rounds halves to even: 30 becomes 20, and 25 becomes 17.
                float size = SOLMEZA_LOBBY_CN.customStyles[i].fontSize;
                size /= 1.5f;
                SOLMEZA_LOBBY_CN.customStyles[i].fontSize = System.Convert.ToInt32(size);
            }
            for (int i = 0; i < BAD_LOBBY_CN.customStyles.Length; i++)
            {
                float size = BAD_LOBBY_CN.customStyles[i].fontSize;
                size /= 1.5f;
                BAD_LOBBY_CN.customStyles[i].fontSize = System.Convert.ToInt32(size);
            }
        }
    }
    
    // Use this for initialization
	private void Start ()
	{
        // Starts with empty lists and an empty cached master server result, so no hosts from an
        // earlier scene are shown.
        mHostNameArray.Clear();
        mHostInfoArray.Clear();
        mHostPasswordArray.Clear();
        MasterServer.ClearHostList();
        // The first request is sent directly below, so automatic requests stay off until a host
        // list arrives or a poll comes back empty.
        mEnableRequest = false;
        mLastRequestTime = Time.timeSinceLevelLoad;
        if (Game_CommonDefine.g_DedicatedServer)
        {
            Debug.Log(Application.dataPath);
            // In dedicated mode the last two characters of the folder above the data folder are
            // added to the base port, so a folder ending in "07" on SOLMEZA gives 25001 + 7 = 25008.
            // If they are not digits, TryParse leaves 0 and the base port is used; a folder name
            // shorter than two characters throws.
            string[] folderArray=Application.dataPath.Split("/"[0]);
            string folderName=folderArray[folderArray.Length-2];
            Debug.Log(folderName);
            int lastScene=0;
            int.TryParse(folderName.Substring(folderName.Length-2,2),out lastScene);
            if (Game_CommonDefine.g_GameID == Game_ID_Enum.SOLMEZA)
            {
                mPortSOLMEZA += lastScene;
            }
            else if(Game_CommonDefine.g_GameID == Game_ID_Enum.BAD)
            {
                mPortBAD += lastScene;
            }
        }
        if (Game_CommonDefine.g_GameID == Game_ID_Enum.None)//直接从lobby启动的时候使用的测试随机数据。
        {
            DebugRandomList();
        }
        else if (Game_CommonDefine.g_GameID == Game_ID_Enum.BAD)
        {
            mGameType = mGameTypeBAD;
            mPort = mPortBAD;
            MasterServer.RequestHostList(mGameType);
            // BAD changes the create-room options: players become 2 or 4, every round option
            // becomes 3, and the score options become 5, 11 and 21.
            mCreatePlayerArray[1] = 4;
            mCreateRoundArray[0] = 3;
            mCreateRoundArray[2] = 3;
            mCreateScoreArray[0] = 5;
            mCreateScoreArray[1] = 11;
            mCreateScoreArray[2] = 21;
        }else if(Game_CommonDefine.g_GameID == Game_ID_Enum.SOLMEZA)
        {
            mGameType = mGameTypeSOLMEZA;
            mPort = mPortSOLMEZA;
            MasterServer.RequestHostList(mGameType);
        }
    }
	
	// Update is called once per frame
	private void Update ()
	{
        // While the lobby is hidden, neither the lists nor the requests are updated.
        if (!mIsLobbyVisible)
        {
            return;
        }
        // Lists are rebuilt from the poll result every frame; in test mode with no game ID, the
        // random list from DebugRandomList is kept instead.
        if (Game_CommonDefine.g_GameID != Game_ID_Enum.None)
        {
            mHostNameArray.Clear();
            mHostInfoArray.Clear();
            mHostPasswordArray.Clear();
        }
        if (MasterServer.PollHostList().Length != 0)
        {
            HostData[] dataArray = MasterServer.PollHostList();
            for (int i = 0; i < dataArray.Length; i++)
            {
                // Capping at mMaxHostNum keeps list indexes equal to poll indexes, which joinRoom
                // relies on.
                if (i >= mMaxHostNum)
                {
                    break;
                }
                // The display name gets a 1-based number prefix, which is the number the search
                // dialog asks for. Host info becomes, for example, "1/2,2,2,3,90,Private": one of
                // two players, followed by the creator's comment.
                string hostName = (i + 1).ToString();
                hostName += " ";
                hostName += dataArray[i].gameName;
                string hostInfo = dataArray[i].connectedPlayers.ToString();
                hostInfo += "/";
                hostInfo += dataArray[i].playerLimit.ToString();
                hostInfo += ",";
                hostInfo += dataArray[i].comment;
                mHostNameArray.Add(hostName);
                mHostInfoArray.Add(hostInfo);
                mHostPasswordArray.Add(dataArray[i].passwordProtected);
            }
        }
        else if (Game_CommonDefine.g_GameID != Game_ID_Enum.None)
        {
            // An empty poll re-enables requests, so the lobby keeps asking until hosts appear.
            mEnableRequest = true;
        }
        // Requests go out only while neither connected nor hosting, and at most once per
        // mRequestDelayTime. Clearing mEnableRequest makes the next one wait for HostListReceived
        // or an empty poll.
        if (Network.peerType == NetworkPeerType.Disconnected && mEnableRequest&& (Time.timeSinceLevelLoad-mLastRequestTime>=mRequestDelayTime))
        {
            mEnableRequest = false;
            mLastRequestTime = Time.timeSinceLevelLoad;
            MasterServer.RequestHostList(mGameType);
        }

        // Escape hides the lobby, which also stops polling, and lets mProcess react; a dedicated
        // server ignores the key.
        if (Input.GetKeyUp(KeyCode.Escape)&&(!Game_CommonDefine.g_DedicatedServer))
        {
            mIsLobbyVisible = false;
            if (mProcess)
            {
                mProcess.SendMessage("OnExitLobby", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnGUI()
    {
        if (!mIsLobbyVisible)
        {
            return;
        }
        // The modal flag is reset and recomputed first, so the buttons drawn later in this same
        // pass know whether to be clickable.
        mIsModalDialogShow = false;
        if (mIsShowCreateRoom || Game_CommonLobby.LB_SysMsgType.None != mShowSystemMsgType || mIsShowAssignRoom || mIsShowPassword)
        {
            mIsModalDialogShow = true;
        }
        // The skin follows the game ID; test mode with no game falls back to the SOLMEZA skin, as
        // getTextureByName does.
        GUI.depth = 2;
        if (Game_CommonDefine.g_GameID == Game_ID_Enum.BAD)
        {
            GUI.skin = BAD_LOBBY_CN;
        }
        else
        {
            GUI.skin = SOLMEZA_LOBBY_CN;
        }
        
        // Lobby buttons and the room grid are drawn only while neither connected nor hosting; the
        // dialogs below are still drawn.
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            this.drawLobbyBase();
            this.drawRoomList(new Vector2(30,9), new Vector2(20,20), new Vector2(1, 1));
        }
        
        if (mIsModalDialogShow)
        {
            // A full-screen mask is drawn after the lobby so it covers it, behind the dialog.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), getTextureByName("Masklayer_01"));
        }

        // At most one dialog is drawn per frame, in the priority order system message, create
        // room, search room, password. A timed message closes once Time.time reaches
        // mShowSystemTime; for example, a Connecting message set at time 10 goes away at 13.
        if (Game_CommonLobby.LB_SysMsgType.None != mShowSystemMsgType)
        {
            this.drawSystemMsg();
            if (mShowSystemTime != 0 && mShowSystemTime <= Time.time)
            {
                mShowSystemTime = 0;
                mShowSystemMsgType = LB_SysMsgType.None;
            }
        }
        else if (mIsShowCreateRoom)
        {
            this.drawCreateRoom();
        }
        else if (mIsShowAssignRoom)
        {
            this.drawAssignRoom();
        }
        else if (mIsShowPassword)
        {
            this.drawPassword();
        }
        if (Game_CommonDefine.g_DedicatedServer)
        {
            // Dedicated servers get an editable port field of up to 5 characters. A failed parse
            // leaves 0 in the per-game port and does not change mPort; a successful one updates
            // both, so the port must be set before a room is created.
            GUI.Box(new Rect(5, 10, 70, 25), "Port");
            if (Game_CommonDefine.g_GameID == Game_ID_Enum.SOLMEZA)
            {
                if (int.TryParse(GUI.TextField(new Rect(80, 10, 70, 25), mPortSOLMEZA.ToString(), 5),out mPortSOLMEZA))
                {
                    mPort=mPortSOLMEZA;
                }
            }
            else if(Game_CommonDefine.g_GameID == Game_ID_Enum.BAD)
            {
                if (int.TryParse(GUI.TextField(new Rect(80, 10, 70, 25), mPortBAD.ToString(), 5), out mPortBAD))
                {
                    mPort=mPortBAD;
                }
            }
        }
    }

    private void drawLobbyBase()
    {
        // All layout is in percent of screen size. On a 1280 by 720 screen, ratioW is 12.8, so the
        // buttons start at x = 422.4 and are 204.8 wide and 51.2 tall.
        float ratioW = Screen.width / 100.0f;
        float ratioH = Screen.height / 100.0f;

        float buttonX = ratioW * 33;
        float buttonSpaceX = ratioW * 20;
        float buttonY = ratioH * 54;
        float buttonWidth = ratioW * 16;
        float buttonHeight = buttonWidth / 4.0f;
        // While a dialog is open, each button is drawn as a plain texture so it cannot be clicked.
        if (!Game_CommonDefine.g_DedicatedServer)
        {
            //加入房间按钮
            if (mIsModalDialogShow)
            {
                GUI.DrawTexture(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), this.getTextureByName("Gamelobby_Btn_Join"));
            }
            else
            {
                // Returning after a click skips the rest of the lobby controls for this pass.
                if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "QucikJoin"))
                {
                    this.quickJoinRoom();
                    return;
                }
            }
        }
        // The x position advances even when a button is skipped, so the create button keeps its
        // slot on a dedicated server.
        buttonX += buttonSpaceX;
        //创建房间按钮
        if (mIsModalDialogShow)
        {
            GUI.DrawTexture(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), this.getTextureByName("Gamelobby_Btn_New"));
        }
        else
        {
            if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "CreateRoom"))
            {
                mIsShowCreateRoom = true;
                return;
            }
        }
        buttonX += buttonSpaceX;
        if (!Game_CommonDefine.g_DedicatedServer)
        {
            //搜索房间号
            if (mIsModalDialogShow)
            {
                GUI.DrawTexture(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), this.getTextureByName("Gamelobby_Btn_Searchroom"));
            }
            else
            {
                if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "AssignRoom"))
                {
                    mIsShowAssignRoom = true;
                    return;
                }
            }
        }
        
        // The page label and arrows appear only when there is more than one page.
        if (mTotalPage > 1)
        {
            GUI.Label(new Rect(ratioW * 57.0f, ratioH * 50.5f, ratioW * 9.0f, ratioH * 3f), mCurPage.ToString() + "/" + mTotalPage.ToString(), "RoomNum");

            if (mIsModalDialogShow)
            {
                GUI.DrawTexture(new Rect(ratioW * 25.0f, ratioH * 24, ratioW * 4f, ratioW * 8), this.getTextureByName("Gamelobby_Btn_Backpage"));
            }
            else
            {
                if (GUI.Button(new Rect(ratioW * 25.0f, ratioH * 24, ratioW * 4f, ratioW * 8), string.Empty, "LeftPage"))
                {
                    onPageLeft();
                }
            }
            if (mIsModalDialogShow)
            {
                GUI.DrawTexture(new Rect(ratioW * 93, ratioH * 24, ratioW * 4f, ratioW * 8), this.getTextureByName("Gamelobby_Btn_Nextpage"));
            }
            else
            {
                if (GUI.Button(new Rect(ratioW * 93, ratioH * 24, ratioW * 4f, ratioW * 8), string.Empty, "RightPage"))
                {
                    onPageRight();
                }
            }
        }
    }

    private void drawSystemMsg()
    {
        float ratioW=Screen.width/100.0f;
        float ratioH=Screen.height/100.0f;

        Vector2 msgBoxSize = new Vector2(27.0f, 63.0f);

        float msgBoxX=ratioW*37.0f;
        float msgBoxY=ratioH*17;
        float msgBoxWidth=ratioW*msgBoxSize.x;
        float msgBoxHeight=ratioH*msgBoxSize.y;
        GUI.DrawTexture(new Rect(msgBoxX, msgBoxY, msgBoxWidth, msgBoxHeight), getTextureByName("SystemMsg_Msg"));

        // The message text is rebuilt from the type each frame; SystemError has no branch, so it
        // shows the text stored by the master server callbacks.
        if (mShowSystemMsgType == LB_SysMsgType.ErrorRoomName)
        {
            mSystemMsg = "  房间名不合法,请重新输入.";
        }
        else if(mShowSystemMsgType == LB_SysMsgType.NoRoom)
        {
            mSystemMsg = "  指定房间不存在.";
        }
        else if(mShowSystemMsgType==LB_SysMsgType.RoomFull)
        {
            mSystemMsg = "  房间已满,无法加入.";
        }
        else if(mShowSystemMsgType==LB_SysMsgType.Connecting)
        {
            mSystemMsg = "  进入房间中...";
        }
        else if (mShowSystemMsgType == LB_SysMsgType.JoinFailed)
        {
            mSystemMsg = "  加入房间失败.";
        }
        else if (mShowSystemMsgType == LB_SysMsgType.NoAvailableRoom)
        {
            mSystemMsg = "  没有合适的房间.";
        }
        else if(mShowSystemMsgType==LB_SysMsgType.ErrorPassword)
        {
            mSystemMsg = "  密码错误.";
        }
        GUI.Label(new Rect(ratioW * 39.0f, ratioH * 32, ratioW * 20, ratioH * 50), mSystemMsg, "SystemMessage");

        // Connecting and SystemError get no buttons and close only through their timer.
        if (mShowSystemMsgType == LB_SysMsgType.Connecting||mShowSystemMsgType==LB_SysMsgType.SystemError)
        {
            return;
        }
        float btnX = ratioW * 40.0f;
        if (GUI.Button(new Rect(btnX, ratioH * 68.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_OK"))
        {
            // After an empty room name, both buttons reopen the create dialog with the values
            // typed earlier still in place.
            if (mShowSystemMsgType == LB_SysMsgType.ErrorRoomName)
            {
                mIsShowCreateRoom = true;
            }
            mShowSystemMsgType = LB_SysMsgType.None;
        }
        if (GUI.Button(new Rect(btnX + ratioW * 11.0f, ratioH * 68.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_Cancel"))
        {
            if (mShowSystemMsgType == LB_SysMsgType.ErrorRoomName)
            {
                mIsShowCreateRoom = true;
            }
            mShowSystemMsgType = LB_SysMsgType.None;
        }
    }

    private void drawPassword()
    {
        float ratioW=Screen.width/100.0f;
        float ratioH=Screen.height/100.0f;

        Vector2 msgBoxSize = new Vector2(27.0f, 31.0f);

        float msgBoxX=ratioW*37.0f;
        float msgBoxY=ratioH*30;
        float msgBoxWidth=ratioW*msgBoxSize.x;
        float msgBoxHeight=ratioH*msgBoxSize.y;
        GUI.DrawTexture(new Rect(msgBoxX, msgBoxY, msgBoxWidth, msgBoxHeight), getTextureByName("SystemMsg_Password"));

        // The password is limited to 10 characters and shown masked; joinRoom clears it before
        // this dialog opens.
        mJoinPassword = GUI.PasswordField(new Rect(ratioW * 38.9f, ratioH * 45.0f, ratioW * 22.9f, ratioH * 4.1f), mJoinPassword, '*'
            , 10, "CreateRoomPassword");

        float btnX = ratioW * 40.0f;
        // OK appears only once something is typed, since joinRoom treats an empty password as a
        // request to open this dialog again.
        if (mJoinPassword != string.Empty)
        {
            if (GUI.Button(new Rect(btnX, ratioH * 52.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_OK"))
            {
                joinRoom(mJoinIndex, mJoinPassword);
                mIsShowPassword = false;
            }
        }
        if (GUI.Button(new Rect(btnX + ratioW * 11.0f, ratioH * 52.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_Cancel"))
        {
            mIsShowPassword = false;
        }
    }

    private void drawAssignRoom()
    {
        float ratioW = Screen.width / 100.0f;
        float ratioH = Screen.height / 100.0f;

        Vector2 msgBoxSize = new Vector2(27.0f, 31.0f);

        float msgBoxX = ratioW * 37.0f;
        float msgBoxY = ratioH * 30;
        float msgBoxWidth = ratioW * msgBoxSize.x;
        float msgBoxHeight = ratioH * msgBoxSize.y;
        GUI.DrawTexture(new Rect(msgBoxX, msgBoxY, msgBoxWidth, msgBoxHeight), getTextureByName("SystemMsg_Searchroom"));

        // The number is the 1-based prefix shown in room names, so 7 joins list index 6. A
        // non-numeric or empty entry makes TryParse store 0, which becomes index -1 and is
        // reported as NoRoom.
        int.TryParse(GUI.TextField(new Rect(ratioW * 38.9f, ratioH * 45.0f, ratioW * 22.9f, ratioH * 4.1f)
          , mAssignRoomNum.ToString(), 3, "CreateRoomPassword"),out mAssignRoomNum);

        float btnX = ratioW * 40.0f;
            if (GUI.Button(new Rect(btnX, ratioH * 52.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_OK"))
            {
                joinRoom(mAssignRoomNum - 1, string.Empty);
                mIsShowAssignRoom = false;
            }
        
        if (GUI.Button(new Rect(btnX + ratioW * 11.0f, ratioH * 52.0f, ratioW * 10, ratioH * 5), string.Empty, "Btn_Cancel"))
        {
            mIsShowAssignRoom = false;
        }
    }

    private void drawCreateRoom()
    {
        float ratioW = Screen.width / 100.0f;
        float ratioH = Screen.height / 100.0f;

        Vector2 msgBoxSize = new Vector2(27.0f, 74.0f);
        float msgBoxX = ratioW * 37.0f;
        float msgBoxY = ratioH * 12;
        float msgBoxWidth = ratioW * msgBoxSize.x;
        float msgBoxHeight = ratioH * msgBoxSize.y;
        GUI.DrawTexture(new Rect(msgBoxX, msgBoxY, msgBoxWidth, msgBoxHeight), getTextureByName("SystemMsg_Newroom"));

        // Scene arrows wrap, so pressing left on the first scene goes to scene 3.
        if (GUI.Button(new Rect(ratioW * 39, ratioH * 23, ratioW * 2, ratioH * 9), string.Empty, "Create_Left_L"))
        {
            mCreateSceneIndex--;
            if (mCreateSceneIndex < 0)
            {
                mCreateSceneIndex = mCreateSceneArray.Length - 1;
            }
        }
        if (GUI.Button(new Rect(ratioW * 60, ratioH * 23, ratioW * 2, ratioH * 9), string.Empty, "Create_Right_L"))
        {
            mCreateSceneIndex++;
            if (mCreateSceneIndex > (mCreateSceneArray.Length - 1))
            {
                mCreateSceneIndex = 0;
            }
        }
        // The preview texture name is built from the scene number; scene 2 gives
        // "SystemMsg_Newroom_Af_02".
        GUI.DrawTexture(new Rect(ratioW * 41, ratioH * 23, ratioW * 19.0f, ratioH * 9), this.getTextureByName("SystemMsg_Newroom_Af_0"+mCreateSceneArray[mCreateSceneIndex].ToString()));
        
        // Name and password are each limited to 10 characters.
        mCreateRoomName = GUI.TextField(new Rect(ratioW * 38.9f, ratioH * 36.6f, ratioW * 22.9f, ratioH * 4.1f), mCreateRoomName, 10, "CreateRoomName");
        mCreatePassword = GUI.PasswordField(new Rect(ratioW * 38.9f, ratioH * 45.0f, ratioW * 22.9f, ratioH * 4.1f), mCreatePassword, '*', 10, "CreateRoomPassword");
        GUI.Label(new Rect(ratioW * 38.9f, ratioH * 53.5f, ratioW * 22.9f, ratioH * 4.1f),
            mCreatePlayerArray[mCreatePlayerIndex].ToString(), "CreateRoomPassword");
        if (GUI.Button(new Rect(ratioW * 39.1f, ratioH * 53.3f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Left_S"))
        {
            mCreatePlayerIndex--;
            if (mCreatePlayerIndex < 0)
            {
                mCreatePlayerIndex = mCreatePlayerArray.Length - 1;
            }
        }
        if (GUI.Button(new Rect(ratioW * 58.5f, ratioH * 53.3f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Right_S"))
        {
            mCreatePlayerIndex++;
            if (mCreatePlayerIndex > (mCreatePlayerArray.Length - 1))
            {
                mCreatePlayerIndex = 0;
            }
        }
        
        GUI.Label(new Rect(ratioW * 38.9f, ratioH * 62.0f, ratioW * 22.9f, ratioH * 4.1f),
            mCreateRoundArray[mCreateRoundIndex].ToString(), "CreateRoomPassword");
        if (GUI.Button(new Rect(ratioW * 39.1f, ratioH * 61.8f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Left_S"))
        {
            mCreateRoundIndex--;
            if (mCreateRoundIndex < 0)
            {
                mCreateRoundIndex = mCreateRoundArray.Length - 1;
            }
        }
        if (GUI.Button(new Rect(ratioW * 58.5f, ratioH * 61.8f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Right_S"))
        {
            mCreateRoundIndex++;
            if (mCreateRoundIndex > (mCreateRoundArray.Length - 1))
            {
                mCreateRoundIndex = 0;
            }
        }

        GUI.Label(new Rect(ratioW * 38.9f, ratioH * 70.5f, ratioW * 22.9f, ratioH * 4.1f),
            mCreateScoreArray[mCreateScoreIndex].ToString(), "CreateRoomPassword");
        if (GUI.Button(new Rect(ratioW * 39.1f, ratioH * 70.3f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Left_S"))
        {
            mCreateScoreIndex--;
            if (mCreateScoreIndex < 0)
            {
                mCreateScoreIndex = mCreateScoreArray.Length - 1;
            }
        }
        if (GUI.Button(new Rect(ratioW * 58.5f, ratioH * 70.3f, ratioW * 3.2f, ratioH * 3.8f), string.Empty, "Create_Right_S"))
        {
            mCreateScoreIndex++;
            if (mCreateScoreIndex > (mCreateScoreArray.Length - 1))
            {
                mCreateScoreIndex = 0;
            }
        }
        
        if (GUI.Button(new Rect(ratioW * 40.0f, ratioH * 77, ratioW * 10, ratioH * 5), string.Empty, "Btn_OK"))
        {
            // The dialog closes before validation; an empty name opens the ErrorRoomName message,
            // whose buttons reopen this dialog.
            mIsShowCreateRoom = false;
            string rName = mCreateRoomName.Trim();
            // Commas become periods because g_RoomInfo joins the name and settings with commas, so
            // a comma in the name would add a field.
            rName=rName.Replace(",", ".");
            if (rName == string.Empty)
            {
                mShowSystemMsgType = LB_SysMsgType.ErrorRoomName;
                return;
            }
            else
            {
                this.creatRoom(rName);
            }
        }
        if (GUI.Button(new Rect(ratioW * 51.0f, ratioH * 77, ratioW * 10, ratioH * 5), string.Empty, "Btn_Cancel"))
        {
            mIsShowCreateRoom = false;
        }
    }

    private void drawRoomList(Vector2 topLeft, Vector2 size, Vector2 space)
    {
        float ratioW=Screen.width/100.0f;
        float ratioH=Screen.height/100.0f;

        float startX = ratioW * topLeft.x;
        float startY = ratioH * topLeft.y;
        float roomWidth = ratioW*size.x;
        float roomHeight = ratioH*size.y;
        float roomSpaceX = ratioW * space.x;
        float roomSpaceY = ratioH * space.y;
       

        // Each page has six slots, 2 rows of 3. The page count rounds up: 13 hosts give 13/6 + 1 =
        // 3 pages, and no hosts still give one empty page.
        int pageHang = 2;
        int pageLie = 3;
        int roomMax=pageHang*pageLie;
        if (mHostNameArray.Count%roomMax == 0)
        {
            mTotalPage=mHostNameArray.Count/roomMax;
        }
        else
        {
            mTotalPage=(mHostNameArray.Count/roomMax)+1;
        }
        if (mTotalPage == 0)
        {
            mTotalPage = 1;
        }
        // If the list has shrunk, the current page is pulled back to the last one.
        if (mCurPage > mTotalPage)
        {
            mCurPage = mTotalPage;
        }
        // Slots walk the list from the page start; on page 3 with 13 hosts, startIndex is 12 and
        // endIndex 13, so one tile is filled and the other five are drawn empty.
        int startIndex =(mCurPage-1)*roomMax;
        int endIndex = startIndex + roomMax;
        if (endIndex > mHostNameArray.Count)
        {
            endIndex = mHostNameArray.Count;
        }
        for (int i = 0; i < roomMax; i++)
        {
            // Slot i sits in column i % 3 and row i / 3. With the lobby's arguments, columns start
            // at 30, 51 and 72 percent of the width, and rows start at 9 and 30 percent of the
            // height.
            int offsetLie=(i%pageLie);
            int offsetHang=(i/pageLie);
            string[] hostInfo1 = null;
            int curPlayerNum = 0;
            int maxPlayerNum = 0;
            // A host whose info does not parse is drawn as an empty slot and cannot be clicked.
            if (startIndex < endIndex && parseHostInfo(mHostInfoArray[startIndex].ToString(), out hostInfo1, out curPlayerNum, out maxPlayerNum))
            {
                string hostName= mHostNameArray[startIndex].ToString();
                // fields[1] to fields[4] are the scene, player count, rounds and score from the
                // creator's comment.
                string sceneIndex=hostInfo1[1];
                string playerCount=hostInfo1[2];
                string maxCaseRound=hostInfo1[3];
                string maxCaseTime=hostInfo1[4];
                string styleHost="BG_Scene"+sceneIndex+"_On";
                // A full room uses the _Off background and shows an in-game label instead of the
                // player count.
                if (curPlayerNum == maxPlayerNum)
                {
                   styleHost="BG_Scene"+sceneIndex+"_Off";
                }
                
                GUI.Box(new Rect(startX + offsetLie * (roomSpaceX + roomWidth), startY + offsetHang * (roomSpaceY + roomHeight), roomWidth, roomHeight), string.Empty, styleHost);
                
              
                GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 1.0f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 2.0f, roomWidth, roomHeight / 2), hostName, "RoomName");
                
                // Only a player count of exactly "4" selects the second team-size label; any other
                // value keeps the first.
                string peopleNum=" 1对1";
                if (playerCount == "4")
                {
                    peopleNum = " 2对2";
                }
                GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 13.8f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 6.3f, roomWidth / 2, roomHeight / 2), peopleNum, "PlayerNum1");
                GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 13.8f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 9.3f, roomWidth / 2, roomHeight / 2), " " + maxCaseRound + "局制", "PlayerNum1");

                // The unit written after fields[4] depends on the game: BAD uses a different unit
                // string than SOLMEZA.
                string timeUnit = "秒";
                if (Game_CommonDefine.g_GameID == Game_ID_Enum.BAD)
                {
                    timeUnit = "分";
                }
                GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 13.8f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 12.3f, roomWidth / 2, roomHeight / 2), " " + maxCaseTime + timeUnit, "PlayerNum1");
                if (curPlayerNum != maxPlayerNum)
                {
                    GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 15.0f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 15.7f, roomWidth / 2, roomHeight / 2), curPlayerNum.ToString() + "/", "PlayerNum1");
                    GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 16.8f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 15.7f, roomWidth / 2, roomHeight / 2), maxPlayerNum.ToString(), "PlayerNum2");
                }
                else
                {
                    GUI.Label(new Rect(startX + offsetLie * (roomSpaceX + roomWidth) + ratioW * 13.8f, startY + offsetHang * (roomSpaceY + roomHeight) + ratioH * 15.7f, roomWidth / 2, roomHeight / 2), "游戏中", "GameIng");
                }
                // Locked rooms get the lock overlay; clicking one still goes through joinRoom,
                // which asks for the password.
                if ((bool)mHostPasswordArray[startIndex])
                {
                    GUI.DrawTexture(new Rect(startX + offsetLie * (roomSpaceX + roomWidth), startY + offsetHang * (roomSpaceY + roomHeight), roomWidth, roomHeight), this.getTextureByName("Room_Lock"));
                }
                Rect drawPos = new Rect(startX + offsetLie * (roomSpaceX + roomWidth), startY + offsetHang * (roomSpaceY + roomHeight), roomWidth, roomHeight);
                
                // The click index is recomputed from the page and the slot; slot 4 on page 2 is
                // host 6 + 4 = 10.
                if (!mIsModalDialogShow)
                {
                    if (GUI.Button(drawPos, string.Empty, "BG_Room_Btn"))
                    {
                        mCurIndex = i;
                        int index = (mCurPage - 1) * pageHang * pageLie + mCurIndex;
                        joinRoom(index, string.Empty);
                    }
                }
            }
            else
            {
                GUI.Box(new Rect(startX + offsetLie * (roomSpaceX + roomWidth), startY + offsetHang * (roomSpaceY + roomHeight), roomWidth, roomHeight), string.Empty, "BG_Scene_None");
            }
            // startIndex advances for every slot, whether filled or empty.
            startIndex++;
        }
    }

    /// <summary>
    /// fields[0] is "current/max", with one character read on each side of the slash, so "1/2"
    /// gives 1 and 2. Returns false when there are fewer than five fields, when the first field is
    /// shorter than 3 characters, or when either character is not a digit; callers then skip the
    /// host.
    /// </summary>
    private bool parseHostInfo(string hostInfo, out string[] fields, out int curPlayerNum, out int maxPlayerNum)
    {
        fields = hostInfo.Split(","[0]);
        curPlayerNum = 0;
        maxPlayerNum = 0;
        string players = fields[0];
        return fields.Length >= 5 && players.Length >= 3
            && int.TryParse(players.Substring(0, 1), out curPlayerNum)
            && int.TryParse(players.Substring(2, 1), out maxPlayerNum);
    }

    /// <summary>
    /// BAD looks only in its own table; every other game ID, including none, uses the SOLMEZA
    /// table. A missing name is logged, and null is returned.
    /// </summary>
    private Texture2D getTextureByName(string name)
    {
        if(Game_CommonDefine.g_GameID==Game_ID_Enum.BAD)
        {
            if(BAD_TextureTable.Contains(name))
            {
                return (Texture2D)BAD_TextureTable[name];
            }
            Debug.Log(name);
            return null;
        }
        if(SOLMEZA_TextureTable.Contains(name))
        {
            return (Texture2D)SOLMEZA_TextureTable[name];
        }
        Debug.Log(name);
        return null;
    }

    /// <summary>
    /// Moves the selected slot by rows and columns inside the 2 by 3 page, wrapping at the edges.
    /// Steps are first reduced modulo the grid size, then wrapped once: from slot 5 (row 1, column
    /// 2), moveMenu(1, 1) gives row 0, column 0, which is slot 0.
    /// </summary>
    private void moveMenu(int hang, int lie)
    {
        int tempHang=hang%mPageHang;
        int tempLie=lie%mPageLie;
        int curHang=mCurIndex/mPageLie;
        int curLie=mCurIndex%mPageLie;
        int destHang = curHang + tempHang;
        if (destHang < 0)
        {
            curHang=curHang+tempHang+mPageHang;
        }
        else if (destHang >= mPageHang)
        {
            curHang=curHang+tempHang-mPageHang;
        }
        else
        {
            curHang = destHang;
        }
        int destLie = curLie + tempLie;
        if (destLie < 0)
        {
            curLie=curLie+tempLie+mPageLie;
        }
        else if(destLie>=mPageLie)
        {
            curLie=curLie+tempLie-mPageLie;
        }
        else
        {
            curLie=destLie;
        }
        mCurIndex = curHang * mPageLie + curLie;
    }

    /// <summary>
    /// Page changes clamp to the range 1 to mTotalPage rather than wrapping.
    /// </summary>
    private void onPageLeft()
    {
        mCurPage--;
        if (mCurPage < 1)
        {
            mCurPage = 1;
        }
    }
    private void onPageRight()
    {
        mCurPage++;
        if (mCurPage > mTotalPage)
        {
            mCurPage = mTotalPage;
        }
    }

    /// <summary>
    /// Shows Connecting for 3 seconds first; in test mode, that is all this method does.
    /// </summary>
    private void creatRoom(string roomName)
    {
        mShowSystemMsgType = LB_SysMsgType.Connecting;
        mShowSystemTime = Time.time + 3;
        if (Game_CommonDefine.g_GameID == Game_ID_Enum.None)//直接在大厅创建房间
        {
            return;
        }
        // NAT punch-through is requested only when the machine has no public address.
        mUseNAT = !Network.HavePublicAddress();
        // The chosen password is set before the server starts, so it applies to every joiner.
        Network.incomingPassword = mCreatePassword;
        // InitializeServer takes the number of other connections. A 2-player room hosted by a
        // player allows 1, while a dedicated server, which is not a player itself, allows both and
        // is marked Public.
        int otherPlayerNum = mCreatePlayerArray[mCreatePlayerIndex] - 1;
        string hostPublic="Private";
        if (Game_CommonDefine.g_DedicatedServer)
        {
            otherPlayerNum += 1;
             hostPublic="Public";
        }
        NetworkConnectionError error=Network.InitializeServer(otherPlayerNum, mPort, mUseNAT);
        Debug.Log(error.ToString());
        // A server that did not start is not registered; the Connecting message ends on its timer.
        if (error != NetworkConnectionError.NoError)
        {
            return;
        }
        // The comment layout is scene,players,rounds,score,Public/Private, the order drawRoomList
        // reads from fields[1] to fields[4]. Scene 2, 2 players, 3 rounds and 90 give
        // "2,2,3,90,Private", and g_RoomInfo becomes "Name,2,2,3,90,Private".
        string comment = mCreateSceneArray[mCreateSceneIndex].ToString()+","
            +mCreatePlayerArray[mCreatePlayerIndex]+","+mCreateRoundArray[mCreateRoundIndex].ToString()+","
            +mCreateScoreArray[mCreateScoreIndex].ToString()+","+hostPublic;
        Game_CommonDefine.g_RoomInfo = roomName+",";
        Game_CommonDefine.g_RoomInfo += comment;
        Game_CommonDefine.g_MaxPlayer = mCreatePlayerArray[mCreatePlayerIndex];
        // Registration success arrives as RegistrationSucceeded in OnMasterServerEvent, which
        // tells mProcess to enter the room.
        MasterServer.dedicatedServer = Game_CommonDefine.g_DedicatedServer;
        MasterServer.RegisterHost(mGameType, roomName, comment);
    }

    private void quickJoinRoom()
    {
        // Picks the first host in list order that parses, is not full and has no password; -1
        // means none qualified.
        int index=-1;
        for (int i = 0; i < mHostNameArray.Count; i++)
        {
            string[] hostInfo1;
            int curPlayerNum;
            int maxPlayerNum;
            if (!parseHostInfo(mHostInfoArray[i].ToString(), out hostInfo1, out curPlayerNum, out maxPlayerNum))
            {
                continue;
            }
            if (curPlayerNum != maxPlayerNum)
            {
                if (!(bool)mHostPasswordArray[i])
                {
                    index = i;
                    break;
                }
            }
        }
        if (index == -1)
        {
            mShowSystemMsgType = LB_SysMsgType.NoAvailableRoom;
            return;
        }
        else
        {
            joinRoom(index, string.Empty);
        }
    }

    private void joinRoom(int index,string password)
    {
        Debug.Log("JoinRoom : "+(index+1).ToString());
        // A dedicated server never joins rooms, although room tiles can still call this method.
        if (Game_CommonDefine.g_DedicatedServer)
        {
            return;
        }
        // index is 0-based; out-of-range values, such as -1 from an empty search entry, are
        // reported as NoRoom.
        if (index < 0 || ((index + 1)) > mHostNameArray.Count)
        {
            mShowSystemMsgType = LB_SysMsgType.NoRoom;
            return;
        }
        // Stored before the checks below, so the password dialog can call back with the same
        // index.
        mJoinIndex = index;
        string[] hostInfo1;
        int curPlayerNum;
        int maxPlayerNum;
        if (!parseHostInfo(mHostInfoArray[index].ToString(), out hostInfo1, out curPlayerNum, out maxPlayerNum))
        {
            mShowSystemMsgType = LB_SysMsgType.NoRoom;
            return;
        }
        if (curPlayerNum == maxPlayerNum)
        {
            //房间已满
            mShowSystemMsgType = LB_SysMsgType.RoomFull;
            return;
        }
        bool isHavePassword=(bool)mHostPasswordArray[index];
        // A locked room with no password yet opens the password dialog, which calls back here with
        // the typed text.
        if (isHavePassword&&password==string.Empty)
        {
            mIsShowPassword = true;
            mJoinPassword = string.Empty;
            return;
        }
        
        // Connecting shows for 3 seconds; a wrong password replaces it through OnFailedToConnect,
        // while other failures are only logged.
        mShowSystemMsgType = LB_SysMsgType.Connecting;
        mShowSystemTime = Time.time + 3;
        if (Game_CommonDefine.g_GameID == Game_ID_Enum.None)//直接在大厅创建房间
        {
            return;
        }
        Game_CommonDefine.g_RoomInfo = string.Empty;
        // Connects through a fresh poll at the same index, relying on the list still matching poll
        // order. If that host has since filled up or gone, no connection is tried and the
        // Connecting message just times out.
        HostData[] dataArray=MasterServer.PollHostList();
        if (index < dataArray.Length && dataArray[index].connectedPlayers < dataArray[index].playerLimit)
        {
            string ipString = string.Empty;
            // Collects the host's addresses, for the log only.
            for (int i = 0; i < dataArray[index].ip.Length; i++)
            {
                ipString += dataArray[index].ip[i] + " ";
            }
            Debug.Log(dataArray[index].gameName + " ip: " + ipString + " port : " + dataArray[index].port);
            NetworkConnectionError result=Network.Connect(dataArray[index],password);
            Debug.Log(result.ToString());
        }
    }

    private void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        // A received list re-enables requests and restarts the delay, so the next request comes
        // 2.5 seconds after this answer.
        if (msEvent == MasterServerEvent.HostListReceived)
        {
            mEnableRequest = true;
            mLastRequestTime = Time.timeSinceLevelLoad;
        }
        else if (msEvent == MasterServerEvent.RegistrationFailedNoServer)
        {
            Debug.Log("RegistrationFailedNoServer");
            // A registration failure shows the event name as a SystemError for 2 seconds, with no
            // buttons drawn.
            mShowSystemMsgType = LB_SysMsgType.SystemError;
            mSystemMsg = msEvent.ToString();
            mShowSystemTime = Time.time + 2;
        }
        else if (msEvent == MasterServerEvent.RegistrationSucceeded)
        {
            Debug.Log("RegistrationSucceeded");
            if (mProcess)
            {
                mProcess.SendMessage("OnEnterRoom", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnConnectedToServer()
    {
        Debug.Log("Connected to server");
    }

    private void OnFailedToConnect(NetworkConnectionError error)
    {
        Debug.Log("Could not connect to server : " + error);
        // Only a wrong password gets its own message; other errors are logged, and the Connecting
        // message closes on its timer.
        if (error == NetworkConnectionError.InvalidPassword)
        {
            mShowSystemMsgType = Game_CommonLobby.LB_SysMsgType.ErrorPassword;
        }
        else
        {
            Debug.Log(error.ToString());
        }
    }

    private void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        Debug.Log("Could not connect to master server : " + info);
        // Shows the error name as a SystemError message that closes after 2 seconds.
        mShowSystemMsgType = LB_SysMsgType.SystemError;
        mSystemMsg = info.ToString();
        mShowSystemTime = Time.time + 2;
    }

    /// <summary>
    /// Fills the three lists with 1 to 100 random rooms, so the lobby can run without a game ID.
    /// Each info string looks like "2/2,3,2,5,90": about half the rooms are full, the scene is 1 to
    /// 3, and about half are locked.
    /// </summary>
    private void DebugRandomList()
    {
        mHostNameArray.Clear();
        mHostInfoArray.Clear();
        mHostPasswordArray.Clear();
        int roomNum=UnityEngine.Random.Range(0,100)+1;
        for (int i = 0; i < roomNum; i++)
        {
            mHostNameArray.Add(((i+1).ToString())+" 快来挑战"+UnityEngine.Random.Range(1000,2000));
            int curPlayer=1;
            if(UnityEngine.Random.value>0.5f)
            {
                curPlayer=2;
            }
            string hostInfo=curPlayer.ToString()+"/"+2;
            hostInfo+=",";
            hostInfo+=(UnityEngine.Random.Range(0,3)+1).ToString()+",";
            hostInfo+="2,";
            hostInfo+="5,";
            hostInfo+="90";
            mHostInfoArray.Add(hostInfo);
            if(UnityEngine.Random.value<0.5f)
            {
                mHostPasswordArray.Add(true);
            }
            else
            {
                mHostPasswordArray.Add(false);
            }
        }
    }
}
