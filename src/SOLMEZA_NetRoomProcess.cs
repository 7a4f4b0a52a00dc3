/*
 * Drives the multiplayer wait-room scene. Awake creates the room object and passes it this
 * process. Start resets the message FIFO, the shared player table and the loading state. Update
 * polls FIFO key messages once loading has finished. The On* handlers build and remove seat-placed
 * avatar models from comma-separated player records, load the room's stage, and on entering a game
 * copy the room's player data into static game settings before loading the game level. Dedicated
 * servers skip all model and stage work.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SOLMEZA_NetRoomProcess : MonoBehaviour
{
	private GameObject mRoomObject;
	private Hashtable mPlayerModelTable = new Hashtable();
		
	private void Awake () 
	{
        SOLMEZA_GlobalProcess.InitGlobal();
		SOLMEZA_GlobalProcess.CreatSceneObject("GameLobbyRoom/Game_CommonRoom", Vector3.zero, Quaternion.identity);
        // The room object is found by a name constant after creation. SendMessage then calls its
        // setProcess method with this process.
        mRoomObject = GameObject.Find(Game_CommonDefine.g_RoomObjName);
        mRoomObject.SendMessage("setProcess", this);
	}
	
	private void Start () 
	{
		SOLMEZA_SoundProcess.PlayMusic ("menu");

		SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
	    SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
	    SOLMEZA_GlobalProcess.ClearFifoMsg();
        
        // A dedicated server gets a camera added to this object itself.
        if(Game_CommonDefine.g_DedicatedServer)
            gameObject.AddComponent<Camera>();
        
	    // Clears players left from any earlier session, so the room starts with an empty table.
	    SOLMEZA_NetProcess.g_PlayerList.Clear();
        SOLMEZA_LoadingProcess.LoadingClear();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// No menu input is handled while a scene or the game level is loading.
		if (SOLMEZA_LoadingProcess.IsLoading())
		    return;
		
		if (SOLMEZA_GlobalProcess.g_IsLoadGame)
        {
            return;
        }

	    checkFifoMenu();
	}
    
    private void OnReceiveRoomInfo()
    {
        if (Game_CommonDefine.g_DedicatedServer)
            return;

        // Field 1 of the room info is the stage index. It selects the scene and the camera clip,
        // so index 2 plays "Stage02_A".
        String[] strArray = Game_CommonDefine.g_RoomInfo.Split(","[0]);
        int sceneIndex = int.Parse(strArray[1]);

        SOLMEZA_SceneLoad sceneLoad = GetComponent<SOLMEZA_SceneLoad>();
        sceneLoad.LoadScene(sceneIndex);
        
        GameObject mainCamera = GameObject.Find("Main Camera");
        mainCamera.animation.Play("Stage0" + sceneIndex.ToString() + "_A");
    }
    
    private void OnCreatePlayer(string info)
    {
        if (Game_CommonDefine.g_DedicatedServer)
            return;

        String[] strArray = info.Split(","[0]);
        // Uses the same record layout as ParsePlayerList. Short records are ignored, but int.Parse
        // throws on non-numeric seat, character or avatar fields.
        if (strArray.Length < 11)
            return;
        int seat = 1;
        int selChar = 1;
        // Only slots 0 to 5 are filled from the record, so slots 6 to 9 stay 0.
        int[] selAvatarArray = new int[10];
        
        seat = int.Parse(strArray[1]);
        selChar = int.Parse(strArray[4]);
        
        for (int i = 0; i < 6; i += 1)
        {
            selAvatarArray[i] = int.Parse(strArray[i + 5]);
        }
        
        GameObject playerModel = SOLMEZA_GlobalProcess.CreatAvatarPlayer(selChar, selAvatarArray, Vector3.zero, Quaternion.identity);

	    // set up layer
	    Renderer[] componentsInChildren = playerModel.GetComponentsInChildren<Renderer>();
	    foreach (Renderer r in componentsInChildren)
	        r.gameObject.layer = 16;

	    AnimationState state = playerModel.animation["FistPosition"];
	    state.layer = 0;
	    state.wrapMode =  WrapMode.Loop;
	    
	    playerModel.animation.CrossFade("FistPosition");
	    
	    // Odd seats stand at x = 1 facing -30 degrees, and even seats at x = -1 facing 30 degrees.
	    // Seats 3 and 4 sit one unit back at z = -1. Any other seat stays at the origin.
	    if (seat == 1)
	    {
	        playerModel.transform.position = new Vector3(1f, 0f, 0f);
	        playerModel.transform.rotation = Quaternion.Euler(0f, -30f, 0f);
	    }
	    else if (seat == 2)
	    {
	        playerModel.transform.position = new Vector3(-1f, 0f, 0f);
	        playerModel.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
	    }
	    else if (seat == 3)
	    {
	        playerModel.transform.position = new Vector3(1f, 0f, -1f);
	        playerModel.transform.rotation = Quaternion.Euler(0f, -30f, 0f);
	    }
	    else if (seat == 4)
	    {
	        playerModel.transform.position = new Vector3(-1f, 0f, -1f);
	        playerModel.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
	    }

	    // Keyed by the parsed seat number, so OnDeletePlayer can look the model up with its own
	    // parsed seat. An existing entry for the same seat is overwritten.
	    mPlayerModelTable[seat] = playerModel;
    }
    
    private void OnDeletePlayer(string seatInfo)
    {
        if (Game_CommonDefine.g_DedicatedServer)
            return;

        // A seat with no model is ignored, but a non-numeric seat string throws.
        int seat = int.Parse(seatInfo);
        
        if (mPlayerModelTable.ContainsKey(seat))
        {
            // destroy player
            GameObject playerModel = (GameObject)mPlayerModelTable[seat];
            Destroy(playerModel);

            mPlayerModelTable.Remove(seat);
        }
    }
    
	private void OnExitRoom()
    {
        SOLMEZA_LoadingProcess.LoadingStart(true);
		SOLMEZA_NetProcess.EnterLobby();
	}
	
	void OnEnterGame()
	{
	    // The shared table must be copied before parsing, because ParsePlayerList reads
	    // SOLMEZA_NetProcess.g_PlayerList.
	    SOLMEZA_NetProcess.g_PlayerList = Game_CommonDefine.g_PlayerList;
	    SOLMEZA_NetProcess.g_SeatIndex = Game_CommonDefine.g_SeatIndex;
	    SOLMEZA_NetProcess.ParsePlayerList();
        
	    int[] selChar = {1, 1};
	    // Slots default to character 1. Only seats 1 and 2 with numeric values set a slot, so seat
	    // "2" with character "5" makes Game2P 5, and seat 3 is skipped.
	    for (int i = 0; i < SOLMEZA_NetProcess.g_SeatList.Count && i < SOLMEZA_NetProcess.g_CharacterList.Count; i++)
	    {
	        int playerIndex;
	        if (!int.TryParse(SOLMEZA_NetProcess.g_SeatList[i].ToString(), out playerIndex))
	            continue;
	        if (playerIndex < 1 || playerIndex > selChar.Length)
	            continue;
	        int character;
	        if (!int.TryParse(SOLMEZA_NetProcess.g_CharacterList[i].ToString(), out character))
	            continue;
            selChar[playerIndex - 1] = character;
	    }
		
	    // setup info
	    SOLMEZA_GameProcess.Game1P = selChar[0];
	    SOLMEZA_GameProcess.Game2P = selChar[1];

	    SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONLINE_PLAY;
	    // Stage, round count and time limit come from the room object's Game_CommonRoom component.
	    SOLMEZA_GameProcess.GamePlace = mRoomObject.GetComponent<Game_CommonRoom>().getSceneIndex();
	    SOLMEZA_GameProcess.fightMaxRound = mRoomObject.GetComponent<Game_CommonRoom>().getRoundNum();
	    SOLMEZA_GameProcess.fightMaxTime = mRoomObject.GetComponent<Game_CommonRoom>().getScoreNum();

		StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
	}

    // Menu
	private void checkFifoMenu()
	{
		string fifoMsg = SOLMEZA_GlobalProcess.GetFifoMsg(true);
		// Esc is tested first, so a message containing both keys is handled as Esc.
		if (fifoMsg.IndexOf("Key:Esc") >= 0) {
			onMenuEsc();
		} else if (fifoMsg.IndexOf("Key:Enter") >= 0) {
			onMenuSelect();
		}
	}
	
	private void onMenuEsc(){
	}
	
	private void onMenuSelect(){
	}
	
}
