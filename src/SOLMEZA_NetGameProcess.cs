/*
 * Runs a networked match once its level has loaded. Start makes one empty slot per entry of
 * SOLMEZA_NetProcess.g_PlayerList. Update then polls each frame until every named net object is
 * found and reports IsLoadOver. startNetGame seats those objects and maps each NetworkPlayer to
 * its Player<seat>P object in gamePlayerList. From then on, actions and item uses travel by RPC:
 * the host broadcasts its own to the others, while a client asks the server, which checks the game
 * step and sends its verdict back to the other peers. The host-side send methods push round,
 * fight-value, time and game-over state to the other peers.
 */
using UnityEngine;
using System.Collections;

public partial class SOLMEZA_NetGameProcess : MonoBehaviour 
{
    /// <summary>
    /// Static so InitSelf and NetLoadOver work without an instance; Awake resets both so values
    /// from an earlier instance don't carry over.
    /// </summary>
    private static GameObject selfPlayer = null;
    /// <summary>
    /// One-shot flag: set by NetLoadOver and consumed in Update only once selfPlayer exists, so a
    /// call made before InitSelf is held until the player is known.
    /// </summary>
    private static bool callLoadOver = false;
    /// <summary>
    /// Filled only in startNetGame; before that, or for a sender not in it, the Hashtable lookup
    /// yields null and processNetAction and processNetItem do nothing.
    /// </summary>
    private static Hashtable gamePlayerList = new Hashtable();

    public static void NetLoadOver()
    {
        callLoadOver = true;
    }

    public static void InitSelf(GameObject obj)
    {
        selfPlayer = obj;
    }

    public void sendGameRestart()
    {
        // RPCMode.All includes the sender, so the peer that calls this also reloads the level with
        // everyone else.
        networkView.RPC("GameRestart", RPCMode.All);
    }

    public void sendRoundStart(int hp1, int ap1,int hp2, int ap2)
    {
        // Others excludes the sender, so these values reach only the remote peers'
        // ProcessRoundStart.
        networkView.RPC("RoundStart", RPCMode.Others, hp1, ap1, hp2, ap2);
    }

    public void sendRoundOver()
    {
        networkView.RPC("RoundOver", RPCMode.Others);
    }

    public void sendGameOver(int win)
    {
        networkView.RPC("GameOver", RPCMode.Others, win);
    }

    public void sendFightTime(int time)
    {
        networkView.RPC("FightTime", RPCMode.Others, time);
    }

    public void sendFightVal(int hp1, int sp1, int ap1, int yun1, int dao1, int hp2, int sp2, int ap2, int yun2, int dao2)
    {
        // The ten values keep their order, the five for the first player followed by the five for
        // the second, exactly as SyncFightVal takes them.
        networkView.RPC("FightVal", RPCMode.Others, hp1, sp1, ap1, yun1, dao1, hp2, sp2, ap2, yun2, dao2);
    }

    public void sendNetAction(string action, bool immediately)
    {
        // On a client, a non-immediate action is dropped while an earlier one still waits for
        // ReturnClientAction; immediate actions and host actions skip this gate.
        if (!immediately)
        {
            if (Game_CommonDefine.IsClient())
            {
                if (waitNetAction)
                    return;

                waitNetAction = true;
            }
        }
        Debug.Log("sendNetAction : " + action);
        // Actions travel as an index and are turned back into a name with GetActionString on the
        // receiving side.
        int index = SOLMEZA_GlobalProcess.GetActionIndex(action);

        // Neither branch applies the action on the sender: Others excludes the host itself, and a
        // client only applies it when the server's ReturnClientAction comes back accepted.
        if (Game_CommonDefine.IsHost())
            networkView.RPC("ServerAction", RPCMode.Others, index, Network.player);
        else if (Game_CommonDefine.IsClient())
            networkView.RPC("ClientAction", RPCMode.Server, index, Network.player);
    }

    public void sendUseItem(int id)
    {
        if (Game_CommonDefine.IsHost())
            networkView.RPC("ServerUseItem", RPCMode.Others, id, Network.player);
        else if (Game_CommonDefine.IsClient())
            networkView.RPC("ClientUseItem", RPCMode.Server, id, Network.player);
    }

    /// <summary>
    /// Shared by ServerAction, ClientAction and ReturnClientAction; it forwards the action name to
    /// the sender's SOLMEZA_PlayerProcess.
    /// </summary>
    public void processNetAction(int index, NetworkPlayer sender)
    {
        string action = SOLMEZA_GlobalProcess.GetActionString(index);
        GameObject player = gamePlayerList[sender] as GameObject;
        if (player)
        {
            player.GetComponent<SOLMEZA_PlayerProcess>().processAction(action);
        }
    }

    public void processNetItem(int id, NetworkPlayer sender)
    {
        GameObject player = gamePlayerList[sender] as GameObject;
        if (player)
        {
            player.GetComponent<SOLMEZA_PlayerProcess>().processItem(id);
        }
    }

}



//主要逻辑
public partial class SOLMEZA_NetGameProcess : MonoBehaviour
{
    /// <summary>
    /// Set on a client when it sends a non-immediate action; any ReturnClientAction this peer
    /// receives clears it, whichever client's request it answers.
    /// </summary>
    bool waitNetAction = false;
    /// <summary>
    /// One slot per player, indexed in step with g_NameList and g_SeatList; slots start null and
    /// Update fills them by name.
    /// </summary>
    ArrayList netObjectList = new ArrayList();

    void Awake()
    {
        selfPlayer = null;
        callLoadOver = false;
    }

    void Start()
    {
        // Turns the message queue and group-0 sending back on, which EnterWaitRoom and GameRestart
        // switch off before the level load.
        Network.isMessageQueueRunning = true;
        Network.SetSendingEnabled(0, true);

        // Every GameObject gets OnNetworkLoadedLevel, this one included, whose handler spawns the
        // local net player; a dedicated server skips this and so spawns none.
        if (!Game_CommonDefine.g_DedicatedServer)
        {
            GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject go in gos)
            {
                go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
            }
        }

        netObjectList.Clear();
        gamePlayerList.Clear();
        // Only the number of entries matters here: one null slot per player.
        IDictionaryEnumerator effect = SOLMEZA_NetProcess.g_PlayerList.GetEnumerator();
        while (effect.MoveNext())
        {
            netObjectList.Add(null);
        }
    }

    void Update()
    {
        if (SOLMEZA_GlobalProcess.g_IsLoadGame)
            return;

        // Two checks gate the start: every slot must hold a found object, then every object's
        // SOLMEZA_NetSyncAction must report IsLoadOver.
        if (SOLMEZA_LoadingProcess.g_LoadState == SOLMEZA_LoadState.LoadWait)
        {
            bool objectFinded = true;
            bool netLoaded = true;
            for (int i=0; i<netObjectList.Count; i++)
            {
                GameObject obj = netObjectList[i] as GameObject;
                if (!obj)
                {
                    objectFinded = false;
                    break;
                }
            }

            if (objectFinded)
            {
                for (int i = 0; i < netObjectList.Count; i++)
                {
                    GameObject obj = netObjectList[i] as GameObject;
                    if (!obj.GetComponent<SOLMEZA_NetSyncAction>().IsLoadOver())
                    {
                        netLoaded = false;
                        break;
                    }
                }

                if (netLoaded)
                    startNetGame();
            }
            else
            {
                // Retries the lookup for each empty slot by the name at the same index in
                // g_NameList; all missing slots are retried in the same frame.
                for (int i = 0; i < netObjectList.Count; i++)
                {
                    GameObject obj = netObjectList[i] as GameObject;
                    if (!obj)
                    {
                        netObjectList[i] = GameObject.Find(SOLMEZA_NetProcess.g_NameList[i].ToString());
                    }
                }
            }
        }

        // Sits outside the LoadWait check, so the load-over report goes out as soon as both the
        // local player and the flag exist.
        if (selfPlayer && callLoadOver)
        {
            callLoadOver = false;
            selfPlayer.GetComponent<SOLMEZA_NetSyncAction>().setLoadOver(Network.player);
        }
    }

    /// <summary>
    /// Each object is moved under its seat's born point and renamed. For example, seat 2 uses
    /// "2PBornPoint" and appends "_2P_Net" to the name.
    /// </summary>
    void startNetGame()
    {
        for (int i = 0; i < netObjectList.Count; i++)
        {
            GameObject obj = netObjectList[i] as GameObject;
            string bornName = SOLMEZA_NetProcess.g_SeatList[i].ToString() + "PBornPoint";
            GameObject bornObj = GameObject.Find(bornName);
            obj.transform.position = bornObj.transform.position;
            obj.name = obj.name + "_" + SOLMEZA_NetProcess.g_SeatList[i].ToString() + "P_Net";
            obj.transform.parent = bornObj.transform;
        }

        // Pairs g_PlayerList keys with g_SeatList by enumeration order: the n-th key enumerated
        // gets the object named "Player" + g_SeatList[n] + "P", for example "Player1P".
        int index = 0;
        IDictionaryEnumerator effect = SOLMEZA_NetProcess.g_PlayerList.GetEnumerator();
        while (effect.MoveNext())
        {
            string playerName = "Player" + SOLMEZA_NetProcess.g_SeatList[index].ToString() + "P";
            gamePlayerList[effect.Key] = GameObject.Find(playerName);
            index++;
        }

        SOLMEZA_GameProcess.StartGame();
    }

    void exitNetGame()
    { 

    }

    void OnNetworkLoadedLevel()
    {
        // Creates the networked player prefab at this object's position and rotation.
        SOLMEZA_GlobalProcess.CreatNetObject("NetPrefab/NetPlayer_SOLMEZA", this.transform.position, this.transform.rotation, 0);
    }

    void OnDisconnectedFromServer()
    {
        // A client that loses the server clears loading, hides the intro object and returns to the
        // lobby.
        SOLMEZA_LoadingProcess.LoadingClear();
        SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(false);
        exitNetGame();
        SOLMEZA_NetProcess.EnterLobby();
    }

    void OnPlayerConnected(NetworkPlayer player)
    {
        //不是自己部署的房间
        Debug.Log("Error : Player " + player.ToString() + " connected from " + player.ipAddress + ":" + player.port);
        // The newcomer receives NotConnect, which makes it disconnect and unregister itself.
        networkView.RPC("NotConnect", player);
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        SOLMEZA_DebugProcess.AddLog("Player " + player.ToString() + " Disconnected");

        SOLMEZA_NetProcess.g_PlayerList.Remove(player);

        // Drops the leaver's buffered RPCs and the objects it network-instantiated.
        Network.RemoveRPCs(player);
        Network.DestroyPlayerObjects(player);

        // A dedicated server tells every remaining peer to disconnect, pauses its own networking
        // and returns to the wait room; a non-dedicated host ends the session instead.
        if (Game_CommonDefine.g_DedicatedServer)
        {
            networkView.RPC("AllDisconnected", RPCMode.Others);

            SOLMEZA_LoadingProcess.LoadingClear();
            SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(false);

            exitNetGame();

            Network.SetSendingEnabled(0, false);
            Network.isMessageQueueRunning = false;
            SOLMEZA_NetProcess.EnterWaitRoom();
        }
        else
        {
            Network.Disconnect();
            MasterServer.UnregisterHost();
        }
    }

    [RPC]
    void ClientAction(int index, NetworkPlayer sender, NetworkMessageInfo info)
    {
        bool enable = false;
        // The passed sender is replaced by info.sender, the connection the RPC really came from.
        sender = info.sender;

        GameObject player = gamePlayerList[sender] as GameObject;
        if (player)
        {

            string action = SOLMEZA_GlobalProcess.GetActionString(index);
            Debug.Log("ClientAction : " + action);

            // The action runs only in the Fight or FallCount step and only if canDoAction allows
            // it.
            if (SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.FallCount)
            {
                if (player.GetComponent<SOLMEZA_PlayerProcess>().canDoAction(action))
                {
                    processNetAction(index, sender);
                    enable = true;
                }
            }
        }

        // The verdict goes to every other peer, the requester included, and each one replays an
        // accepted action through ReturnClientAction.
        networkView.RPC("ReturnClientAction", RPCMode.Others, index, sender, enable);
    }

    [RPC]
    void ServerAction(int index, NetworkPlayer sender)
    {
        string action = SOLMEZA_GlobalProcess.GetActionString(index);
        Debug.Log("ServerAction : " + action);

        // A host action is applied with no state check.
        processNetAction(index, sender);
    }

    [RPC]
    void ReturnClientAction(int index, NetworkPlayer sender, bool enable)
    {
        string action = SOLMEZA_GlobalProcess.GetActionString(index);
        Debug.Log("ReturnClientAction : " + action + "  "+ enable.ToString() );

        // The server already applied the action in ClientAction, so only the receivers apply it
        // here.
        if (enable)
        {
            processNetAction(index, sender);
        }

        // Cleared whether the action was accepted or not, so a rejected request also lets
        // sendNetAction send again.
        waitNetAction = false;
    }

    [RPC]
    void ServerUseItem(int id, NetworkPlayer sender)
    {
        Debug.Log("ServerUseItem : " + id);
        processNetItem(id, sender);
    }

    [RPC]
    void ClientUseItem(int id, NetworkPlayer sender, NetworkMessageInfo info)
    {
        bool enable = false;
        sender = info.sender;

        GameObject player = gamePlayerList[sender] as GameObject;
        if (player)
        {
            Debug.Log("ClientUseItem : " + id);

            // Items are allowed only in the Fight step and, unlike actions, have no canDoAction
            // check.
            if (SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight)
            {
                processNetItem(id, sender);
                enable = true;
            }
        }

        networkView.RPC("ReturnClientUseItem", RPCMode.Others, id, sender, enable);
    }

    [RPC]
    void ReturnClientUseItem(int id, NetworkPlayer sender, bool enable)
    {
        Debug.Log("ReturnClientUseItem : " + id + "  " + enable.ToString());

        // Item replies leave waitNetAction alone, since sendUseItem never sets it.
        if (enable)
        {
            processNetItem(id, sender);
        }
    }

    [RPC]
    void FightVal(int hp1, int sp1, int ap1, int yun1, int dao1, int hp2, int sp2, int ap2, int yun2, int dao2)
    {
        SOLMEZA_GameProcess.SyncFightVal(hp1, sp1, ap1, yun1, dao1, hp2, sp2, ap2, yun2, dao2);
    }

    [RPC]
    void FightTime(int time)
    {
        SOLMEZA_GameProcess.SyncFightTime(time);
    }

    [RPC]
    void RoundStart(int hp1, int ap1, int hp2, int ap2)
    {
        SOLMEZA_GameProcess.ProcessRoundStart(hp1, ap1, hp2, ap2);
    }

    [RPC]
    void RoundOver()
    {
        SOLMEZA_GameProcess.ProcessRoundOver();
    }

    [RPC]
    void GameRestart()
    {
        // Pauses sending and the message queue so no RPCs are handled during the reload; Start in
        // the reloaded level turns both back on.
        Network.SetSendingEnabled(0, false);
        Network.isMessageQueueRunning = false;

        exitNetGame();

        StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
    }

    [RPC]
    void GameOver(int win)
    {
        Debug.Log("Recive ServerGameOver Message");
        SOLMEZA_GameProcess.ProcessGameOver(win);
    }

    [RPC]
    void AllDisconnected()
    {
        // Sent by a dedicated server when any player leaves, so every remaining peer disconnects
        // too.
        Network.Disconnect();
        MasterServer.UnregisterHost();
    }

    [RPC]
    void NotConnect()
    {
        Network.Disconnect();
        MasterServer.UnregisterHost();
    }

}
