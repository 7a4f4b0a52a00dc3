/*
 * Sets up and runs the game's global layer: a static init step builds one persistent GameObject
 * named SOLMEZA_GlobalProcess and attaches the sound, GUI, loading, debug and offline components
 * to it. Adding this class to that object runs Awake, which fills the static character, item and
 * action tables that the rest of the game reads through GetAction, GetActionIndex and the Creat
 * helpers. Each frame, Update counts down the black screen, parses device, license and user
 * messages while waiting for them, and quits once a scheduled exit time is reached. Static helpers
 * route FIFO messages for the two players, save and load PlayerPrefs records, change scenes and
 * spawn prefabs. Call InitGlobal, or InitGlobal1, InitGlobal2 and InitGlobal3 in that order,
 * before using the tables or the resource objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 遊戲使用的動作。
/// </summary>
public class SOLMEZA_GlobalProcess : MonoBehaviour
{
	
	public static bool			g_bIsInitResource = false;
	public static bool			g_UseAchivement = true;

	public static bool			g_IsReleaseDemo = false;
	
	/// <summary>
	/// 伺服器狀態。(啟動連線中) START_CONNECT = 99
	/// </summary>
	public static enumServerStatus g_ServerStatus = enumServerStatus.START_CONNECT;
	/// <summary>
	/// 遊戲伺服器的處理。
	/// </summary>
	public static SOLMEZA_GameLogicServer gameLogicServer = null;
	[HideInInspector]
	public static int g_Language = (int)SOLMEZA_LanguageList.CN;
	public static bool g_IsShowCursor = true;
	public static bool g_UseKeyboard = true;
	public static bool g_UsePadInput = false;
	public static bool g_UseShake = true;
	public static int g_ModuleVerson = 0;
	/// <summary>
	/// 代理商版本類型。 0：原版 1:代理商 2:電視台版 3：代理商試玩 4：代理商完整版 5：完整版 6：評鑑體驗版
	/// </summary>
	public static int g_VersionType = 3;
	/// <summary>
	/// 主選單的版面，以 g_VersionType 選取：代理商試玩 (3) 提供完整版入口，代理商完整版 (4) 沒有。
	/// </summary>
	public const int VERSION_COMMON = 3;
	public const int VERSION_NY = 4;
	public const int VERSION_CE = 1;
	public const int VERSION_MV = 2;
	public const int VERSION_SUBC = 6;
	
	public static bool g_IsEditDevMode = false;
	public static bool g_IsReadFile = false;
	public static bool g_OpenItem = false;
	public static bool g_UseDOD = false;
	public static bool g_SuperAdv = false;
	public static bool g_UseAvater = true;
	
	/// <summary>
	/// One record per difficulty; the three loops in LoadPlayerData, SavePlayerData and
	/// DebugResetPlayerData assume exactly this length.
	/// </summary>
	public static int[] g_GameRecord = new int[3];
	
	public static ArrayList g_Actions = new ArrayList();
	public static ArrayList g_Characters = new ArrayList();
	/// <summary>
	/// Maps both animation names and control key strings to the same SOLMEZA_PlayerAction, so
	/// GetAction("RightJab") and GetAction("s") return the same object.
	/// </summary>
	public static Hashtable g_ActionKeys = new Hashtable();
	public static Hashtable g_ItemTable = new Hashtable();
	
	/// <summary>
	/// Defaults until InitResolution overwrites them from the option menu choice.
	/// </summary>
	public static int g_Screen_Width = 1280;
	public static int g_Screen_Height = 720;

	/// <summary>
	/// Zero means no exit is pending; otherwise it holds a realtimeSinceStartup deadline that
	/// Update checks every frame.
	/// </summary>
	public static float g_ExitTime = 0;
	
	public static bool g_IsLoadGame = false;
	/// <summary>
	/// While true, Update reads one message per frame through updateWaitInfo; a License or UserInfo
	/// message sets it back to false.
	/// </summary>
	public static bool g_IsWaitInfo = false;
	
	public static bool g_IsAndroid = false;
	
	/// <summary>
	/// Every object made by CreatGlobalObject is added here; Awake clears the list.
	/// </summary>
	public static ArrayList g_GlobalList = new ArrayList();
	
	public static int FifoScene1P=0;
	public static int FifoScene2P=0;
	public static string[] FifoScenes = {"Menu","Menu","Play","Shake"};
	
	public static bool g_IsUploadScore = false;
	public static SOLMEZA_UploadScore g_UploadScore = null;
	public static GameObject g_GlobalObject = null;
	
	public static bool g_IsUploadLog = false;
	
	private bool g_StartServerFlow = true;
	
	/// <summary>
	/// First of three split init steps. It creates the global object only if none is found by name,
	/// so repeated calls do nothing. Adding this class triggers Awake, which sets g_IsAndroid
	/// before InitQuality reads it. LoadPlayerData must run before InitQuality because it loads the
	/// quality option that InitQuality uses. Unlike InitGlobal, this path adds no
	/// SOLMEZA_NetProcess and does not call InitResolution.
	/// </summary>
	public static void InitGlobal1()
	{
		Time.timeScale = 1;
		GameObject resObj = GameObject.Find("SOLMEZA_GlobalProcess");
		if(!resObj)
		{
			Debug.Log("SOLMEZA_GlobalProcess init.");
			resObj = new GameObject();
			resObj.name = "SOLMEZA_GlobalProcess";
			
			resObj.AddComponent<AudioListener>();
			resObj.AddComponent<SOLMEZA_GlobalProcess>();
			resObj.AddComponent<SOLMEZA_LoadingProcess>();
			resObj.AddComponent<SOLMEZA_SoundProcess>();
			SOLMEZA_GameFifo.InitGameFifo();
			resObj.AddComponent<MAchivementUIManager>();
			
			LoadPlayerData();
			InitQuality();
		}
	}
	
	/// <summary>
	/// Assumes InitGlobal1 already created the object; otherwise Find returns null and the first
	/// AddComponent throws. Each call adds the components again, so it should run once.
	/// </summary>
	public static void InitGlobal2()
	{
		GameObject resObj = GameObject.Find("SOLMEZA_GlobalProcess");
		resObj.AddComponent<SOLMEZA_DebugProcess>();
		resObj.AddComponent<SOLMEZA_GUIProcess>();
		resObj.AddComponent<SOLMEZA_OffLine>();
		if(g_IsEditDevMode)
		{
			resObj.AddComponent<SOLMEZA_DataEditor>();
		}
		
		if(g_IsUploadLog)
		{
			// Start time for UploadLog, which subtracts it from the time at quit to get the run
			// length.
			GameInitTime = DateTime.Now;
			DYGameLog.SetUserInfo("GAME_ID_PLACEHOLDER", "USER_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
		}
		g_ModuleVerson = 0;
		g_IsWaitInfo = false;
	}
	
	/// <summary>
	/// Loads the intro, effect, language and avatar prefabs as objects that survive scene loads.
	/// Each call makes new copies and repoints the static fields at them. The intro starts inactive
	/// and LoadGameLevel activates it.
	/// </summary>
	public static void InitGlobal3()
	{
		SOLMEZA_IntroProcess.g_IntroObject = CreatGlobalObject("Archive/Common/Intro");
		SOLMEZA_IntroProcess.g_IntroObject.name = "SOLMEZA_GameIntro";
		SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(false);
		SOLMEZA_EffectResource.g_EffectResourceObj = CreatGlobalObject("Archive/Common/EffectResource");
		SOLMEZA_EffectResource.g_EffectResourceObj.name = "SOLMEZA_GameEffectResource";
		SOLMEZA_LanguageResource.g_LanguageResourceObj = CreatGlobalObject("Archive/Common/LanguageResource");
		SOLMEZA_LanguageResource.g_LanguageResourceObj.name = "SOLMEZA_GameLanguageResource";
		
		if(g_UseAvater)
		{
			SOLMEZA_AvatarResource.g_AvatarResourceObj = CreatGlobalObject("Archive/Common/AvatarResource");
			SOLMEZA_AvatarResource.g_AvatarResourceObj.name = "SOLMEZA_GameAvatarResource";
		}
	}
	
	
	/// <summary>
	/// Single-call form of the three split steps, and it also adds SOLMEZA_NetProcess and applies
	/// the resolution. All work sits inside the check for an existing object, so a second call does
	/// nothing, even the resource loading.
	/// </summary>
	public static void InitGlobal()
	{
		Time.timeScale = 1;
		GameObject resObj = GameObject.Find("SOLMEZA_GlobalProcess");
		if(!resObj)
		{
			Debug.Log("SOLMEZA_GlobalProcess init.");
			resObj = new GameObject();
			resObj.name = "SOLMEZA_GlobalProcess";
			
			resObj.AddComponent<AudioListener>();
			resObj.AddComponent<SOLMEZA_GlobalProcess>();
			resObj.AddComponent<SOLMEZA_DebugProcess>();
			resObj.AddComponent<SOLMEZA_SoundProcess>();
			resObj.AddComponent<SOLMEZA_NetProcess>();
			resObj.AddComponent<SOLMEZA_GUIProcess>();
			resObj.AddComponent<SOLMEZA_LoadingProcess>();
			resObj.AddComponent<SOLMEZA_OffLine>();
			if(g_IsEditDevMode) resObj.AddComponent<SOLMEZA_DataEditor>();
			
			LoadPlayerData();
			InitQuality();
			InitResolution();
			
			if(g_IsUploadLog)
			{
				GameInitTime = DateTime.Now;
				DYGameLog.SetUserInfo("GAME_ID_PLACEHOLDER", "USER_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
			}
			
			
			SOLMEZA_GameFifo.InitGameFifo();
			g_ModuleVerson = 0;
			g_IsWaitInfo = false;
			
			SOLMEZA_IntroProcess.g_IntroObject = CreatGlobalObject("Archive/Common/Intro");
			SOLMEZA_IntroProcess.g_IntroObject.name = "SOLMEZA_GameIntro";
			SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(false);
			
			SOLMEZA_EffectResource.g_EffectResourceObj = CreatGlobalObject("Archive/Common/EffectResource");
			SOLMEZA_EffectResource.g_EffectResourceObj.name = "SOLMEZA_GameEffectResource";
			SOLMEZA_LanguageResource.g_LanguageResourceObj = CreatGlobalObject("Archive/Common/LanguageResource");
			SOLMEZA_LanguageResource.g_LanguageResourceObj.name = "SOLMEZA_GameLanguageResource";
			
			if(g_UseAvater)
			{
				SOLMEZA_AvatarResource.g_AvatarResourceObj = CreatGlobalObject("Archive/Common/AvatarResource");
				SOLMEZA_AvatarResource.g_AvatarResourceObj.name = "SOLMEZA_GameAvatarResource";
			}
		}
	}

	
	/// <summary>
	/// Unity runs this as soon as InitGlobal adds the component, so the tables exist by the time
	/// the init method returns.
	/// </summary>
	void Awake()
	{	
		// OnGUI draws this texture only if the load succeeded.
		mBlackBG = Resources.Load("Photos/bk") as Texture2D;
		Debug.Log("SOLMEZA_GlobalProcess Awake.");
		// Keeps this object, and with it every data component added below, alive across
		// ChangeLevel.
		DontDestroyOnLoad(gameObject);
		// 顯示滑鼠游標
		Screen.showCursor = g_IsShowCursor;
		SOLMEZA_DebugProcess.AddLog("SleepTimeout = " + Screen.sleepTimeout);

		g_IsAndroid = false;
		if(Application.platform==RuntimePlatform.Android)	//是否是Android
		{
			g_IsAndroid = true;
			Screen.sleepTimeout = 0;
		}
		// The tables are static and outlive scenes; clearing them first keeps a new instance from
		// hitting duplicate keys, because Hashtable.Add throws on a key that already exists.
		g_Actions.Clear();
		g_Characters.Clear();
		g_ActionKeys.Clear();
		g_ItemTable.Clear();
		g_GlobalList.Clear();
		g_ExitTime = 0;
		g_IsLoadGame = false;
		
		// The position in g_Characters is the avatarID that CreatAvatarPlayer and CreatePlayer
		// index with: 0 Traner (no prefab path set here), 1 China, 2 Brazil, 3 Usa, 4 Male, 5
		// Female.
		SOLMEZA_CharacterData tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "Traner";
		g_Characters.Add(tempPlayer);
		tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "China";	
		tempPlayer.PrefabName = "Archive/Player/China/Prefab/PlayerChina";
		g_Characters.Add(tempPlayer);
		tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "Brazil";	
		tempPlayer.PrefabName = "Archive/Player/Brazil/Prefab/PlayerBrazil";
		g_Characters.Add(tempPlayer);
		tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "Usa";	
		tempPlayer.PrefabName = "Archive/Player/Usa/Prefab/PlayerUsa";
		g_Characters.Add(tempPlayer);
		
		tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "Male";	
		tempPlayer.PrefabName = "Archive/Player/Male/PlayerMale";
		// These two entries set NPC to false. CreatAvatarPlayer calls buildPlayer only when NPC is
		// false, so only they get the avatar build.
		tempPlayer.NPC = false;
		g_Characters.Add(tempPlayer);
		tempPlayer = gameObject.AddComponent<SOLMEZA_CharacterData>();
		tempPlayer.Name = "Female";	
		tempPlayer.PrefabName = "Archive/Player/Female/PlayerFemale";
		tempPlayer.NPC = false;
		g_Characters.Add(tempPlayer);
		
		// Items are keyed by ID, so each ID must be unique or Add throws.
		SOLMEZA_ItemData item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 1;
		item.NAME = "HP";
		item.ICON = "IconHP";
		item.HP = 2000;
		g_ItemTable.Add(item.ID,item);
		item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 2;
		item.NAME = "SP";
		item.ICON = "IconSP";
		item.SP = 2000;
		g_ItemTable.Add(item.ID,item);
		item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 3;
		item.NAME = "AP";
		item.ICON = "IconAP";
		item.AP = 1000;
		g_ItemTable.Add(item.ID,item);
		
		item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 4;
		item.NAME = "ATT";
		item.ICON = "IconATT";
		item.ATT = 50;
		item.TIME = 30;
		g_ItemTable.Add(item.ID,item);
		
		item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 5;
		item.NAME = "SPD";
		item.ICON = "IconSPD";
		item.SPD = 50;
		item.TIME = 30;
		g_ItemTable.Add(item.ID,item);
		
		item = gameObject.AddComponent<SOLMEZA_ItemData>();
		item.ID = 6;
		item.NAME = "DOD";
		item.ICON = "IconDOD";
		item.DOD = 50;
		item.TIME = 30;
		g_ItemTable.Add(item.ID,item);
		
		// Player Action Start Here
		
		SOLMEZA_PlayerAction tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "FistPosition";
		g_Actions.Add(tempAnim);
		
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "MoveFront";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "MoveBack";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "MoveLeft";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "MoveRight";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "Show";
		tempAnim.ActionLayer = 1;
		tempAnim.NextAction = "FistPosition";
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "Sleep";
		tempAnim.ActionLayer =2;
		tempAnim.NextAction = "FistPosition";
		g_Actions.Add(tempAnim);
		
		// 動作類別 2
		// 防禦
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 2;
		tempAnim.AnimName = "TopParry";
		tempAnim.NextAction = "TopParryPosition";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1.8f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 2;
		tempAnim.AnimName = "ParryBackward";
		tempAnim.NextAction = "TopParryPosition";
		tempAnim.SoundName = "heavy_punch1";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 2;
		tempAnim.AnimName = "TopParryPosition";
		g_Actions.Add(tempAnim);
		
		// 動作類別 5
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 5;
		tempAnim.AnimName = "Drunk";
		tempAnim.SoundName = "status_pant";
		tempAnim.MaxTime = 4;
		tempAnim.MinTime = 2;
		tempAnim.KeyCount = 8;
		g_Actions.Add(tempAnim);
		
		// 動作類別 6
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 6;
		tempAnim.AnimName = "Pant";
		tempAnim.SoundName = "status_pant";
		tempAnim.MaxTime = 4;
		tempAnim.MinTime = 2;
		tempAnim.KeyCount = 8;
		g_Actions.Add(tempAnim);
		
		// 動作類別 7
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 7;
		tempAnim.AnimName = "Hold";
		tempAnim.NextAction = "HoldPosition";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 7;
		tempAnim.AnimName = "HoldPosition";
		tempAnim.MaxTime = 4;
		tempAnim.MinTime = 2;
		tempAnim.KeyCount = 6;
		g_Actions.Add(tempAnim);
		
		// 動作類別 8
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 8;
		tempAnim.AnimName = "WasHold";
		tempAnim.NextAction = "WasHoldPosition";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 8;
		tempAnim.AnimName = "WasHoldPosition";
		tempAnim.MaxTime = 4;
		tempAnim.MinTime = 2;
		tempAnim.KeyCount = 6;
		g_Actions.Add(tempAnim);
		
		// 動作類別 9
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "HitDeckAPosition";
		tempAnim.SoundName = "status_deck";
		tempAnim.MaxTime = 10;
		tempAnim.MinTime = 4;
		tempAnim.KeyCount = 10;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "HitDeckBPosition";
		tempAnim.SoundName = "status_deck";
		tempAnim.MaxTime = 10;
		tempAnim.MinTime = 4;
		tempAnim.KeyCount = 10;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "RightJab";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 1;
		tempAnim.AttackDir = 1;
		// Each string in CtrlKeys becomes its own key in g_ActionKeys, so "s" and "l" both resolve
		// to RightJab.
		tempAnim.CtrlKeys = new string[] {"s", "l"};
		tempAnim.AttackType = 1;
		tempAnim.PlaySpeed = 1f;
		tempAnim.ConsumeSP = 250;
		tempAnim.AttPer = 1f;
		tempAnim.DefPer = 0.0f;
		tempAnim.MissPer = 0.38f;
		tempAnim.PoPer = 0.05f;
		g_Actions.Add(tempAnim);

		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "LeftJab";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 1;
		tempAnim.AttackDir = 0;
		tempAnim.CtrlKeys = new string[] {"a", "k"};
		tempAnim.AttackType = 1;
		tempAnim.PlaySpeed = 1f;
		tempAnim.ConsumeSP = 250;
		tempAnim.AttPer = 1f;
		tempAnim.DefPer = 0.0f;
		tempAnim.MissPer = 0.38f;
		tempAnim.PoPer = 0.05f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "RightUppercut";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 4;
		tempAnim.AttackDir = 1;
		tempAnim.CtrlKeys = new string[] {"w", "p"};
		tempAnim.AttackType = 2;
		tempAnim.PlaySpeed = 0.9f;
		tempAnim.ConsumeSP = 400;
		tempAnim.AttPer = 2.0f;
		tempAnim.DefPer = 0.25f;
		tempAnim.MissPer = 0.32f;
		tempAnim.PoPer = 0.05f;
		g_Actions.Add(tempAnim);

		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "LeftUppercut";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 3;
		tempAnim.AttackDir = 0;
		tempAnim.CtrlKeys = new string[] {"q", "o"};
		tempAnim.AttackType = 2;
		tempAnim.PlaySpeed = 0.9f;
		tempAnim.ConsumeSP = 400;
		tempAnim.AttPer = 2.0f;
		tempAnim.DefPer = 0.25f;
		tempAnim.MissPer = 0.32f;
		tempAnim.PoPer = 0.05f;
		g_Actions.Add(tempAnim);

		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "RightHook";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 2;
		tempAnim.AttackDir = 1;
		tempAnim.CtrlKeys = new string[] {"x", "m"};
		tempAnim.AttackType = 3;
		tempAnim.PlaySpeed = 1.4f;
		tempAnim.ConsumeSP = 300;
		tempAnim.AttPer = 1.5f;
		tempAnim.DefPer = 0.25f;
		tempAnim.MissPer = 0.34f;
		tempAnim.PoPer = 0.4f;
		g_Actions.Add(tempAnim);

		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "LeftHook";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 2;
		tempAnim.AttackDir = 0;
		tempAnim.CtrlKeys = new string[] {"z", "n"};
		tempAnim.AttackType = 3;
		tempAnim.PlaySpeed = 1.4f;
		tempAnim.ConsumeSP = 300;
		tempAnim.AttPer = 1.5f;
		tempAnim.DefPer = 0.25f;
		tempAnim.MissPer = 0.34f;
		tempAnim.PoPer = 0.4f;
		g_Actions.Add(tempAnim);

		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "UniqueSkill_B_01";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 5;
		tempAnim.AttPer = 6.0f;
		tempAnim.Special = 5;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "UniqueSkill_B_02";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 5;
		tempAnim.AttPer = 6.0f;
		tempAnim.Special = 3;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "UniqueSkill_B_03";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 5;
		tempAnim.AttPer = 6.0f;
		tempAnim.Special = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "UniqueSkill_S_01";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 5;
		tempAnim.AttPer = 7.0f;
		tempAnim.MissPer = 0.7f;
		tempAnim.Special = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 1;
		tempAnim.AnimName = "UniqueSkill_L_01";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackPart = 5;
		tempAnim.AttPer = 7.0f;
		tempAnim.MissPer = 0.7f;
		tempAnim.Special = 4;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "EnterGround";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "OutGround";
		tempAnim.ActionLayer =2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "GameOver";
		tempAnim.NextAction = "WinPosition";
		tempAnim.ActionLayer =1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.AnimName = "WinPosition";
		tempAnim.PlaySpeed = 0.8f;
		g_Actions.Add(tempAnim);
		
		// 動作類別 4
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueDefense";
		tempAnim.NextAction = "FistPosition";
		tempAnim.SoundName = "light_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 0.25f;
		g_Actions.Add(tempAnim);
		
		// 動作類別 3
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 3;
		tempAnim.AnimName = "RightDrawAway";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackDir = 1;
		tempAnim.CtrlKeys = new string[] {"f", "j"};
		tempAnim.PlaySpeed = 1.6f;
		tempAnim.ConsumeSP = 100;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 3;
		tempAnim.AnimName = "LeftDrawAway";
		tempAnim.ActionLayer = 1;
		tempAnim.AttackDir = 0;
		tempAnim.CtrlKeys = new string[] {"d", "h"};
		tempAnim.PlaySpeed = 1.6f;
		tempAnim.ConsumeSP = 100;
		g_Actions.Add(tempAnim);

		// 動作類別 4
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "Provoke";
		tempAnim.NextAction = "FistPosition";
		tempAnim.SoundName = "provoke_@";
		tempAnim.ActionLayer = 1;
		tempAnim.CtrlKeys = new string[] {"r", "u"};
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "FistPosition2";
		tempAnim.ActionLayer = 2;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "Backward";
		tempAnim.SoundName = "light_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1.5f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "RightTurnHead";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1.5f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "LeftTurnHead";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1.5f;
		g_Actions.Add(tempAnim);

		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "Stoop";
		tempAnim.SoundName = "heavy_woo";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 0.9f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Left1";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Left2";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Left3";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Right1";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Right2";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Right3";
		tempAnim.SoundName = "heavy_punch";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 1f;
		g_Actions.Add(tempAnim);
						
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 4;
		tempAnim.AnimName = "UniqueInjure_Combo";
		tempAnim.ActionLayer = 1;
		tempAnim.PlaySpeed = 0.9f;
		g_Actions.Add(tempAnim);
		
		// 動作類別 9
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "HitDeckA";
		tempAnim.NextAction = "HitDeckAPosition";
		tempAnim.SoundName = "deckA";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "HitDeckB";
		tempAnim.NextAction = "HitDeckBPosition";
		tempAnim.SoundName = "deckB";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "GetUpA";
		tempAnim.NextAction = "FistPosition";
		tempAnim.SoundName = "getup";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
		
		tempAnim = gameObject.AddComponent<SOLMEZA_PlayerAction>();
		tempAnim.ActionType = 9;
		tempAnim.AnimName = "GetUpB";
		tempAnim.NextAction = "FistPosition";
		tempAnim.SoundName = "getup";
		tempAnim.ActionLayer = 1;
		g_Actions.Add(tempAnim);
	
		//------------------------Animation END-----------------------------
		
			foreach( SOLMEZA_PlayerAction tempAction in g_Actions)
			{
				// Registers each named action and each control key. Every name and key must be
				// unique across the whole list, and no control key may equal an animation name, or
				// Hashtable.Add throws during Awake. In edit dev mode, the attack and dodge types
				// also call initEidtValue.
				if(tempAction.AnimName != string.Empty)
				{
					g_ActionKeys.Add(tempAction.AnimName,tempAction);
					if(g_IsEditDevMode)
					{
						if(tempAction.ActionType == (int)eActionStatus.ATTACK || tempAction.ActionType == (int)eActionStatus.DODGE)
							tempAction.initEidtValue();
					}
				}
				if(tempAction.CtrlKeys.Length>0)
				{
					for(int i=0;i<tempAction.CtrlKeys.Length;i++)
						g_ActionKeys.Add(tempAction.CtrlKeys[i],tempAction);
				}
			}
		// Runs after the action tables are complete.
		SOLMEZA_GameData.InitGameData();
	}
	
	/// <summary>
	/// Black full-screen cover shown after InitResolution; mShowBlackBG is static so the static
	/// InitResolution can set it, and Update clears it once mTimer passes 2 seconds.
	/// </summary>
	Texture2D mBlackBG;
	static bool mShowBlackBG = false;
	float mTimer = 0.0f;

	void OnGUI()
	{
		// In Unity, a lower GUI.depth draws on top, so this layer draws behind any GUI with depth
		// 0 or lower.
		GUI.depth = 1;
		if(mBlackBG != null)
		{
			if(mShowBlackBG)
			{
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),mBlackBG);
			}
		}
		
		if(g_IsReleaseDemo)
		{
			// In a demo release this forces the version type to 4 every frame, overriding values
			// set by updateWaitInfo or PrivilegeQueryResult.
			if(g_VersionType != 4)
			{
				g_VersionType =4;
			}
			// Sizes scale with screen height: at 720 pixels high, Unit is 7.2, so the badge is 324
			// by 57.6 pixels, placed 331.2 pixels from the right edge and flush with the bottom
			// edge.
			float Unit = Screen.height/100f;
			GUI.DrawTexture(new Rect(Screen.width-Unit*46,Screen.height-Unit*8,Unit*45,Unit*8),SOLMEZA_GUIProcess.GetPicture("Demo_version"));
		}
	}
	
	// 更新遊戲執行狀態
	void Update()
	{
		// Mirrors the achievement manager's ready flag every frame.
		g_UseAchivement = AchievementManager.mINitOK;
		
		if(mShowBlackBG)
		{
			mTimer += Time.deltaTime;
			if(mTimer > 2.0f)
			{
				mShowBlackBG = false;
			}
		}
		
		if(g_IsWaitInfo)
		{
			updateWaitInfo();
		}
		// 判斷是否需要關閉應用程式
		if(!g_ExitTime.Equals(0))
		{
			// realtimeSinceStartup ignores Time.timeScale, so the exit delay holds even while the
			// game is paused.
			if(Time.realtimeSinceStartup>=g_ExitTime)
			{
				// 清除關閉時間
				g_ExitTime = 0;
				// 離開應用程式
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Reads one message per frame without keyboard input and sets device type, device status,
	/// version or user info from it. The else-if chain checks the tags in order, so the first
	/// matching tag decides.
	/// </summary>
	void updateWaitInfo()
	{
		string tempString;
		tempString = SOLMEZA_GameFifo.GetMsg(false);
		if(tempString.Length>0)
		{
			SOLMEZA_DebugProcess.AddLog(tempString);
			if(tempString.IndexOf("1P_DeviceType")>=0)
			{
				// Joystick gives 1, the two other named tags give 3 and 4, and any other device
				// text gives 2.
				if(tempString.IndexOf("Joystick")>=0)
					SOLMEZA_GameFifo.ControlDevice1 = 1;
				else if(tempString.IndexOf("LenovoRC")>=0)
					SOLMEZA_GameFifo.ControlDevice1 = 3;
				else if(tempString.IndexOf("LenovoHS")>=0)
					SOLMEZA_GameFifo.ControlDevice1 = 4;
				else
					SOLMEZA_GameFifo.ControlDevice1 = 2;
			}
			else if(tempString.IndexOf("2P_DeviceType")>=0)
			{
				if(tempString.IndexOf("Joystick")>=0)
					SOLMEZA_GameFifo.ControlDevice2 = 1;
				else if(tempString.IndexOf("LenovoRC")>=0)
					SOLMEZA_GameFifo.ControlDevice2 = 3;
				else if(tempString.IndexOf("LenovoHS")>=0)
					SOLMEZA_GameFifo.ControlDevice2 = 4;
				else
					SOLMEZA_GameFifo.ControlDevice2 = 2;
			}
			else if(tempString.IndexOf("1P_DevStat:")>=0)
				SOLMEZA_GameFifo.DeviceStatus1 = (tempString.IndexOf("DevStat:0")>=0?1:2);
			else if(tempString.IndexOf("2P_DevStat:")>=0)
				SOLMEZA_GameFifo.DeviceStatus2 = (tempString.IndexOf("DevStat:0")>=0?1:2);
			else if(tempString.IndexOf("License")>=0)
			{
				// The tag must follow a tab. A license that is neither Trial nor Std falls back to
				// 3, and any License message ends the wait.
				if(tempString.IndexOf("	Trial")>=0)
					g_VersionType = 3;
				else if(tempString.IndexOf("	Std")>=0)
					g_VersionType = 4;
				else
					g_VersionType = 3;
				
				g_IsWaitInfo = false;
			}
			else if(tempString.IndexOf("UserInfo:")>=0)
			{
				// The user name is the text between the 9-character "UserInfo:" prefix and the
				// first tab. For example, "UserInfo:abc\tx" has its tab at index 12, giving the
				// name "abc" and the info "abc\tx". If the tab is at index 9 or earlier, nothing
				// is stored, but the wait still ends.
				int tempIndex = tempString.IndexOf("	");
				SOLMEZA_DebugProcess.AddLog("index = " + tempIndex);
				if(tempIndex>9)
				{
					SOLMEZA_NetProcess.g_UserName = tempString.Substring(9,tempIndex-9);
					SOLMEZA_DebugProcess.AddLog("UserName = " + SOLMEZA_NetProcess.g_UserName);
					string tempInfo = tempString.Substring(9);
					SOLMEZA_DebugProcess.AddLog("UserInfo = " + tempInfo);
					SOLMEZA_UploadScore.SetUserInfo(tempInfo);
				}
				
				g_IsWaitInfo = false;
			}
		}
	}
	
	/// <summary>
	/// Maps the saved quality option to a Unity quality level. A dedicated server always uses
	/// Fastest. Android uses 0 for Fast and 1 for Simple, other platforms use 0 for Simple and 1
	/// for Good, and any other option value leaves the level as it was.
	/// </summary>
	public static void InitQuality()
	{
		if(Game_CommonDefine.g_DedicatedServer)
			QualitySettings.currentLevel = QualityLevel.Fastest;
		else if(g_IsAndroid)
		{
			if( SOLMEZA_OptionMenuProcess.curQuality == 0)
				QualitySettings.currentLevel = QualityLevel.Fast;
			else if( SOLMEZA_OptionMenuProcess.curQuality == 1)
				QualitySettings.currentLevel = QualityLevel.Simple;
		}
		else
		{
			if( SOLMEZA_OptionMenuProcess.curQuality == 0)
				QualitySettings.currentLevel = QualityLevel.Simple;
			else if( SOLMEZA_OptionMenuProcess.curQuality == 1)
				QualitySettings.currentLevel = QualityLevel.Good;
		}
	}
	
	/// <summary>
	/// Shows the black cover while the mode changes. It logs every supported resolution whose
	/// height divided by width is 0.5625 or 0.625; for example, 1280x720 gives 720/1280 = 0.5625.
	/// This scan only logs and does not affect the choice. Options 1 and 2 both give 1280x720, and
	/// any other value keeps the previous size. The dedicated server runs windowed and all other
	/// builds run full screen.
	/// </summary>
	public static void InitResolution()
	{
		mShowBlackBG = true;
		
		Resolution[] resolutions = Screen.resolutions;
		SOLMEZA_DebugProcess.AddLog("Resolution count = " + resolutions.Length);
		foreach(Resolution tempRes in resolutions)
		{
			float tempX = tempRes.height;
			float tempY = tempRes.width;
			if((tempX/tempY)==0.5625f || (tempX/tempY)==0.625f)
			{
					SOLMEZA_DebugProcess.AddLog("Resolution.X = " + tempRes.width + " Resolution.Y = " + tempRes.height);
			}
		}
		
		if( SOLMEZA_OptionMenuProcess.curResolution == 0)
		{
			g_Screen_Width = 800;
			g_Screen_Height = 480;
		}
		else if( SOLMEZA_OptionMenuProcess.curResolution == 1)
		{
			g_Screen_Width = 1280;
			g_Screen_Height = 720;
		}
		else if( SOLMEZA_OptionMenuProcess.curResolution == 2)
		{
			g_Screen_Width = 1280;
			g_Screen_Height = 720;
		}
		
		
		if(Game_CommonDefine.g_DedicatedServer)
			Screen.SetResolution(g_Screen_Width, g_Screen_Height, false);
		else
			Screen.SetResolution(g_Screen_Width, g_Screen_Height, true);
		
	}
	
	/// <summary>
	/// 依照字串關鍵字獲得Action在Array中的數值。
	/// </summary>
	/// <returns>
	/// 動作在Array中的數值。
	/// </returns>
	/// <param name='sKey'>
	/// 字串關鍵字。
	/// </param>
	public static int GetActionIndex(string sKey)
	{
		// Codes 87 to 99 are reserved for control messages that are not animations;
		// GetActionString maps them back, so the two lists must change together.
		if(sKey=="Parry:On") return 98;
		if(sKey=="Parry:Off") return 99;
		if(sKey=="Drunk_Over") return 97;
		if(sKey=="Pant_Over") return 96;
		if(sKey=="Hold_Over") return 95;
		if(sKey=="KeyCount_1") return 94;
		if(sKey=="KeyCount_2") return 93;
		if(sKey=="KeyCount_3") return 92;
		if(sKey=="Special_0") return 91;
		if(sKey=="Special_1") return 90;
		if(sKey=="Special_2") return 89;
		if(sKey=="Special_3") return 88;
		if(sKey=="Special_4") return 87;
			
		
		// Linear search by animation name. A name that is not found returns 0, the same as
		// FistPosition, so a miss cannot be told apart from a hit on index 0.
		for(int i=0;i<g_Actions.Count;i++)
		{
			SOLMEZA_PlayerAction tempPlayerAction = (SOLMEZA_PlayerAction)g_Actions[i];
			if (tempPlayerAction.AnimName == sKey)
				return i;
		}
		return 0;
	}
	
	/// <summary>
	/// 依照位置獲得Action關鍵字。
	/// </summary>
	/// <returns>
	/// 關鍵字。
	/// </returns>
	/// <param name='index'>
	/// Array中的位置。
	/// </param>
	public static string GetActionString(int index)
	{
		string tempString = string.Empty;
		if (index == 98)
		{
			tempString = "Parry:On";
		}
		else if (index == 99)
		{
			tempString = "Parry:Off";
		}
		else if (index == 97)
		{
			tempString = "Drunk_Over";
		}
		else if (index == 96)
		{
			tempString = "Pant_Over";
		}
		else if (index == 95)
		{
			tempString = "Hold_Over";
		}
		else if (index == 94)
		{
			tempString = "KeyCount_1";
		}
		else if (index == 93)
		{
			tempString = "KeyCount_2";
		}
		else if (index == 92)
		{
			tempString = "KeyCount_3";
		}
		else if (index == 91)
		{
			tempString = "Special_0";
		}
		else if (index == 90)
		{
			tempString = "Special_1";
		}
		else if (index == 89)
		{
			tempString = "Special_2";
		}
		else if (index == 88)
		{
			tempString = "Special_3";
		}
		else if (index == 87)
		{
			tempString = "Special_4";
		}
		else
		{
			// Any index outside 87 to 99 is read straight from g_Actions, and an index beyond the
			// list throws ArgumentOutOfRangeException.
			SOLMEZA_PlayerAction tempPlayerAction = (SOLMEZA_PlayerAction)g_Actions[index];
			tempString = tempPlayerAction.AnimName;
		}
		
		return tempString;
		
	}
	
	/// <summary>
	/// Accepts an animation name or a control key; returns null when neither is registered.
	/// </summary>
	public static SOLMEZA_PlayerAction GetAction(string sKey)
	{
		if(g_ActionKeys.Contains(sKey))
		{
			return (SOLMEZA_PlayerAction)g_ActionKeys[sKey];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Coroutine, so it must be started with StartCoroutine. It resets timeScale first, so the
	/// 3.5-second scaled wait lasts 3.5 real seconds while the intro animation plays, then it opens
	/// the loading screen and loads the fighting scene.
	/// </summary>
	public static IEnumerator LoadGameLevel() 
	{
		Time.timeScale = 1;
		g_IsLoadGame = true;
		SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(true);
		SOLMEZA_IntroProcess.g_IntroObject.SendMessage("playIntroStartAnim");
		yield return new WaitForSeconds(3.5f);
		SOLMEZA_LoadingProcess.LoadingStart(false);
		ChangeLevel("SOLMEZA_Fighting");
	}
	
	/// <summary>
	/// Offline modes start the match immediately. Online play instead sets the loading state to
	/// wait and reports to the network process that loading is done.
	/// </summary>
	public static void StartGameLevel()
	{
		g_IsLoadGame = false;
		if(SOLMEZA_GameProcess.GameMode != SOLMEZA_GameProcess.ONLINE_PLAY)
			SOLMEZA_GameProcess.StartGame();
		else
		{
			SOLMEZA_LoadingProcess.g_LoadState = SOLMEZA_LoadState.LoadWait;
			SOLMEZA_NetGameProcess.NetLoadOver();
		}
	}
	
	public static bool IsNetConnectOK()
	{
		return false;
	}
	
	/// <summary>
	/// 讀取遊戲記錄及選項。
	/// </summary>
	public static void LoadPlayerData()
	{
		// Records use three keys, SOLMEZA_Difficulty_0 to SOLMEZA_Difficulty_2, which matches the length
		// of g_GameRecord. A missing key loads as 0.
		for(int i=0;i<3;i++)
		{
			string tempKeyName = "SOLMEZA_Difficulty_" + i;
			g_GameRecord[i] = PlayerPrefs.GetInt(tempKeyName,0);
		}
		// Loading the options here fills curQuality and curResolution, which InitQuality and
		// InitResolution read afterwards.
		SOLMEZA_SoundProcess.LoadConfig();
		SOLMEZA_OptionMenuProcess.LoadOpition();
	}
	
	/// <summary>
	/// 儲存遊戲記錄及選項。
	/// </summary>
	public static void SavePlayerData()
	{
		for(int i=0;i<3;i++)
		{
			string tempKeyName = "SOLMEZA_Difficulty_" + i;
			PlayerPrefs.SetInt(tempKeyName,g_GameRecord[i]);
		}
		SOLMEZA_SoundProcess.SaveConfig();
		SOLMEZA_OptionMenuProcess.SaveOpition();
	}
	
	/// <summary>
	/// 重設遊戲記錄。
	/// </summary>
	public static void DebugResetPlayerData()
	{
		// Restores records and options to their defaults, writes them to PlayerPrefs, then
		// schedules the application to quit.
		for(int i=0;i<3;i++)
		{
			g_GameRecord[i] = 0;
		}
		SOLMEZA_SoundProcess.m_fSoundVolume = SOLMEZA_SoundProcess.m_fDefaultSoundVolume;
		SOLMEZA_SoundProcess.m_fMusicVolume = SOLMEZA_SoundProcess.m_fDefaultMusicVolume;
		SOLMEZA_OptionMenuProcess.curResolution = SOLMEZA_OptionMenuProcess.defultResolution;
		SOLMEZA_OptionMenuProcess.curQuality = SOLMEZA_OptionMenuProcess.defultQuality;
		SOLMEZA_OptionMenuProcess.curRecord = SOLMEZA_OptionMenuProcess.defultRecord;
		SavePlayerData();
		ExitGame();
	}
	
	/// <summary>
	/// 回到標題畫面。
	/// </summary>
	/// <param name='startMenu'>
	/// 是否回到主選單，true = 主選單 ， false = 選單頁。
	/// </param>
	public static void ReturnMainMenu(bool startMenu)
	{
		AchievementManager.ExitGame();
		SOLMEZA_MainMenuProcess.g_IsStartMenu = startMenu;
		SOLMEZA_LoadingProcess.LoadingStart(true);
		ChangeLevel("SOLMEZA_MainMenu");
	}
	
	/// <summary>
	/// 切換場景。
	/// </summary>
	public static void ChangeLevel(string levelName)
	{
		// Stops looping state sounds so they do not carry into the next scene, which the global
		// object survives.
		SOLMEZA_SoundProcess.StopAllStateSound();
		Application.LoadLevel(levelName);
	}
	
	public static void BuyFullVerson()
	{
		ExitGame();
	}
	
	/// <summary>
	/// 離開應用程式。
	/// </summary>
	public static void ExitGame()
	{
		// Only sends the close message and sets a deadline; Update performs the quit 1 second
		// later on Android and 0.5 seconds later elsewhere.
		SOLMEZA_GameFifo.SendMsg("CloseGame");
		if(g_IsAndroid)
			g_ExitTime = Time.realtimeSinceStartup+1f;
		else
			g_ExitTime = Time.realtimeSinceStartup+0.5f;
	}
	
	/// <summary>
	/// 建立特效
	/// </summary>
	/// <returns>
	/// GameObject。
	/// </returns>
	/// <param name='fileName'>
	/// 特效名稱。
	/// </param>
	/// <param name='position'>
	/// 座標。
	/// </param>
	/// <param name='rotation'>
	/// 角度。
	/// </param>
	public static GameObject CreatEffectObject(string fileName,Vector3 position,Quaternion rotation,bool temp)
	{
		// Needs the effect resource object from the init step. Returns null and logs when no
		// effect has that name; otherwise it returns a new copy at the given pose.
		GameObject tempObj = SOLMEZA_EffectResource.g_EffectResourceObj.GetComponent<SOLMEZA_EffectResource>().getEffectByName(fileName);
		if(tempObj != null)
		{
			return (GameObject)UnityEngine.Object.Instantiate(tempObj,position,rotation);
		}
		else
		{
			Debug.Log("Not Find : " + fileName);
			return null;
		}
	}
	
	/// <summary>
	/// 建立場景物件。
	/// </summary>
	/// <returns>
	/// The SceneObject.
	/// </returns>
	/// <param name='fileName'>
	/// GameObject.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='rotation'>
	/// Rotation.
	/// </param>
	public static GameObject CreatSceneObject(string fileName,Vector3 position,Quaternion rotation)
	{
		return (GameObject)UnityEngine.Object.Instantiate (Resources.Load(fileName), position, rotation);
	}
	
	/// <summary>
	/// 建立跨場景保留的全域物件。
	/// </summary>
	/// <returns>
	/// The GlobalObject.
	/// </returns>
	/// <param name='fileName'>
	/// GameObject.
	/// </param>
	public static GameObject CreatGlobalObject(string fileName)
	{
		// The copy survives scene changes and is tracked in g_GlobalList.
		GameObject tempObj = (GameObject)Instantiate (Resources.Load(fileName));
		DontDestroyOnLoad (tempObj);
		g_GlobalList.Add(tempObj);
		
		return tempObj;
	}
	
	public static GameObject CreatNetObject(string fileName,Vector3 position,Quaternion rotation,int netGroup)
	{
		// Unity's Network.Instantiate creates the object on every connected peer, in the given
		// group.
		return (GameObject)Network.Instantiate(Resources.Load(fileName), position, rotation, netGroup);
	}
	
	public static GameObject CreatAvatarPlayer(int avatarID, int[] AvatarPart, Vector3 position, Quaternion rotation)
	{
		// avatarID indexes g_Characters as filled in Awake.
		SOLMEZA_CharacterData tempCharData = (SOLMEZA_CharacterData)g_Characters[avatarID];
		GameObject tempObj = CreatSceneObject(tempCharData.PrefabName, position , rotation);
		// Only the avatar characters, not flagged NPC, get their parts built from AvatarPart.
		if(!tempCharData.NPC)
		{
			tempObj.GetComponent<SOLMEZA_PlayerAvatar>().buildPlayer(AvatarPart);
		}
		
		return tempObj;
	}
	
	public static GameObject CreatePlayer(int avatarID, int[] AvatarPart, Vector3 position, Quaternion rotation)
	{
		SOLMEZA_CharacterData tempCharData = (SOLMEZA_CharacterData)g_Characters[avatarID];
		GameObject tempObj = CreatSceneObject(tempCharData.PrefabName, position , rotation);
		
		return tempObj;
	}
	
	public static void SendFifoMsg(string msg,string sPlayer)
	{
		// Maps "1P" to "0" and "2P" to "1" and passes other values unchanged. For example,
		// SendFifoMsg("Ready", "2P") sends "Ready" followed by a tab and "1".
		if(sPlayer=="1P")
			sPlayer = "0";
		else if(sPlayer=="2P")
			sPlayer = "1";
		
		SOLMEZA_GameFifo.SendMsg(msg+"	"+sPlayer);
	}
	
	/// <summary>
	/// Gets the fifo message 1P.
	/// </summary>
	/// <returns>
	/// The fifo message 1P.
	/// </returns>
	public static string GetFifoMsg1P(bool useKeyBoard)
	{
		// Returns nothing while the offline connect state is -1. With keyboard input, a keyboard
		// message wins and any pending device-1 message is dropped. Without it, a pending device-1
		// message replaces the queue message and is returned with a "1P_" prefix. For example,
		// "Punch" becomes "1P_Punch", and the slot is emptied so it is returned only once.
		if(SOLMEZA_OffLine.g_ConnectState==-1) return string.Empty;
		string tempStr = string.Empty;
		tempStr = SOLMEZA_GameFifo.GetMsg(useKeyBoard);
		if(useKeyBoard)
		{
			SOLMEZA_GameFifo.Devices[1].FifoMessage = string.Empty;
			if(tempStr != string.Empty)
				return tempStr;
		}
		
		if(SOLMEZA_GameFifo.Devices[1].FifoMessage!=string.Empty)
		{
			tempStr = "1P_" + SOLMEZA_GameFifo.Devices[1].FifoMessage;
			SOLMEZA_GameFifo.Devices[1].FifoMessage = string.Empty;
		}
		return tempStr;
	}
	
	/// <summary>
	/// Gets the fifo message 2P.
	/// </summary>
	/// <returns>
	/// The fifo message 2P.
	/// </returns>
	public static string GetFifoMsg2P(bool useKeyBoard)
	{
		// Same rules as GetFifoMsg1P, for device slot 2 and the "2P_" prefix.
		if(SOLMEZA_OffLine.g_ConnectState==-1) return string.Empty;
		string tempStr = string.Empty;
		tempStr = SOLMEZA_GameFifo.GetMsg(useKeyBoard);
		if(useKeyBoard)
		{
			SOLMEZA_GameFifo.Devices[2].FifoMessage = string.Empty;
			if(tempStr != string.Empty)
				return tempStr;
		}
		
		if(SOLMEZA_GameFifo.Devices[2].FifoMessage!=string.Empty)
		{
			tempStr = "2P_" + SOLMEZA_GameFifo.Devices[2].FifoMessage;
			SOLMEZA_GameFifo.Devices[2].FifoMessage = string.Empty;
		}
		return tempStr;
	}
	
	/// <summary>
	/// Gets the fifo message.
	/// </summary>
	/// <returns>
	/// The fifo message.
	/// </returns>
	public static string GetFifoMsg(bool useKeyBoard)
	{
		// Combines both device slots. The 2P text is appended with no separator, so pending "A"
		// and "B" yield "1P_A2P_B". If only slot 2 is pending, its text is appended to whatever
		// the queue read returned.
		if(SOLMEZA_OffLine.g_ConnectState==-1) return string.Empty;
		string tempStr = string.Empty;
		tempStr = SOLMEZA_GameFifo.GetMsg(useKeyBoard);
		if(useKeyBoard)
		{
			SOLMEZA_GameFifo.Devices[1].FifoMessage = string.Empty;
			SOLMEZA_GameFifo.Devices[2].FifoMessage = string.Empty;
			if(tempStr != string.Empty)
				return tempStr;
		}
		
		if(SOLMEZA_GameFifo.Devices[1].FifoMessage!=string.Empty)
		{
			tempStr = "1P_" + SOLMEZA_GameFifo.Devices[1].FifoMessage;
			SOLMEZA_GameFifo.Devices[1].FifoMessage = string.Empty;
		}
		
		if(SOLMEZA_GameFifo.Devices[2].FifoMessage!=string.Empty)
		{
			tempStr += "2P_" + SOLMEZA_GameFifo.Devices[2].FifoMessage;
			SOLMEZA_GameFifo.Devices[2].FifoMessage = string.Empty;
		}
		
		return tempStr;
	}
	
	public static void ClearFifoMsg()
	{
		SOLMEZA_GameFifo.ClearMsg();
	}
	
	public static void SetFifoScene(int PlayID,int Scene)
	{
		SOLMEZA_GameFifo.SetScene(PlayID,Scene);
	}
	
	public static int GetFifoScene(int PlayID)
	{
		return SOLMEZA_GameFifo.GetScene(PlayID);
	}
	
	void OnApplicationQuit ()
	{
		// Runs on quit, whether started by ExitGame or by the platform.
		AchievementManager.AddVarCount("logoutgame   1", 1);
		
		if(g_IsUploadLog)
			UploadLog();
		
		SOLMEZA_GameFifo.StopConnect();
	}
	
	void UploadLog()
	{
		GameEndTime = System.DateTime.Now ;
		
		// Run length in whole seconds, truncated. The upload runs as a coroutine on this
		// component.
		System.TimeSpan execTime = GameEndTime.Subtract(GameInitTime);
		int seconds = (int)execTime.TotalSeconds;
		
		DYGameLog.g_GameLog.ExecTime = seconds; 
		
		Debug.Log("Game Exec time:" + DYGameLog.g_GameLog.ExecTime);
		Debug.Log("Game played time:" + DYGameLog.g_GameLog.GetPlayedTime());
		Debug.Log("Game played count:" + DYGameLog.g_GameLog.GetPlayedCount());
		Debug.Log("Game multi played time:" + DYGameLog.g_GameLog.GetMultiPlayedTime());
		Debug.Log("Game multi played count:" + DYGameLog.g_GameLog.GetMultiPlayedCount());
		
		StartCoroutine(DYGameLog.AddLog());
	}
	
	public static System.DateTime GameInitTime;
	public static System.DateTime GameEndTime;	
	
	public void  PrivilegeQueryResult (CalbeviaPrivilegeDBData data, object[] args)
	{
		// A null result leaves the version type unchanged.
		if ( data == null )
			return;
		
		string accountPrivilegeString = GetPrivilegeString(data.ACCOUNTPRIVILEGE);
		string gamePrivilegeString = GetPrivilegeString(data.GAMEPRIVILEGE);
		
		// Only an exact match of the whole joined game privilege string gives version 4. Several
		// entries, or an empty list, give 3.
		string staticTrialString = "FULL:1:0";
		if ( gamePrivilegeString == staticTrialString )
			g_VersionType = 4;
		else
			g_VersionType = 3;
			
		Debug.Log("PrivilegeQueryResult: " + accountPrivilegeString + "," + gamePrivilegeString);
	}
	
	public void  PrivilegeFPrivilegeResult (int retuenValue, object[] args)
	{
		// Logging reads args[0] to args[2], so the caller must pass at least three arguments.
		Debug.Log("PrivilegeFPrivilegeResult: " + retuenValue + "," + args[0] + ":" + args[1] + ":" + args[2]);
	}
	
	string GetPrivilegeString(List<CalbeviaPrivilegeData> dataList)
	{
		string resultString = string.Empty;
		// Joins each entry as name:value:expire, separated by commas; for example, two entries
		// give "A:1:0,B:2:5". An empty list gives an empty string.
		foreach(CalbeviaPrivilegeData data in dataList)
		{
			string str = data.PrivilegeName + ":" + data.PrivilegeValue + ":" + data.PrivilegeExpireTime;
			if ( resultString != string.Empty )
				resultString += ",";
			resultString += str;
		}
		
		return resultString;
	}
		
	public void  ChangePrivilegeResult (int retuenValue, object[] args)
	{
		// Logging reads args[0] to args[2], so args needs at least three elements.
		Debug.Log("ChangePrivilegeResult: " + retuenValue + "," + args[0] + ":" + args[1] + ":" + args[2]);
	}

}
