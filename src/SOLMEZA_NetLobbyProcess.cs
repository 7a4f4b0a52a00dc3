/*
 * Sets up the network lobby scene and its preview avatar, then moves each peer into the wait room.
 * Awake clears the static state, creates the shared lobby object and hands this component to it
 * via setProcess. On a client, Start builds the avatar from the seat digit in g_PlayerInfo, and
 * Update idles it with random punch animations and A/D rotation. OnEnterRoom broadcasts a buffered
 * EnterWaitRoom RPC, which pauses networking and appends the avatar part indices to g_PlayerInfo
 * before switching scenes. setPlayerVisible and changeAvatarPart need the avatar that Start
 * creates.
 */
using UnityEngine;

public partial class SOLMEZA_NetLobbyProcess : MonoBehaviour 
{
    private static GameObject mAvataPlayer = null;
    /// <summary>
    /// Ten zeros are passed to CreatAvatarPlayer; Awake re-zeroes them because static fields keep
    /// their values across scene loads.
    /// </summary>
    private static int[] mAvatarArray = new int[10];

    public static void setPlayerVisible(bool visible)
    {
        Renderer[] plist = mAvataPlayer.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in plist)
            r.enabled = visible;
    }

    public static void changeAvatarPart(SOLMEZA_AvatarPart part, int index)
    {
        mAvataPlayer.GetComponent<SOLMEZA_PlayerAvatar>().changePart(part, index);
    }
}

public partial class SOLMEZA_NetLobbyProcess : MonoBehaviour
{
    void Awake()
    {
        SOLMEZA_GlobalProcess.InitGlobal();

        mAvataPlayer = null;
        for(int i=0; i<mAvatarArray.Length; i++)
        {
            mAvatarArray[i] = 0;
        }

        // A dedicated server has no local avatar: it sets the game ID, the user name and a seat
        // string of "1," and gives this object a Camera. A client instead loads scene 0 through
        // SOLMEZA_SceneLoad.
        if (Game_CommonDefine.g_DedicatedServer)
        {
            Game_CommonDefine.g_GameID = Game_ID_Enum.SOLMEZA;
            Game_CommonDefine.g_UserName = SOLMEZA_NetProcess.GetUserName();
            Game_CommonDefine.g_PlayerInfo = "1,";

            gameObject.AddComponent<Camera>();
        }
        else
        {
            SOLMEZA_SceneLoad ssl = GetComponent<SOLMEZA_SceneLoad>();
            ssl.LoadScene(0);
        }

        SOLMEZA_GlobalProcess.CreatSceneObject("GameLobbyRoom/Game_CommonLobby", Vector3.zero, Quaternion.identity);
        // The lobby object must carry the name in g_LobbyObjName to be found after creation.
        GameObject lobbyObj = GameObject.Find(Game_CommonDefine.g_LobbyObjName);
        lobbyObj.SendMessage("setProcess", this);

        // Clears the player list so the next match only counts players gathered from here on.
        SOLMEZA_NetProcess.g_PlayerList.Clear();
    }

    string[]  mRandomAnimList = {"LeftJab","RightJab","LeftUppercut","RightUppercut", "LeftHook", "RightHook" };
    float mRandomAnimTime = 0;

    void Start()
    {
        SOLMEZA_SoundProcess.PlayMusic("menu");

        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
        SOLMEZA_GlobalProcess.ClearFifoMsg();

        if (!Game_CommonDefine.g_DedicatedServer)
        {
            // Keeps only the first character, the seat digit, plus a comma. For example, "2,5,0,"
            // becomes "2," and seat is 2; EnterWaitRoom later appends to this string.
            Game_CommonDefine.g_PlayerInfo = Game_CommonDefine.g_PlayerInfo.Substring(0, 1) + ",";
            int seat = int.Parse(Game_CommonDefine.g_PlayerInfo.Substring(0, 1));
            mAvataPlayer = SOLMEZA_GlobalProcess.CreatAvatarPlayer(seat, mAvatarArray,
                new Vector3(-3.916356f, 0.7244574f, 3.375525f),
                Quaternion.Euler(0, 281.1548f, 0));

            GameObject.Find("Main Camera").transform.position = new Vector3(-6.444559f, 2.061802f, 3.777423f);
            GameObject.Find("Main Camera").transform.rotation = Quaternion.Euler(9.03566f, 127.0131f, 0);

            // The fist pose loops on layer 0 under the layer-1 punches that Update plays.
            AnimationState animState = mAvataPlayer.animation["FistPosition"];
            animState.layer = 0;
            animState.wrapMode = WrapMode.Loop;
            mAvataPlayer.animation.CrossFade("FistPosition");
        }

        SOLMEZA_LoadingProcess.LoadingClear();
    }

    void Update()
    {
        if (SOLMEZA_LoadingProcess.IsLoading())
            return;

        if (Game_CommonDefine.g_DedicatedServer)
            return;

        mRandomAnimTime += Time.deltaTime;

        // A new threshold between 3 and 5 seconds is drawn every frame, so a punch can fire any
        // time after 3 s, and the chance rises as the timer grows.
        if (mRandomAnimTime >= Random.Range(3f, 5f))
        {
            mRandomAnimTime = 0;
            // The integer Random.Range excludes its upper bound, so it picks one of the six names.
            string animName = mRandomAnimList[Random.Range(0, mRandomAnimList.Length)];
            AnimationState animState = mAvataPlayer.animation[animName];
            // Layer 1 with WrapMode.Once plays over the looping fist pose and then ends.
            animState.layer = 1;
            animState.wrapMode = WrapMode.Once;

            mAvataPlayer.animation.CrossFade(animName);
        }

        if (Input.GetKey(KeyCode.A))
        {
            // Turns at 90 degrees per second; D turns the opposite way.
            mAvataPlayer.transform.Rotate(0, Time.deltaTime * 90, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            mAvataPlayer.transform.Rotate(0, Time.deltaTime * -90, 0);
        }
    }

    void OnExitLobby()
    {
        SOLMEZA_GlobalProcess.ReturnMainMenu(false);   
    }

    void OnEnterRoom()
    {
        // AllBuffered makes every peer, this one and any that connect later, run EnterWaitRoom.
        networkView.RPC("EnterWaitRoom", RPCMode.AllBuffered);
    }

    [RPC]
    void EnterWaitRoom()
    {
        // Networking stays paused until SOLMEZA_NetGameProcess.Start in the game level turns it
        // back on.
        Network.SetSendingEnabled(0, false);
        Network.isMessageQueueRunning = false;

        // Appends six part indices in SOLMEZA_AvatarPart order after the seat. For example, "2,"
        // becomes "2,3,0,1,0,0,2,", while a dedicated server appends six zeros to its "1,".
        for (int i = 0; i < 6; i++)
        {
            if (Game_CommonDefine.g_DedicatedServer)
                Game_CommonDefine.g_PlayerInfo += "0,";
            else
                Game_CommonDefine.g_PlayerInfo += mAvataPlayer.GetComponent<SOLMEZA_PlayerAvatar>().getAvatarIndex((SOLMEZA_AvatarPart)i) + ",";
        }

        SOLMEZA_NetProcess.EnterWaitRoom();
    }
}
