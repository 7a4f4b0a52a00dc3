/*
 * Runs one fighting match scene as a frame-driven state machine. Awake resets the static match
 * state and looks up every scene object by name. It also builds both fighters with their character
 * data, and Start prepares round one through initFight. Each frame, Update reads input through
 * checkInput, then runs the handler for the static GameStep: intro shots, walk-in, countdown,
 * fight, knockdown count, time-out walk-out, and the win/lose decision across a series of matches.
 * The public static methods such as ProcessRoundStart, PlayerFall, ProcessGameOver and MovePlayer
 * change GameStep and the shared fight state directly, and OnGUI draws the status bars or the
 * training panel on top.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
#pragma warning disable 168

/// <summary>
/// Steps of the match, dispatched by Update. The usual flow is None, ShowWait, Show, Start, Enter,
/// ReadyWait, ReadyCount, FightWait, then Fight. A knockdown goes through Fall and FallCount, and
/// StandUp leads back to FightWait. A round that runs out of time goes LeaveWait, Leave, Rest, then
/// Start again. A decided match goes to WinLose, then either Over or Start for the next match.
/// Training jumps from None straight to Start, and network clients park in NetWait.
/// </summary>
public enum SOLMEZA_GameState
{
	None = 0,
	ShowWait = 1,
	Show = 2,
	Start = 3,
	Enter = 4,
	ReadyWait = 5,
	ReadyCount = 6,
	FightWait = 7,
	Fight = 8,
	Fall = 9,
	FallCount = 10,
	StandUp = 11,
	WinLose = 12,
	Over = 13,
	LeaveWait = 14,
	Leave = 15,
	Rest = 16,
	NetWait = 17
};


/// <summary>
/// Drives the whole match as a state machine in Update. Most state is static, so it is shared and
/// must be reset in Awake for each scene load.
/// </summary>
public class SOLMEZA_GameProcess : MonoBehaviour 
{

	/// <summary>
	/// Units per second that updateEnter and updateLeave move each fighter toward its fight point
	/// or born point with MoveTowards.
	/// </summary>
	private const float autoWalkSpeed = 0.95f;
	/// <summary>
	/// Size of the per-match win arrays player1Win and player2Win. Awake clamps GameRound to it,
	/// because gameRound - 1 indexes those arrays.
	/// </summary>
	private const int MaxGameRound = 5;
	
	/// <summary>
	/// Current state read by Update every frame. It is static, so the static Process methods and
	/// outside callers can switch it without a reference to this component.
	/// </summary>
	public static SOLMEZA_GameState GameStep = SOLMEZA_GameState.None;
	public static bool IsGamePause = false;
	public static bool IsGameOver = false;
	
	/// <summary>
	/// Character ids used as keys into SOLMEZA_GlobalProcess.g_Characters. Online, Awake overwrites
	/// them from the seat lists. drawFightUI gives ids 2 and 3 their own flag pictures and uses the
	/// first picture for any other id.
	/// </summary>
	public static int Game1P = 1;
	public static int Game2P = 3;
	/// <summary>
	/// The possible GameMode values. Awake maps each one to the pair of player types passed to
	/// initPlayer, and most mode-specific branches below compare against these constants.
	/// </summary>
	public const int ONE_PLAY = 1;
	public const int VERSUS_PLAY = 2;
	public const int TRAINING_PLAY = 3;
	public const int ONLINE_PLAY = 4;
	public static int GameMode = ONE_PLAY;
	/// <summary>
	/// Difficulty. This class reads it only for the achievement counters in StartGame and
	/// CheckAchivement.
	/// </summary>
	public static int GameLevel = 3;
	/// <summary>
	/// Selects the stage. It picks the scene loaded in Awake, the GameLogic prefab, and the camera
	/// clip names, so with GamePlace 2 the clips are Stage02_A and Stage02_B.
	/// </summary>
	public static int GamePlace = 1;
	/// <summary>
	/// Number of matches in the series, not the rounds inside one match, which fightMaxRound
	/// counts. With 1, ProcessGameOver ends everything at the first result. Larger values need a
	/// majority of match wins, which updateWinLose checks.
	/// </summary>
	public static int GameRound = 1;
	public static string Game1PAvatar = string.Empty;
	public static string Game2PAvatar = string.Empty;
	
	/// <summary>
	/// Progress data for player 1, copied into chara1 by initCharacterData. That method clamps
	/// level, mastery and skill codes and repairs item strings. Each ITEM entry is an "id,count"
	/// pair, for example "2,1" is item 2 with a count of 1.
	/// </summary>
	public static int LVL_1P = 1;
	public static int EXP_1P = 0;
	public static int[] MASTER_1P = new int[3];
	public static string[] ITEM_1P = new string[3] { "1,1", "2,1", "3,1" };
	public static int[] SKILL_1P = new int[3] { 1, 2, 3 };
	
	/// <summary>
	/// Progress data for player 2, handled the same way as player 1's and copied into chara2.
	/// </summary>
	public static int LVL_2P = 1;
	public static int EXP_2P = 0;
	public static int[] MASTER_2P = new int[3];
	public static string[] ITEM_2P = new string[3] { "1,1", "2,1", "3,1" };
	public static int[] SKILL_2P = new int[3] { 1, 2, 3 };
	
	/// <summary>
	/// 0 means no move, 1 forward, 2 back, 3 left and 4 right, all relative to player 1.
	/// </summary>
	private static int fightMoveType = 0;//0:NoMove,1:Forward,2:Back,3:Left,4:Right
	/// <summary>
	/// Time.time values set by MovePlayer. Before fightMoveTime1 the pair moves at the slow speeds,
	/// after it at the fast speeds, and at fightMoveTime2 updateMovePlayer calls StopMove.
	/// </summary>
	private static float fightMoveTime1 = 0;
	private static float fightMoveTime2 = 0;

	/// <summary>
	/// CheckAchivement reads this to choose the per-round win or loss counter.
	/// </summary>
	private static int CurGameRound = 1; //当前进行回合
	public GUISkin GameNumGUI;
	
	/// <summary>
	/// Achievement display state. ShowAchivementUI reads the list at m_CurAchivementIdx into
	/// m_CurAchive.
	/// </summary>
	private static AchievementData m_CurAchive = null;

	private static System.Collections.ArrayList g_Achivementlist = null;
	private static int m_CurAchivementIdx = 0;
	/// <summary>
	/// While set, checkInput sends keys to the achievement UI and returns before any pause menu or
	/// fight input is handled.
	/// </summary>
	private static bool bIsCurShowAchivement = false;
	
	/// <summary>
	/// Per-match results indexed by gameRound - 1. ProcessGameOver marks the winner, or both sides
	/// on a draw, and updateWinLose counts the marks to see whether the series is decided.
	/// </summary>
	private static bool[] player1Win = new bool[MaxGameRound];
	private static bool[] player2Win = new bool[MaxGameRound];
	/// <summary>
	/// 1-based number of the current match in the series. GameRound is its limit, and fightRound
	/// counts rounds inside the match.
	/// </summary>
	private static int gameRound = 1;
	
	/// <summary>
	/// Seconds on the fight clock per round. updateFight counts fightUseTime up to this value, and
	/// the menu shows the difference as time left.
	/// </summary>
	public static int fightMaxTime = 180;
	private static int fightUseTime = 0;
	
	/// <summary>
	/// Rounds per match. A time-out before the last round walks the fighters out and back in, while
	/// a time-out in the last round is decided on HP by notifyRoundOver.
	/// </summary>
	public static int fightMaxRound = 3;
	
	/// <summary>
	/// Start and end poses for the main camera during the Show and WinLose shots. The start pose is
	/// applied at once, and updateMainCamera then eases toward the end pose each frame.
	/// </summary>
	private static Vector3 cameraMoveStart = Vector3.zero;
	private static Vector3 cameraMoveEnd = Vector3.zero;
	private static Vector3 cameraLookStart = Vector3.zero;
	private static Vector3 cameraLookEnd = Vector3.zero;
	
	/// <summary>
	/// Set by PlayerFall to 1 or 2 for the fighter who went down. updateFall and updateFallCount
	/// award the match to the other fighter.
	/// </summary>
	public static int FallPlayer = 0;
	/// <summary>
	/// Holds 0 for a draw, 1 for 1P or 2 for 2P.
	/// </summary>
	public static int WinPlayer = 0;	//0:draw,1:1P,2:2P
	
	/// <summary>
	/// The NetLogic scene object. Awake deactivates it outside online play and assigns the NetLogic
	/// component only in online play.
	/// </summary>
	private static GameObject NetObject = null;
	private static SOLMEZA_NetGameProcess NetLogic = null;
	/// <summary>
	/// Common parent of both fighters. Moving or rotating it in updateMovePlayer moves the pair as
	/// one. Awake saves its start pose, and that pose is restored before walking out and before a
	/// new match.
	/// </summary>
	public static GameObject FightLogic = null;
	
	/// <summary>
	/// Set by StartGame. updateNone clears it once the intro end animation has finished, which is
	/// what leaves the None state.
	/// </summary>
	private static bool callGameStart = false;
	
	private static GameObject player1Object = null;
	private static GameObject player2Object = null;
	
	/// <summary>
	/// Fight logic of each fighter, found in Awake on the fighter root or its Model child. The
	/// state handlers call into these for actions, HP and timing.
	/// </summary>
	public static SOLMEZA_PlayerProcess player1Process = null;
	public static SOLMEZA_PlayerProcess player2Process = null;
	private static SOLMEZA_PlayerCamera player1Camera = null;
	private static SOLMEZA_PlayerCamera player2Camera = null;
	private static SOLMEZA_EffectCamera effectCamera = null;
	
	/// <summary>
	/// Born points are where the fighters spawn and where they return after a time-out round. Fight
	/// points are the spots updateEnter walks them to.
	/// </summary>
	private static Transform p1BornPoint = null;
	public static Transform p1FightPoint = null;
	private static Transform p2BornPoint = null;
	public static Transform p2FightPoint = null;
	
	/// <summary>
	/// camMain plays the stage camera clips and the Show and WinLose shots, while cam1P and cam2P
	/// are the fight views. startCamera, stopCamera and the effect camera methods switch between
	/// them.
	/// </summary>
	private static GameObject camMain = null;
	private static GameObject cam1P = null;
	private static GameObject cam2P = null;
	/// <summary>
	/// Pose of FightLogic at load, restored in updateLeaveWait and when updateWinLose starts a new
	/// match.
	/// </summary>
	private Vector3 startFightPosition = Vector3.zero;
	private Quaternion startFightRotation = Quaternion.identity;
	/// <summary>
	/// Corners of the area checked by checkBound, read from the FightMin and FightMax objects in
	/// Awake.
	/// </summary>
	private Vector3 fightMinPoint = Vector3.zero;
	private Vector3 fightMaxPoint = Vector3.zero;
	
	/// <summary>
	/// Speeds of a pair move. The first pair applies until fightMoveTime1, the second after it.
	/// Move speeds are distances per second along FightLogic's local axes, and rotate speeds are
	/// degrees per second.
	/// </summary>
	private float fightMoveSpeed1 = 0.05f;
	private float fightRotateSpeed1 = 25.0f;
	private float fightMoveSpeed2 = 1.0f;
	private float fightRotateSpeed2 = 40.0f;
	/// <summary>
	/// Game-time seconds per tick of the fight clock in updateFight.
	/// </summary>
	private float fightPowerTime = 1.0f;
	/// <summary>
	/// Camera clip played at the start of every round, built in Awake from GamePlace.
	/// </summary>
	private string previewAniName = string.Empty;
	
	/// <summary>
	/// Latest touch pad message per player. setPadInputMsg1P and setPadInputMsg2P store it, and the
	/// matching get method consumes it.
	/// </summary>
	private string padInputMsg1P = string.Empty;
	private string padInputMsg2P = string.Empty;
	/// <summary>
	/// Touch pad objects created on Android. padInputMenu2P exists only in local versus play and is
	/// null otherwise.
	/// </summary>
	private static GameObject padInputMenu1P = null;
	private static GameObject padInputMenu2P = null;
	
	//menu obj
	private static GameObject menuTime = null;
	/// <summary>
	/// Menu objects found by name in Awake and driven through SendMessage, so a renamed object or
	/// receiving method shows up only when the scene runs.
	/// </summary>
	private static GameObject menuRound = null;
	private static GameObject menuStartFight = null;
	private static GameObject menuResult = null;
	private static GameObject menuWinLose = null;
	private static GameObject menuCountDown = null;
	private static GameObject menuPauseOver = null;
	private static GameObject menuPlayerState = null;
	private static GameObject menuSkillItem = null;
	private static GameObject menuRoundLight = null;
	
	//training menu
	private int trainStep = 0;
	/// <summary>
	/// Training state. trainStep is the current lesson, starting at 0 and advanced by nextStep.
	/// trainOKCount counts successes in the lesson. trainDelayTime holds back the next count until
	/// the last counted action has ended.
	/// </summary>
	private int trainOKCount = 0;
	private float trainDelayTime = 0;
	
	private static GameObject menuTrain = null;
	/// <summary>
	/// drawTrainUI cycles trainShowPicStep from 1 to trainMaxShowPicStep every 0.2 seconds. A
	/// non-zero trainEndTime is the Time.time at which updateTrain finishes training.
	/// </summary>
	private int trainMaxShowPicStep = 1;
	private int trainShowPicStep = 1;
	private float trainChangePicTime = 0;
	private float trainEndTime = 0;
	
	/// <summary>
	/// Components added in Awake. Only Name and NPC are copied from the g_Characters entry, and
	/// initCharacterData fills in the rest before initPlayer receives them.
	/// </summary>
	SOLMEZA_CharacterData chara1;
	SOLMEZA_CharacterData chara2;
	
	/// <summary>
	/// 1 while player 1's intro shot plays and 2 while player 2's plays. Each shot lasts 3 seconds
	/// in updateShow.
	/// </summary>
	private int showStep = 1;
	/// <summary>
	/// Per-state timers built up from Time.deltaTime. initFight resets the ones used from Start to
	/// FightWait for every round.
	/// </summary>
	private float startTime = 0;
	private float showWaitTime = 0;
	private float showTime = 0;
	private float readyWaitTime = 0;
	private float readyCountTime = 0;
	/// <summary>
	/// Countdown announced by updateReadyWait and updateReadyCount. It starts at 3 and triggers the
	/// round start when it reaches 0.
	/// </summary>
	private int readyCount = 3;
	private float fightWaitTime = 0;
	private float restTime = 0;
	/// <summary>
	/// Knockdown count and time since its last step, both set by updateFall when the count begins.
	/// </summary>
	private int fallCount = 1;
	private float fallCountTime = 0;
	private float netWaitTime = 0;
	
	/// <summary>
	/// Time.time of the last fight clock tick in updateFight.
	/// </summary>
	private float fightLastTime = 0;
	/// <summary>
	/// Round inside the current match. initFight increments it, and updateWinLose resets it to 0
	/// for a new match.
	/// </summary>
	private int fightRound = 0;
	/// <summary>
	/// Shared frame index and next switch time for the shake pictures from getActionPicture.
	/// </summary>
	private int changePicStep = 0;
	private float changePicTime = 0;
	
	/// <summary>
	/// SmoothDamp velocity kept between frames by updateMainCamera. cameraSmoothTime is roughly the
	/// seconds the camera takes to settle on its target.
	/// </summary>
	Vector3 cameraVelocity = Vector3.zero;
	float  cameraSmoothTime = 2.2F;
	
	/// <summary>
	/// Set in Start. LogGamePlayTime measures the session from it to the moment of leaving or
	/// restarting.
	/// </summary>
	private static System.DateTime gamePlayStartTime;
	private static System.DateTime gamePlayEndTime;
	
//------------------------------------------------------------------------
	
	void Awake()
	{
		// Order matters here. Static flags and results are reset first, then the stage scene and
		// GameLogic prefab are created before the points, FightLogic and cameras are looked up by
		// name, and both fighters exist before their components are read. A missing named object
		// throws at its lookup.
		SOLMEZA_GlobalProcess.InitGlobal();
		SOLMEZA_LoadingProcess.LoadingStart(false);
		
		GameStep = SOLMEZA_GameState.None;
		bIsCurShowAchivement = false;

		IsGamePause = false;
		IsGameOver = false;
		callGameStart = false;
		
		// For example, GameRound 7 becomes 5, so later gameRound - 1 indexes stay inside the win
		// arrays. No lower bound is applied.
		if(GameRound > MaxGameRound)
			GameRound = MaxGameRound;
		
		// The arrays are static and outlive the previous scene, so old series results are cleared
		// here.
		for(int r=0;r<MaxGameRound;r++)
		{
			player1Win[r] = false;
			player2Win[r] = false;
		}
		
		gameRound = 1;
		WinPlayer = 0;
		FallPlayer = 0;
		
		fightMoveType = 0;
		fightMoveTime1 = 0;
		fightMoveTime2 = 0;
		
		//menu
		menuTime = GameObject.Find("Ak_Gameplay_Timer");
		menuRound = GameObject.Find("Ak_Gameplay_Round");
		menuStartFight = GameObject.Find("Ak_StartFight_Countdown");
		menuResult = GameObject.Find("Ak_Gameplay_Result");
		menuWinLose = GameObject.Find("Ak_Gameplay_LoseWin_20120623");
		menuCountDown = GameObject.Find("Ak_Gameplay_Countdown_1-10");
		menuPauseOver = GameObject.Find ("Ak_Gameplay_PauseUI");
		menuPlayerState = GameObject.Find ("Ak_PlayerStatus_20120606");
		menuSkillItem = GameObject.Find ("Ak_SkillsItems");
		menuRoundLight = GameObject.Find ("Ak_RoundLights");
		menuTrain = GameObject.Find ("Ak_Training_Steps");
		// Gives the pause and over menu a reference to this component.
		menuPauseOver.SendMessage("setGameProcess",this);
		
		SOLMEZA_SceneLoad sceneLoad = base.GetComponent(typeof(SOLMEZA_SceneLoad)) as SOLMEZA_SceneLoad;
		// Loads the stage for GamePlace and starts its opening camera clip, for example Stage01_A
		// for GamePlace 1.
		sceneLoad.LoadScene(GamePlace);
		GameObject mainCamera = GameObject.Find ("Main Camera");
		mainCamera.animation.Play("Stage0"+  GamePlace.ToString() + "_A");
		
		// Creates the stage's GameLogic prefab at the origin. The points, FightLogic and
		// FightMin/FightMax objects below are looked up after it.
		SOLMEZA_GlobalProcess.CreatSceneObject("Archive/Game/GameLogic"+  GamePlace.ToString(), Vector3.zero, Quaternion.identity);
		
		NetObject = GameObject.Find("NetLogic");
		// Offline, the network object is switched off. NetLogic is assigned only in online play.
		if(GameMode != ONLINE_PLAY)
		{
			NetObject.active = false;
		}
		else
		{
    		NetLogic = NetObject.GetComponent<SOLMEZA_NetGameProcess>();
		}
		
		// Fighters spawn at the born points, and updateEnter walks them to the fight points.
		p1BornPoint = GameObject.Find ("1PBornPoint").transform;
		p1FightPoint = GameObject.Find ("1PFightPoint").transform;
		p2BornPoint = GameObject.Find ("2PBornPoint").transform;
		p2FightPoint = GameObject.Find ("2PFightPoint").transform;
		
		FightLogic = GameObject.Find ("FightLogic");
		// Saved so that updateLeaveWait and updateWinLose can put the pair back into its starting
		// layout.
		startFightPosition = FightLogic.transform.position;
		startFightRotation = FightLogic.transform.rotation;
		
		fightMinPoint = GameObject.Find ("FightMin").transform.position;
		fightMaxPoint = GameObject.Find ("FightMax").transform.position;
		
		MonoBehaviour script = null;
		
		// With GamePlace 1 the name becomes Stage01_B, the clip used at each round start.
		previewAniName += "Stage0" + GamePlace.ToString() + "_B";
		camMain = GameObject.Find ("Main Camera");
		effectCamera = GameObject.Find ("EffectCamera").GetComponent<SOLMEZA_EffectCamera>();
		
		//palyer1
		cam1P = GameObject.Find ("1PCamera");
		// On a dedicated server, the depth-of-field effect on each player camera is turned off.
		script = cam1P.GetComponent<DepthOfField34>();	//DepthOfField34
		if(Game_CommonDefine.g_DedicatedServer)
		{
			script.enabled = false;
		}
		
		//palyer2
		cam2P = GameObject.Find ("2PCamera");
		script = cam2P.GetComponent<DepthOfField34>();
		if(Game_CommonDefine.g_DedicatedServer)
		{
	    	script.enabled = false;
		}
		
		// The main camera carries the intro. The player cameras stay off until stopCamera hands
		// over at the end of the walk-in.
		camMain.camera.enabled = true;
		cam1P.camera.enabled = false;
		cam2P.camera.enabled = false;
				
		// Player types passed to initPlayer, as player 1 and player 2: one-player 1 and 0, versus
		// 1 and 1, training 1 and 3. Online play sets them from the seat below. updateNone later
		// treats type 1 as the side whose skills and items the menu shows.
		int playerType = 0;
		int robotType = 0;
		if(GameMode == ONE_PLAY)
		{
			playerType = 1;
		}
		else if(GameMode == VERSUS_PLAY)
		{
			playerType = 1;
			robotType = 1;
		}
		else if(GameMode == TRAINING_PLAY)
		{
			playerType = 1;
			robotType = 3;
		}
		else if(GameMode == ONLINE_PLAY)
		{
			// Online, the local seat drives a player type of 1, and the other side gets 2.
			playerType = (SOLMEZA_NetProcess.g_SeatIndex == 1) ? 1 : 2;
			// Seat 1 gives player 1 type 1 and player 2 type 2, and seat 2 does the reverse. Any
			// other seat, including 0, gives both fighters type 2.
			robotType = (SOLMEZA_NetProcess.g_SeatIndex == 2) ? 1 : 2;
		}
		//init character begin
		
		int i = 0;
		// Defaults for a side that no seat entry fills: character 1 and no avatar string.
		int[] characterId = new int[2] { 1, 1};
		string[] player2Avatar = new string[2] {string.Empty, string.Empty};
		if(GameMode == ONLINE_PLAY)
		{
			for(i=0;i<SOLMEZA_NetProcess.g_SeatList.Count;i++)
			{
				// Seats are 1-based, so seat 1 fills index 0. A seat outside 1..2 would throw.
				int seat = int.Parse(SOLMEZA_NetProcess.g_SeatList[i].ToString());
				characterId[seat-1] = int.Parse(SOLMEZA_NetProcess.g_CharacterList[i].ToString());
				player2Avatar[seat-1] = SOLMEZA_NetProcess.g_AvatarList[i].ToString();
			}
			
			// Online, the seat lists override the characters and avatars chosen before the scene
			// loaded.
			Game1P = characterId[0];
			Game2P = characterId[1];
			Game1PAvatar = player2Avatar[0];
			Game2PAvatar = player2Avatar[1];
		}
		
		// Ten slots go to the player factory, and the avatar string fills the first six. For
		// example "3,0,2,1,3,0" gives 3,0,2,1,3,0 followed by four zeros. An empty string skips
		// parsing.
		int[] avatarID = new int[10];
		if(Game1PAvatar != string.Empty)
		{
			string[] avatarData = Game1PAvatar.Split(",".ToCharArray());
			// Exactly the first six comma fields are read. A non-empty avatar string with fewer
			// fields throws. InitAvatar builds six fields.
			for(i=0;i<6;i++)
			{
				avatarID[i] = int.Parse(avatarData[i]);
			}
		}
		
		// Player 1 is built with CreatePlayer and player 2 with CreatAvatarPlayer, each at its
		// born point with that point's rotation.
		player1Object = SOLMEZA_GlobalProcess.CreatePlayer(Game1P, avatarID, p1BornPoint.position, p1BornPoint.rotation);
		
		// Player 2's avatar string is parsed the same way into its own array.
		int[] avatarID2 = new int[10];
		if(Game2PAvatar != string.Empty)
		{
			string[] avatarData = Game2PAvatar.Split(",".ToCharArray());
			for(i=0;i<6;i++)
			{
				avatarID2[i] = int.Parse(avatarData[i]);
			}
		}
		
		player2Object =  SOLMEZA_GlobalProcess.CreatAvatarPlayer(Game2P, avatarID2, p2BornPoint.position, p2BornPoint.rotation);
		
		//init character end
		
		//final save character data
		
		SOLMEZA_CharacterData chara = (SOLMEZA_CharacterData)SOLMEZA_GlobalProcess.g_Characters[Game1P];
		// The shared entry supplies only Name and NPC. Level, stats, skills and items are applied
		// by initCharacterData before the players are initialised.
		chara1 = base.gameObject.AddComponent<SOLMEZA_CharacterData>();
		chara1.Name = chara.Name;
		chara1.NPC = chara.NPC;
		
		SOLMEZA_CharacterData chara2P = (SOLMEZA_CharacterData)SOLMEZA_GlobalProcess.g_Characters[Game2P];
		chara2 = base.gameObject.AddComponent<SOLMEZA_CharacterData>();
		chara2.Name = chara2P.Name;
		chara2.NPC = chara2P.NPC;
		
		// Parenting both fighters under FightLogic lets updateMovePlayer move and turn them
		// together, and lets Awake's saved pose reset them as a pair.
		player1Object.name = "Player1P";
		player1Object.transform.parent = FightLogic.transform;
		player2Object.name = "Player2P";
		player2Object.transform.parent = FightLogic.transform;
		
		// An NPC model holds SOLMEZA_PlayerProcess on its root. Other players hold it on their "Model"
		// child.
		if(chara1.NPC)
			player1Process = player1Object.GetComponent<SOLMEZA_PlayerProcess>();
		else
			player1Process = player1Object.transform.Find("Model").GetComponent<SOLMEZA_PlayerProcess>();
			
		if(chara2.NPC)
			player2Process = player2Object.GetComponent<SOLMEZA_PlayerProcess>();
		else
			player2Process = player2Object.transform.Find("Model").GetComponent<SOLMEZA_PlayerProcess>();
		
		// The player camera components supply the Show and win camera poses used by
		// updateShowWait, updateShow and ProcessGameOver.
		player1Camera = player1Object.GetComponent<SOLMEZA_PlayerCamera>();
		player2Camera = player2Object.GetComponent<SOLMEZA_PlayerCamera>();
		
		// Runs before initPlayer so that each fighter receives the clamped data and level bonuses.
		initCharacterData();
		
		// Each fighter gets its type, its opponent's process, its character data and its own view
		// camera.
		player1Process.initPlayer(playerType, player2Process, chara1, cam1P);
		player2Process.initPlayer(robotType, player1Process, chara2, cam2P);

		//andorid init
		if(SOLMEZA_GlobalProcess.g_IsAndroid)
		{
			// Versus play gets two touch pads, one on the left for player 1 and one on the right
			// for player 2. The other modes get one pad for player 1, created with the third
			// argument true.
			if(GameMode == VERSUS_PLAY)
			{
				padInputMenu1P = SOLMEZA_GlobalProcess.CreatSceneObject("Archive/Common/PadInput", new Vector3(-10, -10, 0), Quaternion.identity);
				padInputMenu1P.name += "1P";
				padInputMenu1P.GetComponent<SOLMEZA_PadInputProcess>().initPadInput(this, 1, false, SOLMEZA_GlobalProcess.g_UsePadInput);
				
				padInputMenu2P = SOLMEZA_GlobalProcess.CreatSceneObject("Archive/Common/PadInput", new Vector3(10, -10, 0), Quaternion.identity);
				padInputMenu2P.name += "2P";
				padInputMenu2P.GetComponent<SOLMEZA_PadInputProcess>().initPadInput(this, 2, false, SOLMEZA_GlobalProcess.g_UsePadInput);
			}
			else
			{
				padInputMenu1P = SOLMEZA_GlobalProcess.CreatSceneObject("Archive/Common/PadInput", new Vector3(-10, -10, 0), Quaternion.identity);
				padInputMenu1P.name += "1P";
				padInputMenu1P.GetComponent<SOLMEZA_PadInputProcess>().initPadInput(this, 1, true, SOLMEZA_GlobalProcess.g_UsePadInput);
				
				padInputMenu2P = null;
			}
		}
		
		// Demo figures start hidden. drawTrainUI shows the training figures, CheckUserIsNotMove
		// shows the punch hint, and drawFightUI shows the shake hints.
		introPeople = GameObject.Find("bairen");
		introPeople.SetActiveRecursively(false);
		
		introPeopleHand = GameObject.Find("youshou");
		introPeopleHand.SetActiveRecursively(false);
		
		introPeopleFight = GameObject.Find("bairenFight");
		introPeopleFight.SetActiveRecursively(false);
		
		introPeopleShakeHand = GameObject.Find("youshouhake");
		introPeopleShakeHand.SetActiveRecursively(false);
		
		introPeopleShakeHand_2 = GameObject.Find("youshouhake_2");
		introPeopleShakeHand_2.SetActiveRecursively(false);
	}
	
	private GameObject introPeopleFight;
	
	private GameObject introPeopleHand ;
	private GameObject introPeople ;
	
	private AnimationState introAnim ;
	
	void Start()
	{
		// Music starts, both players' Fifo scenes are set to 2, and stale messages are dropped
		// before initFight prepares round one. Play stays in None until StartGame is called.
		SOLMEZA_SoundProcess.PlayMusic("fighting");
		SOLMEZA_GlobalProcess.SetFifoScene(1, 2);
		SOLMEZA_GlobalProcess.SetFifoScene(2, 2);
		SOLMEZA_GlobalProcess.ClearFifoMsg();
		
		StartCoroutine(SOLMEZA_LoadingProcess.LoadingEnd(1));
		
		// Session start for LogGamePlayTime.
		gamePlayStartTime = System.DateTime.Now;
		Debug.Log("gamePlayStartTime:" + gamePlayStartTime);
		
		initFight();
	}
	
	/// <summary>
	/// Set and cleared by parry messages in CheckUserIsNotMove. While it is true, an empty input
	/// frame does not count as idle.
	/// </summary>
	bool IsParryOn =false;
	
	/// <summary>
	/// Copies the static progress data into chara1 and chara2, clamps it, then adds level bonuses.
	/// For example, LVL_1P 40 becomes 30, and GetAddHP(30), GetAddSP(30) and GetAddATT(30) are
	/// added to player 1's stats.
	/// </summary>
	void initCharacterData()
	{
		int i = 0;
		
		chara1.LVL = LVL_1P;
		chara1.EXP = EXP_1P;
		chara1.MASTER = MASTER_1P;
		chara1.ITEM   = ITEM_1P;
		chara1.SKILL = SKILL_1P;
		
		// Level is clamped to 1..30 before the level bonuses are added.
		if(chara1.LVL > 30)
			chara1.LVL = 30;
		if(chara1.LVL < 1)
			chara1.LVL = 1;
		
		for(i=0;i<3;i++)
		{
			if(chara1.MASTER[i] < 0)
				chara1.MASTER[i] = 0;
			// Each mastery value is held within 0 to g_MaxMasterLevel.
			if(chara1.MASTER[i] > SOLMEZA_GameData.g_MaxMasterLevel)
				chara1.MASTER[i] = SOLMEZA_GameData.g_MaxMasterLevel;
			// Only skill codes 1, 2, 3, 10, 20 and 30 are kept. Any other code becomes 0.
			if(chara1.SKILL[i] != 1 && chara1.SKILL[i] != 2 && chara1.SKILL[i] != 3 &&
				chara1.SKILL[i] != 10 && chara1.SKILL[i] != 20 && chara1.SKILL[i] != 30)
				chara1.SKILL[i] = 0;
			// An item without a comma becomes "0,0", because updateNone splits each item into an
			// id and a count.
			if(chara1.ITEM[i].IndexOf(",") < 0)
				chara1.ITEM[i] = "0,0";
		}
		
		// The bonuses are added to the values the new component already holds.
		chara1.HP += SOLMEZA_GameData.GetAddHP(chara1.LVL);
		chara1.SP += SOLMEZA_GameData.GetAddSP(chara1.LVL);
		chara1.ATT += SOLMEZA_GameData.GetAddATT(chara1.LVL);


		
		// Player 2 goes through the same copy, clamps and bonuses.
		chara2.LVL = LVL_2P;
		chara2.EXP = EXP_2P;
		chara2.MASTER = MASTER_2P;
		chara2.ITEM   = ITEM_2P;
		chara2.SKILL = SKILL_2P;
			
		if(chara2.LVL > 30)
			chara2.LVL = 30;
		if(chara2.LVL < 1)
			chara2.LVL = 1;
		
		for(i=0;i<3;i++)
		{
			if(chara2.MASTER[i] < 0)
				chara2.MASTER[i] = 0;
			if(chara2.MASTER[i] > SOLMEZA_GameData.g_MaxMasterLevel)
				chara2.MASTER[i] = SOLMEZA_GameData.g_MaxMasterLevel;
			if(chara2.SKILL[i] != 1 && chara2.SKILL[i] != 2 && chara2.SKILL[i] != 3 && 
				chara2.SKILL[i] != 10 && chara2.SKILL[i] != 20 && chara2.SKILL[i] != 30)
				chara2.SKILL[i] = 0;
			if(chara2.ITEM[i].IndexOf(",") < 0)
				chara2.ITEM[i] = "0,0";
		}
		
		chara2.HP += SOLMEZA_GameData.GetAddHP(chara2.LVL);
		chara2.SP += SOLMEZA_GameData.GetAddSP(chara2.LVL);
		chara2.ATT += SOLMEZA_GameData.GetAddATT(chara2.LVL);
	}
	
	
	/// <summary>
	/// Prepares one round. It clears the idle-hint state and pre-fight timers, advances fightRound,
	/// resets both fighters, shows the full clock, and turns the fighters to their born rotations
	/// in guard stance. Start, updateRest and updateWinLose call it.
	/// </summary>
	void initFight()
	{
		// Clears the idle-hint tracking so that a demo from the previous round does not carry
		// over.
		PlayerDevIsNotMove = false;
		IsParryOn = false;
		StartShowIntro = false;
		NotRecCommandCount = 0;
		IsNotRecCommand = true;
		
		startTime = 0.0f;
		readyWaitTime = 0.0f;
		readyCountTime = 0.0f;
		readyCount = 3;
		fightWaitTime = 0.0f;
		restTime = 0.0f;
		
		SOLMEZA_SoundProcess.StopAllStateSound();
		
		// The fight clock restarts at zero for every round.
		fightUseTime = 0;
		
		// Each call starts a new round. fightRound must be reset to 0 beforehand when a new match
		// begins.
		fightRound++;
		CurGameRound = fightRound;
		
		// Each fighter resets its own round state.
		player1Process.initFight();
		player2Process.initFight();
		
		// Shows 3:00 with the default fightMaxTime of 180.
		notifyMenuTime(fightMaxTime);
		
		// Only rotation is reset here. Position comes from the walk back in updateLeave, or from
		// updateWinLose for a new match.
		player1Object.transform.rotation = p1BornPoint.rotation;
		player2Object.transform.rotation = p2BornPoint.rotation;
		
		player1Process.setStateAction("FistPosition");
		player2Process.setStateAction("FistPosition");
	}
	
	//function update
	
	void updateNone()
	{
		// Update calls this every frame while in None. checkInput ignores all input in this state,
		// so nothing happens until StartGame sets callGameStart.
		if(callGameStart)
		{
			// The game starts only after StartGame has been called and the intro end animation has
			// finished.
			if(SOLMEZA_IntroProcess.g_IntroObject.GetComponent<SOLMEZA_IntroProcess>().isIntroAnimEnd())
			{
				callGameStart = false;
				
				// Training skips the intro shots and goes straight to Start with the stage camera
				// clip. The other modes show the timer, status and round-light menus and begin the
				// ShowWait intro.
				if(GameMode == TRAINING_PLAY)
				{
					menuTrain.SendMessage("setTrainMenuActive", true);
					menuTrain.SendMessage("notifyStepChange", trainStep);
					startCamera(previewAniName,1,WrapMode.Once);
					GameStep = SOLMEZA_GameState.Start;
				}
				else
				{
					menuTime.SendMessage("setTimeMenuActive", true);
					menuPlayerState.SendMessage("setPlayerStateMenuActive", true);
					menuRoundLight.SendMessage("setRoundLightMenuActive", true);
					GameStep = SOLMEZA_GameState.ShowWait;
				}
				// The skill and item menu is prepared only in one-player and online play, for
				// whichever fighter is the local type 1 player.
				if(GameMode == ONLINE_PLAY||GameMode == ONE_PLAY)
				{
					if(SOLMEZA_GlobalProcess.g_OpenItem == true)
					{
						menuSkillItem.SendMessage("setSkillItemMenuActive", true);
					}
					SOLMEZA_CharacterData tem = null;
					if(player1Process.getPlayerType() == 1)
					{
						tem = chara1;
					}
					else if(player2Process.getPlayerType() == 1)
					{
						tem = chara2;
					}
					
					// With no local player of type 1, the skill and item menu is left
					// uninitialised.
					if(tem == null)
						return;
					
					// Each item string is split into id and count. initCharacterData guarantees a
					// comma, so both parts exist, and "3,2" gives id 3 and count 2.
					int[] itemId=new int[3]{0,0,0};
					int[] itemNum=new int[3]{0,0,0};
					
					for(int i = 0; i < 3; ++i)
					{
						string[] temStr = tem.ITEM[i].Split(",".ToCharArray());
						itemId[i]= int.Parse(temStr[0]);
						itemNum[i] = int.Parse(temStr[1]);
					}
					
					menuSkillItem.GetComponent<SOLMEZA_SkillItemMenuProcess>().initList(tem.SKILL[0],tem.SKILL[1],tem.SKILL[2],itemId[0],itemId[1],itemId[2]);
				
					menuSkillItem.GetComponent<SOLMEZA_SkillItemMenuProcess>().initItemNum(itemNum[0],itemNum[1],itemNum[2]);
				
				}
			}
		}
	}
	
	void updateShowWait()
	{
		// After half a second, the stage clip stops and player 1's intro shot begins. The camera
		// jumps to the shot's start pose, and updateShow eases it toward the end pose.
		showWaitTime += Time.deltaTime;
		if(showWaitTime >= 0.5f)
		{
			camMain.animation.Stop(camMain.animation.clip.name);
			GameStep = SOLMEZA_GameState.Show;
			cameraMoveStart = player1Camera.getShowCameraMoveStart();
			cameraMoveEnd = player1Camera.getShowCameraMoveEnd();
			cameraLookStart = player1Camera.getShowCameraLookStart();
			cameraLookEnd = player1Camera.getShowCameraLookEnd();
			camMain.transform.position = cameraMoveStart;
			camMain.transform.LookAt(cameraLookStart);
			player1Process.playAction("Show");
		}
	}
	
	void updateShow()
	{
		// Two shots of 3 seconds each, player 1 then player 2. After the second shot the
		// round-start clip plays and the state moves to Start.
		if(showStep == 1)
		{
			showTime += Time.deltaTime;
			if(showTime >= 3.0f)
			{
				showStep = 2;
				showTime = 0.0f;
				cameraMoveStart = player2Camera.getShowCameraMoveStart();
				cameraMoveEnd = player2Camera.getShowCameraMoveEnd();
				cameraLookStart = player2Camera.getShowCameraLookStart();
				cameraLookEnd = player2Camera.getShowCameraLookEnd();
				camMain.transform.position = cameraMoveStart;
				camMain.transform.LookAt(cameraLookStart);
				player2Process.playAction("Show");
			}
		}
		else
		{
			showTime += Time.deltaTime;
			if(showTime >= 3.0f)
			{
				startCamera(previewAniName,1,WrapMode.Once);
				GameStep = SOLMEZA_GameState.Start;
				
				// In a series, the match number is announced here. With GameRound 3, match 2 plays
				// round_2 and match 3 plays finalround.
				if(GameRound != 1)
				{
					if(gameRound > 1 && gameRound == GameRound)
					{
						SOLMEZA_SoundProcess.PlaySound("finalround");
					}
					else
					{
						SOLMEZA_SoundProcess.PlaySound("round_"+gameRound);
					}
					
					menuRound.SendMessage("playRoundMenu", gameRound);
				}
			}
		}
		
		// Runs in both shot phases, easing the camera toward the current shot's end pose.
		updateMainCamera();
	}
	
	void updateStart()
	{
		// 1.5 seconds into Start, the round is announced for single-match games and both fighters
		// begin walking in.
		startTime += Time.deltaTime;
		if(startTime >= 1.5f)
		{
			if(GameRound == 1)
			{
				// Announcements use fightRound only for single-match games. Multi-match games
				// announce gameRound in updateShow and updateWinLose instead.
				if(fightRound == fightMaxRound)
				{
					SOLMEZA_SoundProcess.PlaySound("finalround");
				}
				else
				{
					SOLMEZA_SoundProcess.PlaySound("round_"+fightRound);
				}
				
				menuRound.SendMessage("playRoundMenu", fightRound);
			}
			
			GameStep = SOLMEZA_GameState.Enter;
			player1Process.setStateAction("EnterGround");
			player2Process.setStateAction("EnterGround");
		}
	}
	
	void updateEnter()
	{
		// Both fighters walk at autoWalkSpeed. The state ends only when both are within 0.01 of
		// their fight points, and then both are snapped exactly onto them.
		player1Object.transform.position = Vector3.MoveTowards(player1Object.transform.position, p1FightPoint.position, autoWalkSpeed*Time.deltaTime);
		player2Object.transform.position = Vector3.MoveTowards(player2Object.transform.position, p2FightPoint.position, autoWalkSpeed*Time.deltaTime);
		
		if(Vector3.Distance(player1Object.transform.position, p1FightPoint.position) <= 0.01f && Vector3.Distance(player2Object.transform.position, p2FightPoint.position) <= 0.01f)
		{
			player1Object.transform.position = p1FightPoint.position;
			player2Object.transform.position = p2FightPoint.position;
			
			GameStep = SOLMEZA_GameState.ReadyWait;
			
			player1Process.setAction("Provoke");
			player2Process.setAction("Provoke");
			
			// Hands the view from the main camera to the player cameras at the end of the walk-in.
			stopCamera();
		}
	}
	
	void updateReadyWait()
	{
		// After 1.5 seconds, the start animation and the first count sound, Count_3, play.
		readyWaitTime += Time.deltaTime;
		if(readyWaitTime >= 1.5f)
		{
			GameStep = SOLMEZA_GameState.ReadyCount;
			menuStartFight.SendMessage("playStartFightAnim");
			SOLMEZA_SoundProcess.PlaySound("Count_"+readyCount);
		}
	}
	
	void updateReadyCount()
	{
		readyCountTime += Time.deltaTime;
		if(readyCountTime >= 1.0f)
		{
			readyCountTime = 0.0f;
			// Count starts at 3, so the sounds are Count_3, Count_2, Count_1, and the round begins
			// when it reaches 0.
			readyCount--;
			if(readyCount == 0)
			{
				// HP and AP are read at count 0 and passed to ProcessRoundStart, which sets both
				// fighters from them. Online, the host also sends these values to its peer.
				int hp1 = player1Process.getNowHP();
				int ap1 = player1Process.getNowAP();
				int hp2 = player2Process.getNowHP();
				int ap2 = player2Process.getNowAP();
				
				if(GameMode == ONLINE_PLAY)
				{
					// In network play only the host decides the round start and sends HP/AP.
					// Clients wait in NetWait for that message.
					if(Game_CommonDefine.IsHost())
					{
						//Host control
						ProcessRoundStart(hp1, ap1, hp2, ap2);
						NetLogic.sendRoundStart(hp1, ap1, hp2, ap2);
					}
					else if(Game_CommonDefine.IsClient())
					{
						//Client wait
						GameStep = SOLMEZA_GameState.NetWait;
						netWaitTime = 0.0f;
					}
				}
				else
				{
					ProcessRoundStart(hp1, ap1, hp2, ap2);
				}
			}
			else
			{
				SOLMEZA_SoundProcess.PlaySound("Count_"+readyCount);
			}
		}
	}
	
	void updateFightWait()
	{
		// The fight proper starts 1.8 seconds after FightWait begins. In training, every time this
		// wait ends nextStep runs, so the first fight begins lesson 1.
		fightWaitTime += Time.deltaTime;
		if(fightWaitTime >= 1.8f)
		{
			if(GameMode == TRAINING_PLAY)
			{
				nextStep();
			}
			
			GameStep = SOLMEZA_GameState.Fight;
			
			// Input queued during the countdown is dropped so that it does not act at the start of
			// the fight.
			SOLMEZA_GlobalProcess.ClearFifoMsg();
			//input control
			player1Process.enterFight();
			player2Process.enterFight();
		}
	}
	
	void updateFight()
	{
		float realTime = Time.time;
		
		// Training (mode 3) has no clock. In other modes the counter ticks once per fightPowerTime
		// of game time, 1 second by default, independent of frame rate.
		if(GameMode != TRAINING_PLAY)
		if(realTime >= fightLastTime + fightPowerTime)
		{
			fightLastTime = realTime;
			fightUseTime++;
			
			notifyMenuTime(fightMaxTime - fightUseTime);
			
			// The clamp keeps the value at fightMaxTime, so the displayed time left stays at 0
			// when the round ends.
			if(fightUseTime >= fightMaxTime)
			{
				fightUseTime = fightMaxTime;
				notifyRoundOver();
				return;
			}
		}

		// Fighter logic is advanced from here during Fight and from updateFallCount during the
		// count.
		player1Process.ManualUpdate();
		player2Process.ManualUpdate();
	
		// Checks run player 2 before player 1, after both have updated. Keep this order if results
		// depend on who is checked first.
		player2Process.ManualCheck();
		player1Process.ManualCheck();
		
		if(GameMode == TRAINING_PLAY)
		{
			updateTrain();
		}
		
		// A pending pair move is applied after both fighters have updated and been checked.
		updateMovePlayer();
	}
	
	/// <summary>
	/// Called when the fight clock runs out.
	/// </summary>
	void notifyRoundOver()
	{
		// Rounds end on time until fightMaxRound. In the last round the higher HP wins, and equal
		// HP yields 0, a draw.
		if(fightRound < fightMaxRound)
		{
			if(GameMode == ONLINE_PLAY)
			{
				if(Game_CommonDefine.IsHost())
				{
					ProcessRoundOver();
					NetLogic.sendRoundOver();
				}
				else if(Game_CommonDefine.IsClient())
				{
					GameStep = SOLMEZA_GameState.NetWait;
				    netWaitTime = 0.0f;
				}
			}
			else
			{
				ProcessRoundOver();
			}
		}
		else
		{
			// For example, HP 40 against 55 gives win 2, and 55 against 55 gives 0.
			int win = 0;
			if(player1Process.getNowHP() > player2Process.getNowHP())
				win = 1;
			else if(player1Process.getNowHP() < player2Process.getNowHP())
				win = 2;
			notifyGameOver(win);
		}
	}
	
	/// <summary>
	/// Entered through PlayerFall, which records FallPlayer.
	/// </summary>
	void updateFall()
	{
		// Waits until both players' current actions have finished before judging the knockdown.
		if(Time.time > player1Process.getNextActionTime() && Time.time > player2Process.getNextActionTime())
		{
			// A fallen player with 0 HP loses at once. Otherwise the 10-count starts.
			if(FallPlayer == 1 && player1Process.getNowHP() == 0)
			{
				notifyGameOver(2);
			}
			else if(FallPlayer == 2 && player2Process.getNowHP() == 0)
			{
				notifyGameOver(1);
			}
			else
			{
				GameStep = SOLMEZA_GameState.FallCount;
				fallCountTime = 0;
				fallCount = 1;
				menuCountDown.SendMessage("playCountDownMenu", fallCount);
				SOLMEZA_SoundProcess.PlaySound("Count_"+fallCount);
			}
		}
	}
	
	/// <summary>
	/// Fighters keep updating during the count, and checkInput still accepts moves in FallCount, so
	/// input reaches them while the count runs.
	/// </summary>
	void updateFallCount()
	{
		fallCountTime += Time.deltaTime;
		player1Process.ManualUpdate();
		player2Process.ManualUpdate();
		
		// fallCount is 1 on entry, 2 after one second, and reaches 10 after nine seconds.
		if(fallCountTime >= 1.0f)
		{
			fallCountTime = 0.0f;
			fallCount++;
			
			// The count shows 1 through 9, one per second. Reaching 10 loses the match for the
			// fallen player, unless StandUp is entered first.
			if(fallCount == 10)
			{
				if(FallPlayer == 1)
				{
					notifyGameOver(2);
				}
				else
				{
					notifyGameOver(1);
				}
			}
			else
			{
				menuCountDown.SendMessage("playCountDownMenu", fallCount);
				SOLMEZA_SoundProcess.PlaySound("Count_"+fallCount);
			}
		}
	}
	
	/// <summary>
	/// Once both actions have finished, the fighters return to guard and the fight resumes through
	/// FightWait, as it does after the ready count.
	/// </summary>
	void updateStandUp()
	{
		if(Time.time > player1Process.getNextActionTime() && Time.time > player2Process.getNextActionTime())
		{
			SOLMEZA_SoundProcess.PlaySoundList("fight,round_start");
			GameStep = SOLMEZA_GameState.FightWait;
			fightWaitTime = 0.0f;
			player1Process.setStateAction("FistPosition");
			player2Process.setStateAction("FistPosition");
		}
	}
	
	/// <summary>
	/// Eases the main camera toward cameraMoveEnd with SmoothDamp and turns it toward
	/// cameraLookEnd. The Slerp factor of deltaTime × 3 closes a fixed share of the remaining angle
	/// each frame.
	/// </summary>
	void updateMainCamera()
	{
		camMain.transform.position = Vector3.SmoothDamp(camMain.transform.position,cameraMoveEnd,ref cameraVelocity, cameraSmoothTime);
		Quaternion moveCameraRot = Quaternion.LookRotation(cameraLookEnd - camMain.transform.position);
		camMain.transform.rotation = Quaternion.Slerp (camMain.transform.rotation, moveCameraRot, Time.deltaTime * 3);
	}
	
	/// <summary>
	/// Waits for the result animation, then either ends the series or resets everything for the
	/// next match.
	/// </summary>
	void updateWinLose()
	{
		updateMainCamera();
		
		if(menuWinLose.GetComponent<SOLMEZA_WinLoseMenuProcess>().isWinLoseAnimEnd())
		{
			bool win = false;
			int p1Win = 0;
			int p2Win = 0;
			for(int i=0;i<MaxGameRound;i++)
			{
				if(player1Win[i])
					p1Win++;
				if(player2Win[i])
					p2Win++;
			}
			
			
			// Rounds needed to take the match are a majority of GameRound: 3 gives (3+1)/2 = 2
			// wins, 5 gives 3, 1 gives 1. A draw marks both players as winners of that round, so
			// it counts toward both totals.
			if(p1Win == (GameRound + 1) / 2)
				win = true;
			else if(p2Win == (GameRound + 1) / 2)
				win = true;
			
			// A draw advances the match counter by two instead of one. With GameRound 3, a draw in
			// match 1 jumps straight to match 3.
			gameRound++;
			if(WinPlayer == 0)
				gameRound++;

			// The series ends when the match counter passes GameRound or a player already holds
			// the majority.
			if(gameRound > GameRound || win)
			{
				// Uses the same input routing and menu as a pause. Because IsGameOver is now set,
				// PauseGame can no longer close the menu.
				IsGamePause = false;
				IsGameOver = true;
				GameStep = SOLMEZA_GameState.Over;
				
				SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
				SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
				menuPauseOver.SendMessage("setMenuActive", true);
			}
			else
			{
				// fightRound is reset to 0 because initFight increments it, so the new match
				// starts at round 1.
				fightRound = 0;
				
				// FightLogic and both fighters return to their start poses. exitFight,
				// initGameRound and initFight then reset the fighters for a fresh match.
				FightLogic.transform.position = startFightPosition;
				FightLogic.transform.rotation = startFightRotation;
				
				player1Object.transform.position = p1BornPoint.position;
				player2Object.transform.position = p2BornPoint.position;
				
				player1Process.exitFight();
				player2Process.exitFight();
				
				player1Process.initGameRound();
				player2Process.initGameRound();
				
				menuPlayerState.SendMessage("clearPlayerState");
				
				initFight();
	
				startCamera(previewAniName,1,WrapMode.Once);

				// The next match starts at Start with the round-start clip and its number
				// announced.
				GameStep = SOLMEZA_GameState.Start;
				if(GameRound != 1)
				{
					if(gameRound > 1 && gameRound == GameRound)
					{
						SOLMEZA_SoundProcess.PlaySound("finalround");
					}
					else
					{
						SOLMEZA_SoundProcess.PlaySound("round_"+gameRound);
					}
					menuRound.SendMessage("playRoundMenu", gameRound);
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps easing the win camera. Input in this state only works the over menu.
	/// </summary>
	void updateOver()
	{		
		updateMainCamera();
	}
	
	/// <summary>
	/// Begins the walk-out after a time-out round, once both fighters' current actions have
	/// finished.
	/// </summary>
	void updateLeaveWait()
	{
		if(Time.time > player1Process.getNextActionTime() && Time.time > player2Process.getNextActionTime())
		{
			// Each player is turned to face the other's fight point, which makes them walk back
			// out.
			player1Object.transform.rotation = p2FightPoint.rotation;
			player2Object.transform.rotation = p1FightPoint.rotation;
			
			GameStep = SOLMEZA_GameState.Leave;
			
			cam1P.transform.position = camMain.transform.position;
			cam1P.transform.rotation = camMain.transform.rotation;
			
			cam2P.transform.position = camMain.transform.position;
			cam2P.transform.rotation = camMain.transform.rotation;
			
			FightLogic.transform.position = startFightPosition;
			FightLogic.transform.rotation = startFightRotation;
			
			player1Process.exitFight();
			player2Process.exitFight();
			player1Process.setStateAction("OutGround");
			player2Process.setStateAction("OutGround");
			
			menuPlayerState.SendMessage("clearPlayerState");
		}
	}
	
	void updateLeave()
	{
		// Mirrors updateEnter toward the born points. When both fighters arrive they play Sleep,
		// and Rest begins.
		player1Object.transform.position = Vector3.MoveTowards(player1Object.transform.position, p1BornPoint.position, autoWalkSpeed*Time.deltaTime);
		player2Object.transform.position = Vector3.MoveTowards(player2Object.transform.position, p2BornPoint.position, autoWalkSpeed*Time.deltaTime);
		if(Vector3.Distance(player1Object.transform.position, p1BornPoint.position) <= 0.01f && Vector3.Distance(player2Object.transform.position, p2BornPoint.position) <= 0.01f)
		{
			player1Object.transform.position = p1BornPoint.position;
			player2Object.transform.position = p2BornPoint.position;
			
			GameStep = SOLMEZA_GameState.Rest;
			player1Process.playAction("Sleep");
			player2Process.playAction("Sleep");
		}
	}
	
	void updateRest()
	{
		// After two seconds of rest, the next round starts the same way as the first, with the
		// stage clip and the Start state.
		restTime += Time.deltaTime;
		if(restTime >= 2.0f)
		{
			initFight();
			
			startCamera(previewAniName,1,WrapMode.Once);
			
			GameStep = SOLMEZA_GameState.Start;
		}
	}
	
	/// <summary>
	/// A client waits here for the host's decision. The static Process methods set GameStep, which
	/// ends the wait.
	/// </summary>
	void updateNetWait()
	{
		netWaitTime += Time.deltaTime;
		// If the host's message does not arrive within 9 seconds, the client disconnects.
		if(netWaitTime >= 9.0f)
		{
			// Resetting the timer keeps the disconnect from repeating on every following frame.
			netWaitTime = 0.0f;
			Network.Disconnect();
			MasterServer.UnregisterHost();	
		}
	}
	
	/// <summary>
	/// Per-frame driver. Loading stops everything, input is read next, offline pause stops the
	/// rest, then the handler for GameStep runs, followed by each fighter's red-screen update.
	/// </summary>
	void Update()
	{
		if(SOLMEZA_LoadingProcess.IsLoading())
			return;
		if(SOLMEZA_GlobalProcess.g_IsLoadGame)
			return;
		
		// Input is read before the pause check so the pause menu can still be driven while paused.
		checkInput();
		
		if(GameMode != ONLINE_PLAY)
		{
			// Losing the offline connection forces a pause once. The !IsGamePause test keeps it
			// from toggling back every frame.
			if(SOLMEZA_OffLine.g_ConnectState == -1 && GameStep != SOLMEZA_GameState.None && !IsGamePause)
				PauseGame();
			
		}
		
		if(GameMode != ONLINE_PLAY)
		{
			// Network matches keep updating while paused, because PauseGame also leaves timeScale
			// alone there.
			if(IsGamePause)
				return;
		}
		
		switch(GameStep)
		{
		case SOLMEZA_GameState.None:
			updateNone();
			break;
		case SOLMEZA_GameState.ShowWait:
			updateShowWait();
			break;
		case SOLMEZA_GameState.Show:
			updateShow();
			break;
		case SOLMEZA_GameState.Start:
			updateStart();
			break;
		case SOLMEZA_GameState.Enter:
			updateEnter();
			break;
		case SOLMEZA_GameState.ReadyWait:
			updateReadyWait();
			break;
		case SOLMEZA_GameState.ReadyCount:
			updateReadyCount();
			break;
		case SOLMEZA_GameState.FightWait:
			updateFightWait();
			break;
		case SOLMEZA_GameState.Fight:
			updateFight();
			break;
		case SOLMEZA_GameState.Fall:
			updateFall();
			break;
		case SOLMEZA_GameState.FallCount:
			updateFallCount();
			break;
		case SOLMEZA_GameState.StandUp:
			updateStandUp();
			break;
		case SOLMEZA_GameState.WinLose:
			updateWinLose();
			break;
		// Entering Over hides the punch and shake hint figures every frame, then keeps the win
		// camera moving.
		case SOLMEZA_GameState.Over:
			introPeopleFight.SetActiveRecursively(false);
			introPeopleShakeHand.SetActiveRecursively(false);
			introPeopleShakeHand_2.SetActiveRecursively(false);
			updateOver();
			break;
		case SOLMEZA_GameState.LeaveWait:
			updateLeaveWait();
			break;
		case SOLMEZA_GameState.Leave:
			updateLeave();
			break;
		case SOLMEZA_GameState.Rest:
			updateRest();
			break;
		case SOLMEZA_GameState.NetWait:
			updateNetWait();
			break;
		}
		
		player1Process.updateRedScreen();
		player2Process.updateRedScreen();
	}
	
	/// <summary>
	/// Stores the latest pad message for player 1. A newer message overwrites one that has not been
	/// read yet.
	/// </summary>
	void setPadInputMsg1P(string msg)
	{
		// In Fifo scene 3 a left or right jab from the touch pad is turned into a shake command.
		// Anything else passes through unchanged.
		if(SOLMEZA_GlobalProcess.GetFifoScene(1) == 3)
		{
			if(msg == "1P_PunchJab:Left" || msg == "1P_PunchJab:Right")
			{
				padInputMsg1P = "1P_Shake:1";
				return;
			}
		}
		
		padInputMsg1P = msg;
	}
	
	/// <summary>
	/// Same as setPadInputMsg1P for player 2, using Fifo scene 2.
	/// </summary>
	void setPadInputMsg2P(string msg)
	{
		if(SOLMEZA_GlobalProcess.GetFifoScene(2) == 3)
		{
			if(msg == "2P_PunchJab:Left" || msg == "2P_PunchJab:Right")
			{
				padInputMsg2P = "2P_Shake:1";
				return;
			}
		}
		
		padInputMsg2P = msg;
	}
	
	string getPadInputMsg1P()
	{
		// Reading consumes the message: it is cleared and the touch pad is reset, so each touch is
		// handled once.
		string msg = padInputMsg1P;
		if(msg != string.Empty)
		{
			padInputMsg1P = string.Empty;
			if(padInputMenu1P)
				padInputMenu1P.SendMessage("resetTouch");
		}
		
		return msg;
	}
	
	/// <summary>
	/// Same as getPadInputMsg1P for player 2.
	/// </summary>
	string getPadInputMsg2P()
	{
		string msg = padInputMsg2P;
		if(msg != string.Empty)
		{
			padInputMsg2P = string.Empty;
			if(padInputMenu2P)
				padInputMenu2P.SendMessage("resetTouch");
		}
		
		return msg;
	}
	
	/// <summary>
	/// Returns a shake picture for a controller device. Index 1 selects ControlDevice1 and any
	/// other index ControlDevice2. With device 2 on frame 3, the name is device2-shake-3.
	/// </summary>
	Texture2D getActionPicture(int index)
	{
		if(index == 1)
			index = SOLMEZA_GameFifo.ControlDevice1;
		else
			index = SOLMEZA_GameFifo.ControlDevice2;
		
		// Advances through frames 0..5, one every 0.05 seconds, by real time.
		if(Time.time >= changePicTime)
		{
			changePicStep++;
			if(changePicStep > 5)
				changePicStep = 0;
			// changePicTime is shared by all callers, so two callers in one frame see the same
			// frame.
			changePicTime = Time.time+0.05f;
		}
			
		string uniName = "device"+index+"-shake-"+changePicStep;
		return SOLMEZA_GUIProcess.GetPicture(uniName);
	}
	
	/// <summary>
	/// Public entry that clears the loading screen and plays the intro end animation. updateNone
	/// then waits for that animation before leaving None. In one-player play it also counts the
	/// login, the chosen character and the difficulty for achievements.
	/// </summary>
	public static void StartGame()
	{
		SOLMEZA_LoadingProcess.LoadingClear();
		
		SOLMEZA_IntroProcess.g_IntroObject.SetActiveRecursively(true);
		SOLMEZA_IntroProcess.g_IntroObject.SendMessage("playIntroEndAnim");
		
		callGameStart = true;
		if(GameMode == ONE_PLAY)
		{
			AchievementManager.AddVarCount("logingame   1",1);
			AchievementManager.AddVarCount("logingame",1);
			//角色统计
			if(Game1P == 1)
			{
				AchievementManager.AddVarCount("CharacterA", 1);
			}
			else if(Game1P == 2)
			{
				AchievementManager.AddVarCount("CharacterB", 1);
			}
			else if(Game1P == 3)
			{
				AchievementManager.AddVarCount("CharacterC", 1);
			}
			
			//游戏难度统计
			if(GameLevel == 1)
			{
				AchievementManager.AddVarCount("eazy mode 1", 1);
			}
			else if(GameLevel == 2)
			{
				AchievementManager.AddVarCount("nomal mode 1", 1);
			}
			else if(GameLevel == 3)
			{
				AchievementManager.AddVarCount("hard mode 1", 1);
			}
		}
		
		MAchivementUIManager.GetSingleAchievement();	
		
	}
	
	/// <summary>
	/// Toggles pause. It is called from the menu keys in checkInput and from Update when the
	/// offline connection is lost.
	/// </summary>
	public static void PauseGame()
	{
		// Once the match is over, pause can no longer be toggled, so the over menu stays up.
		if(IsGameOver)
			return;
		
		
		IsGamePause = !IsGamePause;
		// In network mode the simulation is not frozen. Only the menu and input scene change,
		// since peers keep running.
		if(GameMode != ONLINE_PLAY)
		{
			if(IsGamePause)
			{
				Time.timeScale = 0;
			}
			else
			{
		 		Time.timeScale = 1;
			}
		}

		SOLMEZA_GlobalProcess.ClearFifoMsg();
				
		// Fifo scene 1 routes controller input to the menu. Scene 0 on resume returns it to the
		// fight.
		if(IsGamePause)
		{
			SOLMEZA_SoundProcess.PlaySound("MenuConform");
			SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
			SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
			menuPauseOver.SendMessage ("setMenuActive", true);
			Debug.Log("game pause+++++++++++++++++++++");
			// A running shake hint figure is stopped and hidden so it does not stay on screen
			// behind the menu.
			if(GameMode == ONE_PLAY)
			{
				if(introPeopleShakeHand.animation.isPlaying)
				{
					introPeopleShakeHand.animation.Stop();
					introPeopleShakeHand.SetActiveRecursively(false);
				}
			}
			else if(GameMode == VERSUS_PLAY)
			{
				if(introPeopleShakeHand.animation.isPlaying)
				{
					introPeopleShakeHand.animation.Stop();
					introPeopleShakeHand.SetActiveRecursively(false);
					
				}
				if(introPeopleShakeHand_2.animation.isPlaying)
				{
					introPeopleShakeHand_2.animation.Stop();
					introPeopleShakeHand_2.SetActiveRecursively(false);
					
				}
			}
		}
		else 
		{
			SOLMEZA_SoundProcess.PlaySound("MenuBack");
			SOLMEZA_GlobalProcess.SetFifoScene(1, 0);
			SOLMEZA_GlobalProcess.SetFifoScene(2, 0);
			menuPauseOver.SendMessage ("setMenuActive", false);
		}		
	}
	
	/// <summary>
	/// Online, leaving only disconnects and unregisters the host. Offline, the session time is
	/// logged if the game was paused, then the main menu is loaded.
	/// </summary>
	void leaveGame()
	{
		if(GameMode == ONLINE_PLAY)
		{
			Network.Disconnect();
			MasterServer.UnregisterHost();
		}
		else
		{
			if(IsGamePause)
				LogGamePlayTime();
			
			SOLMEZA_GlobalProcess.ReturnMainMenu(false);
		}
	}
	
	/// <summary>
	/// Online, only the host or a special client sends a restart request, and other peers do
	/// nothing here. Offline, the session time is logged if paused and the level is reloaded.
	/// </summary>
	void restartGame()
	{
		if(GameMode == ONLINE_PLAY)
		{
			if(Game_CommonDefine.IsHost() || Game_CommonDefine.IsSpecialClient())
			{
				NetLogic.sendGameRestart();
			}
		}
		else
		{
			if(IsGamePause)
				LogGamePlayTime();
			
			StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
		}
	}
	
	/// <summary>
	/// Same split as the round start and round end: the host decides and sends, a client waits in
	/// NetWait, and offline play decides at once.
	/// </summary>
	void notifyGameOver(int win)
	{
		if(GameMode == ONLINE_PLAY)
		{
			if(Game_CommonDefine.IsHost())
			{
				ProcessGameOver(win);
				NetLogic.sendGameOver(win);
			}
			else if(Game_CommonDefine.IsClient())
			{
				GameStep = SOLMEZA_GameState.NetWait;
				netWaitTime = 0.0f;
			}
		}
		else
		{
			ProcessGameOver(win);
		}
	}
	
	/// <summary>
	/// Sets both fighters from the agreed HP and AP, announces the round and moves to FightWait
	/// with both in guard.
	/// </summary>
	public static void ProcessRoundStart(int hp1, int ap1, int hp2, int ap2)
	{
		player1Process.initNetFightVal(hp1, ap1);
		player2Process.initNetFightVal(hp2, ap2);
		
		SOLMEZA_SoundProcess.PlaySoundList("fight,round_start");
		GameStep = SOLMEZA_GameState.FightWait;
		player1Process.setStateAction("FistPosition");
		player2Process.setStateAction("FistPosition");
	}
	
	/// <summary>
	/// Shows the time-out result and moves to LeaveWait, which starts the walk-out once both
	/// actions end.
	/// </summary>
	public static void ProcessRoundOver()
	{
		GameStep = SOLMEZA_GameState.LeaveWait;
		menuResult.SendMessage("showResultAnim", 1);
	}
	
	/// <summary>
	/// Entry for a knockdown of fighter id, 1 or 2. It stops any pair move, clears special states
	/// on both fighters, clears item state only on the fallen one, and moves to Fall.
	/// </summary>
	public static void PlayerFall(int id)
	{
		menuWinLose.SendMessage("showResultAnim", 2);
		StopMove();
		
		GameStep = SOLMEZA_GameState.Fall;
		FallPlayer = id;
		
		player1Process.clearSpecialState();
		player2Process.clearSpecialState();
		
		if(FallPlayer == 1)
			player1Process.clearItemState();
		else
			player2Process.clearItemState();
	}
	
	/// <summary>
	/// Applies a match result of 0, 1 or 2. It sets WinPlayer, moves to WinLose, frames the winner
	/// on the main camera (player 1 on a draw), picks the result animation, and marks the win
	/// arrays and round lights.
	/// </summary>
	public static void ProcessGameOver(int win)
	{
		SOLMEZA_SoundProcess.StopAllStateSound();
		
		// For a single-match game the result ends everything here. Otherwise updateWinLose decides
		// after the result animation.
		if(GameRound == 1)
		{
			IsGamePause = false;
			IsGameOver = true;
		}
		
		WinPlayer = win;
		GameStep = SOLMEZA_GameState.WinLose;
		
		if(SOLMEZA_GlobalProcess.g_UseAchivement)
		{
			CheckAchivement();
		}
		
		if(WinPlayer == 2)
		{
			cameraMoveStart = player2Camera.getWinCameraMoveStart();
			cameraMoveEnd = player2Camera.getWinCameraMoveEnd();
			cameraLookStart = player2Camera.getWinCameraLookStart();
			cameraLookEnd = player2Camera.getWinCameraLookEnd();
		}
		else
		{
			cameraMoveStart = player1Camera.getWinCameraMoveStart();
			cameraMoveEnd = player1Camera.getWinCameraMoveEnd();
			cameraLookStart = player1Camera.getWinCameraLookStart();
			cameraLookEnd = player1Camera.getWinCameraLookEnd();
		}
		
		camMain.transform.position = cameraMoveStart;
		camMain.transform.LookAt(cameraLookStart);
		
		camMain.camera.enabled = true;
		cam1P.camera.enabled = false;
		cam2P.camera.enabled = false;
		
		// WinPlayer 0 is a draw: both pant and both round lights are added.
		if(WinPlayer == 0)
		{
			player1Process.playAction("Pant");
			player2Process.playAction("Pant");
			menuResult.SendMessage("showResultAnim", 7);
		}
		else if(WinPlayer == 1)
		{
			// The result animation depends on who won and who is watching. One-player uses 3 for a
			// player 1 win and 4 for a loss, versus uses 5 and 6, and online uses 3 when the local
			// seat's fighter wins and 4 when it loses.
			player1Process.setAction("GameOver");
			if(GameMode == ONE_PLAY)
			{
				menuWinLose.SendMessage("showResultAnim", 3);
			}
			else if(GameMode == VERSUS_PLAY)
			{
				menuWinLose.SendMessage("showResultAnim", 5);
			}
			else if(GameMode == ONLINE_PLAY)
			{
				if(SOLMEZA_NetProcess.g_SeatIndex == 1 || SOLMEZA_NetProcess.g_SeatIndex == 0)
					menuWinLose.SendMessage("showResultAnim", 3);
				else if(SOLMEZA_NetProcess.g_SeatIndex == 2)
					menuWinLose.SendMessage("showResultAnim", 4);
			}
		}
		else if(WinPlayer == 2)
		{
			player2Process.setAction("GameOver");
			if(GameMode == ONE_PLAY)
			{
				menuWinLose.SendMessage("showResultAnim", 4);
			}
			else if(GameMode == VERSUS_PLAY)
			{
				menuWinLose.SendMessage("showResultAnim", 6);
			}
			else if(GameMode == ONLINE_PLAY)
			{
				if(SOLMEZA_NetProcess.g_SeatIndex == 2)
					menuWinLose.SendMessage("showResultAnim", 3);
				else if(SOLMEZA_NetProcess.g_SeatIndex == 1 || SOLMEZA_NetProcess.g_SeatIndex == 0)
					menuWinLose.SendMessage("showResultAnim", 4);
			}
		}
		
		if(WinPlayer == 0)
		{
			// gameRound is 1-based here and indexes the win arrays, so it must stay within
			// 1..MaxGameRound when this runs. Awake clamps GameRound to MaxGameRound for that
			// reason.
			player1Win[gameRound-1] = true;
			player2Win[gameRound-1] = true;
			menuRoundLight.SendMessage("addLight", true);
			menuRoundLight.SendMessage("addLight", false);
		}
		else if(WinPlayer == 1)
		{
			player1Win[gameRound-1] = true;
			menuRoundLight.SendMessage("addLight", true);
		}
		else
		{
			player2Win[gameRound-1] = true;
			menuRoundLight.SendMessage("addLight", false);
		}
	}
	
	/// <summary>
	/// Gathers both fighters' HP, SP, AP, YUN and DAO values and sends all ten through NetLogic,
	/// player 1 first.
	/// </summary>
	public static void SendFightVal()
	{
		int hp1 = player1Process.getNowHP();
		int sp1 = player1Process.getNowSP();
		int ap1 = player1Process.getNowAP();
		int yun1 = player1Process.getNowYUN();
		int dao1 = player1Process.getNowDAO();
		
		int hp2 = player2Process.getNowHP();
		int sp2 = player2Process.getNowSP();
		int ap2 = player2Process.getNowAP();
		int yun2 = player2Process.getNowYUN();
		int dao2 = player2Process.getNowDAO();
		
		NetLogic.sendFightVal(hp1, sp1, ap1, yun1, dao1, hp2, sp2, ap2, yun2, dao2);
	}
	
	/// <summary>
	/// Applies ten values in the same order SendFightVal sends them, five per fighter.
	/// </summary>
	public static void SyncFightVal(int hp1, int sp1, int ap1, int yun1, int dao1, int hp2, int sp2, int ap2, int yun2, int dao2)
	{
		player1Process.receiveNetFightVal(hp1, sp1, ap1, yun1, dao1);
		player2Process.receiveNetFightVal(hp2, sp2, ap2, yun2, dao2);
	}
	
	/// <summary>
	/// Overwrites the local fight clock. The display changes at the next clock tick in updateFight.
	/// </summary>
	public static void SyncFightTime(int time)
	{
		fightUseTime = time;
	}
	
	/// <summary>
	/// Example: a forward move requested 0.5 seconds before player 1's action ends, with time 1,
	/// moves 0.05 per second for 0.5 seconds, then 1.0 per second for one second, then stops.
	/// </summary>
	void updateMovePlayer()
	{
		if(fightMoveType == 0)
			return;
		
		// The whole pair moves by moving their shared parent FightLogic. Both fighters shift
		// together and keep their spacing.
		if(Time.time >= fightMoveTime2)
		{
			StopMove();
			return;
		}
		
		float moveSpeed = 0;
		float rotateSpeed = 0;
		if(Time.time <= fightMoveTime1)
		{
			moveSpeed = fightMoveSpeed1;
			rotateSpeed = fightRotateSpeed1;
		}
		else
		{
			moveSpeed = fightMoveSpeed2;
			rotateSpeed = fightRotateSpeed2;
		}
		
		Vector3 newPosition = Vector3.zero;
		// TransformPoint turns the local step into a world position, so forward follows
		// FightLogic's current facing after any turns.
		if(fightMoveType == 1)
		{
			newPosition = FightLogic.transform.TransformPoint(Vector3.forward * moveSpeed * Time.deltaTime);
			// A step that would leave the FightMin/FightMax rectangle cancels the move outright,
			// so players never end partly outside. Rotation is not bounds-checked.
			if(checkBound(newPosition))
				FightLogic.transform.position = newPosition;
			else
				StopMove();
		}
		else if(fightMoveType == 2)
		{
			newPosition = FightLogic.transform.TransformPoint(Vector3.back * moveSpeed * Time.deltaTime);
			if(checkBound(newPosition))
				FightLogic.transform.position = newPosition;
			else
				StopMove();
		}
		else if(fightMoveType == 3)
		{
			// Type 3 turns the pair about the vertical axis by rotateSpeed degrees per second, and
			// type 4 turns it the other way.
			FightLogic.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
		}
		else if(fightMoveType == 4)
		{
			FightLogic.transform.Rotate(0, -rotateSpeed * Time.deltaTime, 0);
		}
	}
	
	/// <summary>
	/// Ends any pair move and puts a fighter still in a move animation back in guard. PlayerFall,
	/// MovePlayer and updateMovePlayer call it.
	/// </summary>
	public static void StopMove()
	{
		fightMoveType = 0;
		
		if(player1Process.isPlayMoveAnim())
			player1Process.setStateAction("FistPosition");
		if(player2Process.isPlayMoveAnim())
			player2Process.setStateAction("FistPosition");
	}
	
	/// <summary>
	/// Requests a pair move of the given type, 0 to 4, lasting time seconds after the requester's
	/// current action. It is accepted only during Fight, and a new request replaces any move in
	/// progress.
	/// </summary>
	public static void MovePlayer(int playerID, int type, float time)
	{
		if(GameStep != SOLMEZA_GameState.Fight)
		{
			StopMove();
			return;
		}
		
		if(playerID == 1)
		{
			// The move waits for the current action. From now until fightMoveTime1 it runs at the
			// slow speeds, then at the fast speeds until fightMoveTime1 + time.
			fightMoveTime1 = player1Process.getNextActionTime();
			fightMoveTime2 = fightMoveTime1 + time;
			fightMoveType = type;
		}
		else
		{
			fightMoveTime1 = player2Process.getNextActionTime();
			fightMoveTime2 = fightMoveTime1 + time;
			// FightLogic's forward axis is player 1's forward, so a forward or back request from
			// player 2 is mirrored. Left and right pass through unchanged.
			if(type == 1)
				fightMoveType = 2;
			else if(type == 2)
				fightMoveType = 1;
			else
				fightMoveType = type;
		}
		
		// A zero duration still records the move type but starts no walk animation.
		// updateMovePlayer then stops it on its first check, since fightMoveTime2 equals
		// fightMoveTime1.
		if(time == 0)
			return;
		
		// The animations mirror each other: when player 1 steps forward player 2 steps back, and
		// left for one fighter is right for the other.
		if(fightMoveType == 1)
		{
			player1Process.setStateAction("MoveFront");
			player2Process.setStateAction("MoveBack");
		}
		else if(fightMoveType == 2)
		{
			player1Process.setStateAction("MoveBack");
			player2Process.setStateAction("MoveFront");
		}
		else if(fightMoveType == 3)
		{
			player1Process.setStateAction("MoveLeft");
			player2Process.setStateAction("MoveRight");
		}
		else if(fightMoveType == 4)
		{
			player1Process.setStateAction("MoveRight");
			player2Process.setStateAction("MoveLeft");
		}
	}
	
	/// <summary>
	/// Effect shots run only during Fight and hide both player cameras. StopEffectCamera turns the
	/// right ones back on.
	/// </summary>
	public static void StartEffectCameraEx1(int player, int type)
	{
		if(GameStep != SOLMEZA_GameState.Fight)
			return;
		
		cam1P.camera.enabled = false;
		cam2P.camera.enabled = false;
		effectCamera.startShowEx1(player, type);
	}
	
	/// <summary>
	/// Same as StartEffectCameraEx1, passing a direction to the second effect shot.
	/// </summary>
	public static void StartEffectCameraEx2(int player, int dir)
	{
		if(GameStep != SOLMEZA_GameState.Fight)
			return;
		
		cam1P.camera.enabled = false;
		cam2P.camera.enabled = false;
		effectCamera.startShowEx2(player, dir);
	}
	
	/// <summary>
	/// Same gate and camera switch for the knockout shot.
	/// </summary>
	public static void StartEffectCameraKO()
	{
		if(GameStep != SOLMEZA_GameState.Fight)
			return;
		
		cam1P.camera.enabled = false;
		cam2P.camera.enabled = false;
		effectCamera.startShowKO();
	}
	
	/// <summary>
	/// Turns back on the same player cameras stopCamera would, without touching their pose or
	/// viewport.
	/// </summary>
	public static void StopEffectCamera()
	{
		if(GameMode == VERSUS_PLAY)
		{
			cam1P.camera.enabled = true;
			cam2P.camera.enabled = true;
		}
		else if(GameMode == ONLINE_PLAY)
		{
			// Seat 0 or 1 sees through the 1P camera, and seat 2 through the 2P camera.
			if(SOLMEZA_NetProcess.g_SeatIndex == 1 || SOLMEZA_NetProcess.g_SeatIndex == 0)
				cam1P.camera.enabled = true;
			else if(SOLMEZA_NetProcess.g_SeatIndex == 2)
				cam2P.camera.enabled = true;
		}
		else
		{
			cam1P.camera.enabled = true;
		}
	}
	
	/// <summary>
	/// Plays a named clip on the main camera from its start, or from its end for a negative speed,
	/// and makes the main camera the only active view. An unknown clip name changes nothing.
	/// </summary>
	void startCamera(string animName, float speed, WrapMode mode)
	{
		AnimationState animState = camMain.animation[animName];
		if(animState)
		{
			camMain.camera.enabled = true;
			cam1P.camera.enabled = false;
			cam2P.camera.enabled = false;
			
			if(camMain.animation.IsPlaying(animName))
				camMain.animation.Stop(animName);
			
			// A negative speed plays backwards, so it starts from the clip end.
			if(speed < 0)
				animState.time = animState.length;
			else
				animState.time = 0;
			
			animState.speed = speed;
			animState.wrapMode = mode;
			camMain.animation.Play(animName);
		}
	}
	
	void stopCamera()
	{
		// The player cameras take the main camera's pose, so switching to them causes no visible
		// jump.
		cam1P.transform.position = camMain.transform.position;
		cam1P.transform.rotation = camMain.transform.rotation;
		
		cam2P.transform.position = camMain.transform.position;
		cam2P.transform.rotation = camMain.transform.rotation;
		
		if(GameMode == VERSUS_PLAY)
		{
			// In two-player local mode the screen is split into left and right halves.
			cam1P.camera.rect = new Rect(0, 0, 0.5f, 1);
			cam2P.camera.rect = new Rect(0.5f, 0, 0.5f, 1);
			cam1P.camera.enabled = true;
			cam2P.camera.enabled = true;
		}
		else if(GameMode == ONLINE_PLAY)
		{
			if(SOLMEZA_NetProcess.g_SeatIndex == 1 || SOLMEZA_NetProcess.g_SeatIndex == 0)
				cam1P.camera.enabled = true;
			else if(SOLMEZA_NetProcess.g_SeatIndex == 2)
				cam2P.camera.enabled = true;
		}
		else
		{
			cam1P.camera.enabled = true;
		}
		
		// The main camera goes off last, after the chosen player view is on.
		camMain.camera.enabled = false;
	}
	
	bool checkBound(Vector3 point)
	{
		// The bounds are strict, so a point exactly on the FightMin or FightMax line counts as
		// outside. Only x and z are tested.
		if(point.x > fightMinPoint.x && point.x < fightMaxPoint.x && point.z > fightMinPoint.z && point.z < fightMaxPoint.z)
			return true;
		
		return false;
	}
	
	void notifyMenuTime(int leftTime)
	{
		// A negative value shows as 0:00.
		if(leftTime < 0)
			leftTime = 0;
		
		// The host pushes elapsed time to peers every 10 displayed seconds, skipping the first 10
		// and the last 5. With fightMaxTime 180 it sends at 160, 150, ... down to 10 left.
		if(GameMode == ONLINE_PLAY && Game_CommonDefine.IsHost() && leftTime > 5 && leftTime < fightMaxTime - 10 && leftTime % 10 == 0)
		{
			NetLogic.sendFightTime(fightUseTime);
		}
		
		// The digits are split for the menu. For example, 125 seconds gives minute 2 and second 5,
		// sent as 0,2,0,5. Values of 6000 or more would overflow the two minute digits.
		int minute = leftTime / 60;
		int second = leftTime % 60;
		menuTime.GetComponent<SOLMEZA_TimeMenuProcess>().setTimeMenu(minute / 10, minute % 10, second / 10, second % 10);
	}
	
	/// <summary>
	/// Forwarded to the skill and item menu.
	/// </summary>
	public static void NotifyChangeSkillType()
	{
		menuSkillItem.SendMessage("changeSkillItemState");
	}
	
	public static void NotifyChangeSkillIndex(int count)
	{
		menuSkillItem.SendMessage("changeSkillItemIndex", count);
	}
	
	/// <summary>
	/// Returns 0 outside Fight. Otherwise it selects the slot in the menu and returns the menu's
	/// useItem result.
	/// </summary>
	public static int NotifyUseItem(int index)
	{
		if(GameStep != SOLMEZA_GameState.Fight)
			return 0;
		
		menuSkillItem.SendMessage("setSkillItemIndex", index);
		return menuSkillItem.GetComponent<SOLMEZA_SkillItemMenuProcess>().useItem();
	}
	
	/// <summary>
	/// Called from checkInput with the combined input string, on an Android device in one-player
	/// play. An empty string marks the player idle unless a parry is held, and any other string
	/// clears idle and updates the parry flag.
	/// </summary>
	void CheckUserIsNotMove(string cmd)
	{
		
		
		// In one-player play, idle tracking is skipped entirely while the shake hint figure plays.
		if(GameMode == ONE_PLAY)
		if(introPeopleShakeHand.animation.isPlaying)
			return;

		if(GameStep == SOLMEZA_GameState.Fight)
		{
			
			if(cmd == string.Empty)
			{
				if(!PlayerDevIsNotMove)
				{
					if(IsParryOn)
					{
						PlayerDevIsNotMove =false;
					}
					else
					{
						
						PlayerDevIsNotMove = true;
					}
				}
				
			}
			else 
			{
				if(PlayerDevIsNotMove)
					PlayerDevIsNotMove = false;
				
				if(cmd.IndexOf("Parry:On")>=0)
				{
					IsParryOn = true;
				}
				else if(cmd.IndexOf("Parry:Off")>=0)
				{
					IsParryOn =false;
				}
				
				
			}
			
			if(PlayerDevIsNotMove)
			{
				// On the first idle frame the fight clock value becomes the idle start. For
				// example, idle from 40 seconds used means the demo shows at 48.
				if(!IsNotRecCommand)
				{
					
					IsNotRecCommand = true;
					
					// Idle time is measured in whole fight-clock seconds, not real time.
					NotRecCommandCount = fightUseTime;
				
				}
				
				if(IsNotRecCommand)
				{
					// Shows a demo punch once the player has sent nothing for RecCommandInterval
					// (8) timer seconds during a fight. An active parry counts as input.
					if(fightUseTime - NotRecCommandCount>=RecCommandInterval &&(!StartShowIntro)){
					StartShowIntro = true;
				
						if(!introPeopleFight.animation.isPlaying)
						{
							introPeopleFight.SetActiveRecursively(true);
							
							// Random.Range(0,99) yields 0..98, so the third animation covers
							// 67..98.
							int rand = Random.Range(0,99);
							string ani = string.Empty;
							if(rand>=0 && rand<=32){
								ani = "ciquan";
							}else if (rand>=33&& rand <=66)
							{
								ani = "zhongquan";
							}
							else if (rand>=67&&rand<=99)
							{
								ani = "xiaduanzhongquan";
							}
							ShowWhitePeople(introPeopleFight,ani);
						}
				   }
				}
				else
				{
					IsNotRecCommand = false;
					
					NotRecCommandCount = 0;
					
					if(StartShowIntro){
						StartShowIntro = false;
						introPeopleFight.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				// Input resets the idle start and hides a demo figure that is showing.
				IsNotRecCommand = false;
					
				NotRecCommandCount = 0;
				if(StartShowIntro){
						StartShowIntro = false;
						introPeopleFight.SetActiveRecursively(false);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Input reader over SOLMEZA_GlobalProcess Fifo messages with colon-separated names such as
	/// 1P:PunchJab:Left. It maps them to key queue letters, pause toggles and pause menu moves.
	/// </summary>
	void checkInputAiwiFifo()
	{
		if(GameStep == SOLMEZA_GameState.None)
			return;
		
		string msg1P = SOLMEZA_GlobalProcess.GetFifoMsg1P(true);
		string msg2P = SOLMEZA_GlobalProcess.GetFifoMsg2P(true);
		string msg = msg1P + msg2P;
		
		
		// The Menu, Escape or Home keys, or a menu popup or close message, toggle pause.
		if(Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || msg.IndexOf("Menu:Popup") >= 0 || msg.IndexOf("Menu:Close") >= 0)
		{
			PauseGame();
		}
		
		// While paused or over, Enter, Left and Right drive the pause and over menu.
		if(IsGamePause || IsGameOver)
		{
		if(msg.IndexOf("Key:Enter") >= 0)
			{
				menuPauseOver.SendMessage("onMenuSelect");
			}
			else if(msg.IndexOf("Key:Left") >= 0)
			{
				menuPauseOver.SendMessage("onMenuMove", -1);
			}
			else if(msg.IndexOf("Key:Right") >= 0)
			{
				menuPauseOver.SendMessage("onMenuMove", 1);
			}
		}
		
		if(IsGameOver || IsGamePause)
			return;
		
		// Fight moves are accepted only in Fight and FallCount.
		if(GameStep != SOLMEZA_GameState.Fight && GameStep != SOLMEZA_GameState.FallCount)
			return;
		
		if(GameMode == ONE_PLAY || GameMode == VERSUS_PLAY||GameMode == TRAINING_PLAY)
		{
			// One action per player per frame, where the first match in the chain wins. Player 1's
			// letters are a and s for left and right jab, q and w for hooks, z and x for
			// uppercuts, and d for draw away.
			if(msg1P.IndexOf("1P:PunchJab:Left") >= 0)
			{
				player1Process.addKeyQueue("a");
			}
			else if(msg1P.IndexOf("1P:PunchJab:Right") >= 0)
			{
				player1Process.addKeyQueue("s");
			}
			else if(msg1P.IndexOf("1P:PunchHook:Left") >= 0)
			{
				player1Process.addKeyQueue("q");
			}
			else if(msg1P.IndexOf("1P:PunchHook:Right") >= 0)
			{
				player1Process.addKeyQueue("w");
			}
			else if(msg1P.IndexOf("1P:PunchUppercut:Left") >= 0)
			{
				player1Process.addKeyQueue("z");
			}
			else if(msg1P.IndexOf("1P:PunchUppercut:Right") >= 0)
			{
				player1Process.addKeyQueue("x");
			}
			else if(msg1P.IndexOf("1P:Parry:On") >= 0)
			{
				player1Process.addKeyQueue("Parry:On");
			}
			else if(msg1P.IndexOf("1P:Parry:Off") >= 0)
			{
				player1Process.addKeyQueue("Parry:Off");
			}
			else if(msg1P.IndexOf("1P:DrawAway") >= 0)
			{
				player1Process.addKeyQueue("d");
			}
			else if(msg1P.IndexOf("1P:Provoke") >= 0)
			{
				player1Process.addKeyQueue("Provoke");
			}
			else if(msg1P.IndexOf("1P:Skill:Down") >= 0)
			{
				player1Process.setSkillBtnDown(true);
			}
			else if(msg1P.IndexOf("1P:Skill:Up") >= 0)
			{
				player1Process.setSkillBtnDown(false);
			}
			else if(msg1P.IndexOf("1P:Super1") >= 0)
			{
				player1Process.fireSkill(1);
			}
			else if(msg1P.IndexOf("1P:Super2") >= 0)
			{
				player1Process.fireSkill(2);
			}
			else if(msg1P.IndexOf("1P:Super3") >= 0)
			{
				player1Process.fireSkill(3);
			}
			else if(msg1P.IndexOf("1P:Item1") >= 0)
			{
				player1Process.usePlayerItem(1);
			}
			else if(msg1P.IndexOf("1P:Item2") >= 0)
			{
				player1Process.usePlayerItem(2);
			}
			else if(msg1P.IndexOf("1P:Item3") >= 0)
			{
				player1Process.usePlayerItem(3);
			}
			else if(msg1P.IndexOf("1P:Shake") >= 0)
			{
				player1Process.addKeyQueue(msg);
			}
			
			if(GameMode == VERSUS_PLAY)
			{
				// Player 2 in local versus uses its own letters: k and l for jabs, o and p for
				// hooks, n and m for uppercuts, and j for draw away.
				if(msg2P.IndexOf("2P:PunchJab:Left") >= 0)
				{
					player2Process.addKeyQueue("k");
				}
				else if(msg2P.IndexOf("2P:PunchJab:Right") >= 0)
				{
					player2Process.addKeyQueue("l");
				}
				else if(msg2P.IndexOf("2P:PunchHook:Left") >= 0)
				{
					player2Process.addKeyQueue("o");
				}
				else if(msg2P.IndexOf("2P:PunchHook:Right") >= 0)
				{
					player2Process.addKeyQueue("p");
				}
				else if(msg2P.IndexOf("2P:PunchUppercut:Left") >= 0)
				{
					player2Process.addKeyQueue("n");
				}
				else if(msg2P.IndexOf("2P:PunchUppercut:Right") >= 0)
				{
					player2Process.addKeyQueue("m");
				}
				else if(msg2P.IndexOf("2P:Parry:On") >= 0)
				{
					player2Process.addKeyQueue("Parry:On");
				}
				else if(msg2P.IndexOf("2P:Parry:Off") >= 0)
				{
					player2Process.addKeyQueue("Parry:Off");
				}
				else if(msg2P.IndexOf("2P:DrawAway") >= 0)
				{
					player2Process.addKeyQueue("j");
				}
				else if(msg2P.IndexOf("2P:Provoke") >= 0)
				{
					player2Process.addKeyQueue("Provoke");
				}
				else if(msg2P.IndexOf("2P:Skill:Down") >= 0)
				{
					player2Process.setSkillBtnDown(true);
				}
				else if(msg2P.IndexOf("2P:Skill:Up") >= 0)
				{
					player2Process.setSkillBtnDown(false);
				}
				else if(msg2P.IndexOf("2P:Super1") >= 0)
				{
					player2Process.fireSkill(1);
				}
				else if(msg2P.IndexOf("2P:Super2") >= 0)
				{
					player2Process.fireSkill(2);
				}
				else if(msg2P.IndexOf("2P:Super3") >= 0)
				{
					player2Process.fireSkill(3);
				}
				else if(msg2P.IndexOf("2P:Item1") >= 0)
				{
					player2Process.usePlayerItem(1);
				}
				else if(msg2P.IndexOf("2P:Item2") >= 0)
				{
					player2Process.usePlayerItem(2);
				}
				else if(msg2P.IndexOf("2P:Item3") >= 0)
				{
					player2Process.usePlayerItem(3);
				}
				else if(msg2P.IndexOf("2P:Shake") >= 0)
				{
					player2Process.addKeyQueue(msg);
				}
			}
		}
		else if(GameMode == ONLINE_PLAY)
		{
			// Online, the local 1P messages drive whichever fighter the seat controls. In this
			// block, uppercuts map to q and w and hooks to z and x.
			if(SOLMEZA_NetProcess.g_SeatIndex == 1)
			{
				if(msg1P.IndexOf("1P:PunchJab:Left") >= 0)
				{
					player1Process.addKeyQueue("a");
				}
				else if(msg1P.IndexOf("1P:PunchJab:Right") >= 0)
				{
					player1Process.addKeyQueue("s");
				}
				else if(msg1P.IndexOf("1P:PunchUppercut:Left") >= 0)
				{
					player1Process.addKeyQueue("q");
				}
				else if(msg1P.IndexOf("1P:PunchUppercut:Right") >= 0)
				{
					player1Process.addKeyQueue("w");
				}
				else if(msg1P.IndexOf("1P:PunchHook:Left") >= 0)
				{
					player1Process.addKeyQueue("z");
				}
				else if(msg1P.IndexOf("1P:PunchHook:Right") >= 0)
				{
					player1Process.addKeyQueue("x");
				}
				else if(msg1P.IndexOf("1P:Parry:On") >= 0)
				{
					player1Process.addKeyQueue("Parry:On");
				}
				else if(msg1P.IndexOf("1P:Parry:Off") >= 0)
				{
					player1Process.addKeyQueue("Parry:Off");
				}
				else if(msg1P.IndexOf("1P:DrawAway") >= 0)
				{
					player1Process.addKeyQueue("d");
				}
				else if(msg1P.IndexOf("1P:Provoke") >= 0)
				{
					player1Process.addKeyQueue("Provoke");
				}
				else if(msg1P.IndexOf("1P:Skill:Down") >= 0)
				{
					player1Process.setSkillBtnDown(true);
				}
				else if(msg1P.IndexOf("1P:Skill:Up") >= 0)
				{
					player1Process.setSkillBtnDown(false);
				}
				else if(msg1P.IndexOf("1P:Super1") >= 0)
				{
					player1Process.fireSkill(1);
				}
				else if(msg1P.IndexOf("1P:Super2") >= 0)
				{
					player1Process.fireSkill(2);
				}
				else if(msg1P.IndexOf("1P:Super3") >= 0)
				{
					player1Process.fireSkill(3);
				}
				else if(msg1P.IndexOf("1P:Item1") >= 0)
				{
					player1Process.usePlayerItem(1);
				}
				else if(msg1P.IndexOf("1P:Item2") >= 0)
				{
					player1Process.usePlayerItem(2);
				}
				else if(msg1P.IndexOf("1P:Item3") >= 0)
				{
					player1Process.usePlayerItem(3);
				}
				else if(msg1P.IndexOf("1P:Shake") >= 0)
				{
					player1Process.addKeyQueue(msg);
				}
			}
			else if(SOLMEZA_NetProcess.g_SeatIndex == 2)
			{
				// Seat 2 sends the same letters to player 2 instead of player 1.
				if(msg1P.IndexOf("1P:PunchJab:Left") >= 0)
				{
					player2Process.addKeyQueue("a");
				}
				else if(msg1P.IndexOf("1P:PunchJab:Right") >= 0)
				{
					player2Process.addKeyQueue("s");
				}
				else if(msg1P.IndexOf("1P:PunchUppercut:Left") >= 0)
				{
					player2Process.addKeyQueue("q");
				}
				else if(msg1P.IndexOf("1P:PunchUppercut:Right") >= 0)
				{
					player2Process.addKeyQueue("w");
				}
				else if(msg1P.IndexOf("1P:PunchHook:Left") >= 0)
				{
					player2Process.addKeyQueue("z");
				}
				else if(msg1P.IndexOf("1P:PunchHook:Right") >= 0)
				{
					player2Process.addKeyQueue("x");
				}
				else if(msg1P.IndexOf("1P:Parry:On") >= 0)
				{
					player2Process.addKeyQueue("Parry:On");
				}
				else if(msg1P.IndexOf("1P:Parry:Off") >= 0)
				{
					player2Process.addKeyQueue("Parry:Off");
				}
				else if(msg1P.IndexOf("1P:DrawAway") >= 0)
				{
					player2Process.addKeyQueue("d");
				}
				else if(msg1P.IndexOf("1P:Provoke") >= 0)
				{
					player2Process.addKeyQueue("Provoke");
				}
				else if(msg1P.IndexOf("1P:Skill:Down") >= 0)
				{
					player2Process.setSkillBtnDown(true);
				}
				else if(msg1P.IndexOf("1P:Skill:Up") >= 0)
				{
					player2Process.setSkillBtnDown(false);
				}
				else if(msg1P.IndexOf("1P:Super1") >= 0)
				{
					player2Process.fireSkill(1);
				}
				else if(msg1P.IndexOf("1P:Super2") >= 0)
				{
					player2Process.fireSkill(2);
				}
				else if(msg1P.IndexOf("1P:Super3") >= 0)
				{
					player2Process.fireSkill(3);
				}
				else if(msg1P.IndexOf("1P:Item1") >= 0)
				{
					player2Process.usePlayerItem(1);
				}
				else if(msg1P.IndexOf("1P:Item2") >= 0)
				{
					player2Process.usePlayerItem(2);
				}
				else if(msg1P.IndexOf("1P:Item3") >= 0)
				{
					player2Process.usePlayerItem(3);
				}
				else if(msg1P.IndexOf("1P:Shake") >= 0)
				{
					player2Process.addKeyQueue(msg);
				}
			}
		}
	}
	
	/// <summary>
	/// Main input reader, called from Update every frame outside None. It gathers one message per
	/// player, lets pause and the achievement UI act first, routes menu keys while paused or over,
	/// and otherwise turns each message into key queue letters for the fighters.
	/// </summary>
	void checkInput()
	{
		if(GameStep == SOLMEZA_GameState.None)
			return;
		
		string msg = string.Empty;
		
		string msg1P = string.Empty;
		string msg2P = string.Empty;
		
		msg1P = SOLMEZA_GameFifo.GetMsg1P(true);
		msg2P = SOLMEZA_GameFifo.GetMsg2P(true);
		
		// The per-device FifoMessage is used only when neither player queue had a message. Only
		// one device is taken per frame, with device 1 first.
		if(msg1P == string.Empty && msg2P == string.Empty)
		{
			msg = SOLMEZA_GameFifo.GetAllFifoMsg();
			if(SOLMEZA_GameFifo.Devices[1].FifoMessage != string.Empty)
			{
				msg1P = "1P_" + SOLMEZA_GameFifo.Devices[1].FifoMessage;
				SOLMEZA_GameFifo.Devices[1].FifoMessage = string.Empty;
			}
			else if(SOLMEZA_GameFifo.Devices[2].FifoMessage != string.Empty)
			{
				msg2P = "2P_" + SOLMEZA_GameFifo.Devices[2].FifoMessage;
				SOLMEZA_GameFifo.Devices[2].FifoMessage = string.Empty;
			}
		}
		
		// On Android with pad input, the touch pad replaces whatever the Fifo produced this frame.
		if(SOLMEZA_GlobalProcess.g_IsAndroid && SOLMEZA_GlobalProcess.g_UsePadInput)
		{
			msg1P = getPadInputMsg1P();
			msg2P = getPadInputMsg2P();
		}
		
		// alllmsg joins both players' messages. The menu checks search it, while the move tables
		// test each player's own part.
		string alllmsg = msg1P + msg2P;
		
		// The idle hint runs only on an Android device in one-player play.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GameMode == ONE_PLAY)
			{
				CheckUserIsNotMove(alllmsg);
			}
		}
		
		//-----------------------------
		if(Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Home) || alllmsg.IndexOf("Button:Menu:Press") >= 0 || alllmsg.IndexOf("Key:Esc") >= 0)
		{
			PauseGame();
		}
		
		// While achievements are shown, keys work the achievement UI and the method returns before
		// any menu or fight input. In the info popup, Enter clears one entry, Back clears all, and
		// X opens the list. In the list, Up and Down turn pages, and Back or X close it.
		if(SOLMEZA_GlobalProcess.g_UseAchivement && bIsCurShowAchivement)
		{
			if(MAchivementUIManager.Instance().mInfoUI != null)
			{
				if(alllmsg.IndexOf("Key:Enter") >= 0)
				{
					MAchivementUIManager.Instance().CleanOneInfoJob();	
					
				}
				else if(alllmsg.IndexOf("Key:Back") >= 0)
				{
					MAchivementUIManager.Instance().CleanInfoJob();		
					bIsCurShowAchivement = false;
				}
				else if(alllmsg.IndexOf("Key:X") >= 0)
				{
					MAchivementUIManager.Instance().CleanInfoJob();
					MAchivementUIManager.Instance().OpenListUI();
				}
				return;
			}
			else if(MAchivementUIManager.Instance().mUI != null)
			{
				if(alllmsg.IndexOf("Key:Up") >= 0)
				{
					MAchivementUIManager.Instance().ToPageGO(1);
				}
				else if(alllmsg.IndexOf("Key:Down")>= 0)
				{
					MAchivementUIManager.Instance().ToPageGO(-1);
				}
				else if(alllmsg.IndexOf("Key:Back") >= 0)
				{
					MAchivementUIManager.Instance().CloseListUI();
					bIsCurShowAchivement = false;
				}
				else if(alllmsg.IndexOf("Key:X")>= 0)
				{
					MAchivementUIManager.Instance().CloseListUI();
					bIsCurShowAchivement = false;
				}
				
				return;				
			}
			else
			{
				// With no achievement UI open and no info queued, achievement mode ends.
				if(MAchivementUIManager.Instance().mInfoWait.Count == 0)
				{
					bIsCurShowAchivement = false;
				}
			}
			return;
		}
		else 
		{
			// Any menu key while paused or over first clears queued achievement info.
			if(IsGamePause || IsGameOver)
			{//has a achivement..
				if(alllmsg.IndexOf("Key:Enter") >= 0 || alllmsg.IndexOf("Key:Left") >= 0 || alllmsg.IndexOf("Key:Right") >= 0
					||alllmsg.IndexOf("Key:Up") >= 0 || alllmsg.IndexOf("Key:Down") >= 0 || alllmsg.IndexOf("Key:X") >= 0 ||
					alllmsg.IndexOf("Key:Esc") >= 0)
				{						
					if(MAchivementUIManager.Instance().mInfoWait.Count != 0)
					{
						MAchivementUIManager.Instance().CleanInfoJob();
					}
				}
			}
							
			
			if(IsGamePause || IsGameOver)
			{
				if(alllmsg.IndexOf("Key:Enter") >= 0)
				{
					menuPauseOver.SendMessage("onMenuSelect");
				}
				else if(alllmsg.IndexOf("Key:Left") >= 0)
				{
					menuPauseOver.SendMessage("onMenuMove", -1);
				}
				else if(alllmsg.IndexOf("Key:Right") >= 0)
				{
					menuPauseOver.SendMessage("onMenuMove", 1);
				}
			}
		}
		
		if(IsGameOver || IsGamePause)
			return;
		
		if(GameStep != SOLMEZA_GameState.Fight && GameStep != SOLMEZA_GameState.FallCount)
			return;
		
		if(GameMode == ONE_PLAY || GameMode == VERSUS_PLAY||GameMode == TRAINING_PLAY)
		{
			// Player 1's letters here are s and a for right and left jab, w and q for hooks, x and
			// z for uppercuts, and d and f for draw away left and right.
			if(msg1P.IndexOf("1P_PunchJab:Right") >= 0)
			{
				player1Process.addKeyQueue("s");
			}
			else if(msg1P.IndexOf("1P_PunchJab:Left") >= 0)
			{
				player1Process.addKeyQueue("a");
			}
			else if(msg1P.IndexOf("1P_PunchHook:Right") >= 0)
			{
				player1Process.addKeyQueue("w");
			}
			else if(msg1P.IndexOf("1P_PunchHook:Left") >= 0)
			{
				player1Process.addKeyQueue("q");
			}
			else if(msg1P.IndexOf("1P_PunchUppercut:Right") >= 0)
			{
				player1Process.addKeyQueue("x");
			}
			else if(msg1P.IndexOf("1P_PunchUppercut:Left") >= 0)
			{
				player1Process.addKeyQueue("z");
			}
			else if(msg1P.IndexOf("1P_Parry:On") >= 0)
			{
				player1Process.addKeyQueue("Parry:On");
			}
			else if(msg1P.IndexOf("1P_Parry:Off") >= 0)
			{
				player1Process.addKeyQueue("Parry:Off");
			}
			else if(msg1P.IndexOf("1P_DrawAway:Left") >= 0)
			{
				player1Process.addKeyQueue("d");
			}
			else if(msg1P.IndexOf("1P_DrawAway:Right") >= 0)
			{
				player1Process.addKeyQueue("f");
			}
			else if(msg1P.IndexOf("1P_Provoke") >= 0)
			{
				player1Process.addKeyQueue("Provoke");
			}
			else if(msg1P.IndexOf("1P_Shake") >= 0)
			{
				int index11 = alllmsg.IndexOf("1P_Shake");
				// Ten characters is the length of a shake message such as "1P_Shake:1". A shorter
				// tail after the prefix would throw.
				player1Process.addKeyQueue(alllmsg.Substring(index11, 10));
			}
			else if(msg1P.IndexOf("1P_Super") >= 0)
			{
				// Offset 8 is the character right after "1P_Super" or "2P_Super" (8 characters).
				// This assumes that prefix sits at the very start of alllmsg.
				player1Process.fireSuperSkill(alllmsg.Substring(8, 1));
			}
			
			if(GameMode == VERSUS_PLAY)
			{
				// Player 2 in local versus uses l and k for jabs, p and o for hooks, m and n for
				// uppercuts, and h and j for draw away left and right.
				if(msg2P.IndexOf("2P_PunchJab:Right") >= 0)
				{
					player2Process.addKeyQueue("l");
				}
				else if(msg2P.IndexOf("2P_PunchJab:Left") >= 0)
				{
					player2Process.addKeyQueue("k");
				}
				else if(msg2P.IndexOf("2P_PunchHook:Right") >= 0)
				{
					player2Process.addKeyQueue("p");
				}
				else if(msg2P.IndexOf("2P_PunchHook:Left") >= 0)
				{
					player2Process.addKeyQueue("o");
				}
				else if(msg2P.IndexOf("2P_PunchUppercut:Right") >= 0)
				{
					player2Process.addKeyQueue("m");
				}
				else if(msg2P.IndexOf("2P_PunchUppercut:Left") >= 0)
				{
					player2Process.addKeyQueue("n");
				}
				else if(msg2P.IndexOf("2P_Parry:On") >= 0)
				{
					player2Process.addKeyQueue("Parry:On");
				}
				else if(msg2P.IndexOf("2P_Parry:Off") >= 0)
				{
					player2Process.addKeyQueue("Parry:Off");
				}
				else if(msg2P.IndexOf("2P_DrawAway:Left") >= 0)
				{
					player2Process.addKeyQueue("h");
				}
				else if(msg2P.IndexOf("2P_DrawAway:Right") >= 0)
				{
					player2Process.addKeyQueue("j");
				}
				else if(msg2P.IndexOf("2P_Provoke") >= 0)
				{
					player2Process.addKeyQueue("Provoke");
				}
				else if(msg2P.IndexOf("2P_Shake") >= 0)
				{
					int index12 = alllmsg.IndexOf("2P_Shake");
					player2Process.addKeyQueue(alllmsg.Substring(index12, 10));
				}
				else if(msg2P.IndexOf("2P_Super") >= 0)
				{
					// The code follows "2P_Super" wherever msg2P sits in alllmsg.
					player2Process.fireSuperSkill(alllmsg.Substring(alllmsg.IndexOf("2P_Super") + 8, 1));
				}
			}
		}
		else if(GameMode == ONLINE_PLAY)
		{
			// Online, the local device sends 1P messages. Seat 1 gives them to player 1 with
			// player 1's letters.
			if(SOLMEZA_NetProcess.g_SeatIndex == 1)
			{
				if(msg1P.IndexOf("1P_PunchJab:Right") >= 0)
				{
					player1Process.addKeyQueue("s");
				}
				else if(msg1P.IndexOf("1P_PunchJab:Left") >= 0)
				{
					player1Process.addKeyQueue("a");
				}
				else if(msg1P.IndexOf("1P_PunchHook:Right") >= 0)
				{
					player1Process.addKeyQueue("w");
				}
				else if(msg1P.IndexOf("1P_PunchHook:Left") >= 0)
				{
					player1Process.addKeyQueue("q");
				}
				else if(msg1P.IndexOf("1P_PunchUppercut:Right") >= 0)
				{
					player1Process.addKeyQueue("x");
				}
				else if(msg1P.IndexOf("1P_PunchUppercut:Left") >= 0)
				{
					player1Process.addKeyQueue("z");
				}
				else if(msg1P.IndexOf("1P_Parry:On") >= 0)
				{
					player1Process.addKeyQueue("Parry:On");
				}
				else if(msg1P.IndexOf("1P_Parry:Off") >= 0)
				{
					player1Process.addKeyQueue("Parry:Off");
				}
				else if(msg1P.IndexOf("1P_DrawAway:Left") >= 0)
				{
					player1Process.addKeyQueue("d");
				}
				else if(msg1P.IndexOf("1P_DrawAway:Right") >= 0)
				{
					player1Process.addKeyQueue("f");
				}
				else if(msg1P.IndexOf("1P_Provoke") >= 0)
				{
					player1Process.addKeyQueue("Provoke");
				}
				else if(msg1P.IndexOf("1P_Shake") >= 0)
				{
					int index13 = alllmsg.IndexOf("1P_Shake");
					player1Process.addKeyQueue(alllmsg.Substring(index13, 10));
				}
				else if(msg1P.IndexOf("1P_Super") >= 0)
				{
					player1Process.fireSuperSkill(alllmsg.Substring(8, 1));
				}
			}
			else if(SOLMEZA_NetProcess.g_SeatIndex == 2)
			{
				// Seat 2 routes the same 1P messages and letters to player 2.
				if(msg1P.IndexOf("1P_PunchJab:Right") >= 0)
				{
					player2Process.addKeyQueue("s");
				}
				else if(msg1P.IndexOf("1P_PunchJab:Left") >= 0)
				{
					player2Process.addKeyQueue("a");
				}
				else if(msg1P.IndexOf("1P_PunchHook:Right") >= 0)
				{
					player2Process.addKeyQueue("w");
				}
				else if(msg1P.IndexOf("1P_PunchHook:Left") >= 0)
				{
					player2Process.addKeyQueue("q");
				}
				else if(msg1P.IndexOf("1P_PunchUppercut:Right") >= 0)
				{
					player2Process.addKeyQueue("x");
				}
				else if(msg1P.IndexOf("1P_PunchUppercut:Left") >= 0)
				{
					player2Process.addKeyQueue("z");
				}
				else if(msg1P.IndexOf("1P_Parry:On") >= 0)
				{
					player2Process.addKeyQueue("Parry:On");
				}
				else if(msg1P.IndexOf("1P_Parry:Off") >= 0)
				{
					player2Process.addKeyQueue("Parry:Off");
				}
				else if(msg1P.IndexOf("1P_DrawAway:Left") >= 0)
				{
					player2Process.addKeyQueue("d");
				}
				else if(msg1P.IndexOf("1P_DrawAway:Right") >= 0)
				{
					player2Process.addKeyQueue("f");
				}
				else if(msg1P.IndexOf("1P_Provoke") >= 0)
				{
					player2Process.addKeyQueue("Provoke");
				}
				else if(msg1P.IndexOf("1P_Shake") >= 0)
				{
					int index14 = alllmsg.IndexOf("1P_Shake");
					player2Process.addKeyQueue(alllmsg.Substring(index14, 10));
				}
				else if(msg1P.IndexOf("1P_Super") >= 0)
				{
					player2Process.fireSuperSkill(alllmsg.Substring(8, 1));
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the avatar strings that Awake parses. With random false, both stay empty and Awake
	/// skips parsing them. A random 1P string looks like 3,0,2,1,3,0.
	/// </summary>
	public static void InitAvatar(bool random)
	{
		Game1PAvatar = string.Empty;
		Game2PAvatar = string.Empty;
		
		if(random)
		{
			// Random.Range with ints excludes the upper bound: the first field is 0..5, the others
			// 0..3. The last 1P field is fixed at 0, while 2P's is 0..27.
			Game1PAvatar = Random.Range(0, 6).ToString() + ",";
			Game1PAvatar += Random.Range(0, 4).ToString() + ",";
			Game1PAvatar += Random.Range(0, 4).ToString() + ",";
			Game1PAvatar += Random.Range(0, 4).ToString() + ",";
			Game1PAvatar += Random.Range(0, 4).ToString() + ",0";
			
			Game2PAvatar = Random.Range(0, 6).ToString() + ",";
			Game2PAvatar += Random.Range(0, 4).ToString() + ",";
			Game2PAvatar += Random.Range(0, 4).ToString() + ",";
			Game2PAvatar += Random.Range(0, 4).ToString() + ",";
			Game2PAvatar += Random.Range(0, 4).ToString() + ",";
			Game2PAvatar += Random.Range(0, 28).ToString();
		}
	}
	
	/// <summary>
	/// Logs the session length from gamePlayStartTime to now. When upload logging is on, one-player
	/// adds the seconds to lstPlayedTime and versus adds them to both lists. A session of 95.7
	/// seconds adds 95, because the cast truncates.
	/// </summary>
	static void LogGamePlayTime()
	{
		gamePlayEndTime = System.DateTime.Now;
		Debug.Log("gamePlayEndTime:" + gamePlayEndTime);
		
		if(SOLMEZA_GlobalProcess.g_IsUploadLog)
		{
			System.TimeSpan ts = gamePlayEndTime.Subtract(gamePlayStartTime);
			Debug.Log("play time:" + ts.TotalSeconds);
			
			if(GameMode == ONE_PLAY)
			{
				DYGameLog.g_GameLog.lstPlayedTime.Add((int)ts.TotalSeconds);
			}
			else if(GameMode == VERSUS_PLAY)
			{
				DYGameLog.g_GameLog.lstPlayedTime.Add((int)ts.TotalSeconds);
				DYGameLog.g_GameLog.lstMultiPlayedTime.Add((int)ts.TotalSeconds);
			}
		}
	}
	/// <summary>
	/// Bumps achievement counters for a finished match; ProcessGameOver runs it when achievements
	/// are on. One-player play counts the defence total in bands of 1 to 4, 5 to 19, 20 to 49 and
	/// 50 or more, adding nothing for 0. It also counts the result by round and a stage counter per
	/// difficulty. Versus and training each bump one counter.
	/// </summary>
	static void CheckAchivement()
	{
		Debug.LogWarning("DALROVIO ==========CheckAchivement()===========");
		Debug.LogWarning("DALROVIO GameMode:" + GameMode + " GameLevel:" + GameLevel + " GamePlace:" +
		                 GamePlace + " GameRound:" + CurGameRound);
		Debug.LogWarning("DALROVIO Game1P:" + Game1P + " Game2P:" + Game2P);
		Debug.LogWarning("DALROVIO Defence count:" + player1Process.defenceCount);
		
		
		if(GameMode == ONE_PLAY)
		{
			
			AchievementManager.AddVarCount("single play 1",1);
			AchievementManager.AddVarCount("finishgame",1);
			Debug.LogWarning("DALROVIO player1Process.defenceCount =" + player1Process.defenceCount);
			if(player1Process.defenceCount == 1||player1Process.defenceCount == 2||player1Process.defenceCount == 3||player1Process.defenceCount == 4)
			{
				AchievementManager.AddVarCount("Defense1",1);
			}
			else if(player1Process.defenceCount >=5 && player1Process.defenceCount < 20)
			{
				AchievementManager.AddVarCount("Defense5",1);
			}
			else if(player1Process.defenceCount >=20 && player1Process.defenceCount < 50)
			{
				AchievementManager.AddVarCount("Defense20",1);
			}
			else if(player1Process.defenceCount >= 50)
			{
				AchievementManager.AddVarCount("Defense50",1);
			}
			
			if(WinPlayer == 1)
			{
				if(CurGameRound ==1)
				{
					AchievementManager.AddVarCount("KONO1",1);
				}
				else if( CurGameRound ==2 )
				{
					AchievementManager.AddVarCount("KONO2",1);
				}
				else if(CurGameRound == 3 )
				{
					
					AchievementManager.AddVarCount("KONO3",1);
				}
				
				// Easy maps GamePlace 3, 2 and 1 to Court A, B and C, and normal and hard map 1, 2
				// and 3 to C, B and A, so every difficulty names a given stage by the same court
				// letter.
				if(GameLevel == 1)
				{
					if(GamePlace ==3)
					{
						AchievementManager.AddVarCount("EAZY Court A",1);
					}
					else if (GamePlace == 2)
					{
						AchievementManager.AddVarCount("EAZY Court B",1);
					}
					else if(GamePlace == 1)
					{
						AchievementManager.AddVarCount("EAZY Court C",1);
					}	
				}
				else if(GameLevel ==2)
				{
					if(GamePlace ==1)
					{
						AchievementManager.AddVarCount("Court C KO WIN",1);
					}
					else if (GamePlace == 2)
					{
						AchievementManager.AddVarCount("Court B KO WIN",1);
					}
					else if(GamePlace == 3)
					{
						AchievementManager.AddVarCount("Court A KO WIN",1);
					}
					
					
				}
				else if(GameLevel ==3)
				{
					
					if(GamePlace ==1)
					{
						AchievementManager.AddVarCount("HARD Court C KO WIN",1);
					}
					else if (GamePlace == 2)
					{
						AchievementManager.AddVarCount("HARD Court B KO WIN",1);
					}
					else if(GamePlace == 3)
					{
						AchievementManager.AddVarCount("HARD Court A KO WIN",1);
					}
					AchievementManager.AddVarCount("single play clear",1);
				}

				
			}
			else
			{
				if(CurGameRound ==1)
				{
					AchievementManager.AddVarCount("DOWNNO1",1);
				}
				else if( CurGameRound ==2 )
				{
					AchievementManager.AddVarCount("DOWNNO2",1);
				}
				else if(CurGameRound == 3 )
				{
					
					AchievementManager.AddVarCount("DOWNNO3",1);
				}
				
				if(GameLevel ==2)
				{
					if(GamePlace ==1)
					{
						AchievementManager.AddVarCount("Court C LOSS",1);
					}
					else if (GamePlace == 2)
					{
						AchievementManager.AddVarCount("Court B LOSS",1);
					}
					else if(GamePlace == 3)
					{
						AchievementManager.AddVarCount("Court A LOSS",1);
					}
					
					
				}
				else if(GameLevel ==3)
				{
					
					if(GamePlace ==1)
					{
						AchievementManager.AddVarCount("Court C KO LOSS",1);
					}
					else if (GamePlace == 2)
					{
						AchievementManager.AddVarCount("Court B KO LOSS",1);
					}
					else if(GamePlace == 3)
					{
						AchievementManager.AddVarCount("Court A KO LOSS",1);
					}
					AchievementManager.AddVarCount("single play clear",1);
				}
				
			}
			
		}
		else if(GameMode == VERSUS_PLAY)
		{
			AchievementManager.AddVarCount("Double play 1",1);
			
		}
		else if(GameMode == TRAINING_PLAY)
		{
			AchievementManager.AddVarCount("finish traning mode",1);
		}
		
		MAchivementUIManager.GetSingleAchievement();	
	}
	
	/// <summary>
	/// Idle-hint state for CheckUserIsNotMove. PlayerDevIsNotMove marks an idle frame,
	/// NotRecCommandCount holds the fight clock value when idling began, RecCommandInterval is the
	/// idle seconds before the demo, IsNotRecCommand says a start value is held, and StartShowIntro
	/// says the demo is up.
	/// </summary>
	bool PlayerDevIsNotMove = false;
	float NotRecCommandCount = 0;
	float RecCommandInterval = 8.0f;
	bool IsNotRecCommand = true;
	bool StartShowIntro = false;
	
	//training
	void updateTrain()
	{
		// Step 8 sets trainEndTime. Three seconds later training ends as a player 1 win.
		if(trainEndTime != 0 && Time.time >= trainEndTime)
		{
			trainEndTime = 0;
			ProcessGameOver(1);
			menuResult.SendMessage("showResultAnim", 3);
			return;
		}
		
		// Hits are ignored until 0.4 seconds after the last counted action ends.
		if(Time.time <= trainDelayTime + 0.4f)
			return;
		
		// Lessons 1 to 3 need player 1's current action to be a jab, uppercut or hook with an
		// attack result of 1. Lesson 4 needs a left punch with result 1, lessons 5 and 6 need a
		// robot result of 3 and 2, and lesson 7 needs isUniqueSkillAttack with result 1.
		string playerCurrentState = player1Process.getNowActionName();
		int playerHit = player1Process.getAttackResult();
		int robotHit = player2Process.getAttackResult();
		
		bool isOK = false;
		if(trainStep == 1)
		{
			if(playerCurrentState == "LeftJab" || playerCurrentState == "RightJab")
			{
				if(playerHit == 1)
				isOK = true;
			}
		}
		else if(trainStep == 2)
		{
			if(playerCurrentState == "LeftUppercut" || playerCurrentState == "RightUppercut")
			{
				if(playerHit == 1)
				isOK = true;
			}
		}
		else if(trainStep == 3)
		{
			if(playerCurrentState == "LeftHook" || playerCurrentState == "RightHook")
			{
				if(playerHit == 1)
				isOK = true;
			}
		}
		else if(trainStep == 4)
		{
			if((playerCurrentState == "LeftUppercut" || playerCurrentState == "LeftHook" || playerCurrentState == "LeftJab") &&
				playerHit == 1)
			{
				isOK = true;
			}
		}
		else if(trainStep == 5)
		{
			if(robotHit == 3)
			{
				isOK = true;
			}
		}
		else if(trainStep == 6)
		{
			if(robotHit == 2)
			{
				isOK = true;
			}
		}
		else if(trainStep == 7)
		{
			if(player1Process.isUniqueSkillAttack() && playerHit == 1)
			{
				isOK = true;
			}
		}
		
		if(isOK)
		{
			// Further hits are ignored until both players' actions have finished plus 0.4 seconds,
			// so one punch counts only once.
			trainDelayTime = Mathf.Max(player1Process.getNextActionTime(), player2Process.getNextActionTime());
			trainOKCount++;
			menuTrain.SendMessage("notifyTrainResult", true);

			// Five successes advance the step. The counter is reset to 0 in drawTrainUI on the
			// next picture change.
			if(trainOKCount >= 5)
			{
				nextStep();
			}
		}
	}
	
	void nextStep()
	{
		// Steps run from 1 to 8. Steps 1 to 3 use the full-body demo and steps 4 to 7 the hand
		// demo.
		trainStep++;
		menuTrain.SendMessage("notifyStepChange", trainStep);
		trainChangePicTime = Time.time + 0.2f;
		trainShowPicStep = 1;
		
		if(trainStep == 0)
			trainMaxShowPicStep = 1;
		
		// Lessons 1 to 3 loop body demos with six picture frames, lessons 4 to 7 switch to the
		// hand figure, and lesson 8 hides both and schedules the end three seconds later.
		if(trainStep == 1)
		{
			trainMaxShowPicStep = 6;
			
			introPeople.SetActiveRecursively(true);
			introPeopleHand.SetActiveRecursively(false);
			
			SetIntroPeopAnim("ciquan");
		}
		else if(trainStep == 2)
		{
			trainMaxShowPicStep = 6;
			
			SetIntroPeopAnim("zhongquan");
		}
		else if(trainStep == 3)
		{
			trainMaxShowPicStep = 6;
			
			SetIntroPeopAnim("xiaduanzhongquan");
		}
		else if(trainStep == 4)
		{
			trainMaxShowPicStep = 1;
			
			introPeople.SetActiveRecursively(false);
			introPeopleHand.SetActiveRecursively(true);
			
			SetIntroPeopHandAnim("left_fist");
		}
		else if(trainStep == 5)
		{
			trainMaxShowPicStep = 2;
			
			SetIntroPeopHandAnim("evade");
		}
		else if(trainStep == 6)
		{
			trainMaxShowPicStep = 1;
			
			SetIntroPeopHandAnim("fangyu");
		}
		else if(trainStep == 7)
		{
			SetIntroPeopHandAnim("lethal_attck");
			
			trainMaxShowPicStep = 2;
		}
		else if(trainStep == 8)
		{
			introPeople.SetActiveRecursively(false);
			introPeopleHand.SetActiveRecursively(false);
			
			trainEndTime = Time.time + 3.0f;
			trainMaxShowPicStep = 1;
		}
		
		// The robot is restricted per step: it only provokes while punches are practised, and
		// uppercuts or all punches are used for the dodge and guard steps.
		if(trainStep >= 1 && trainStep <= 4)
		{
			player2Process.setAIAssignAction("Provoke");
		}
		else if(trainStep == 5)
		{
			player2Process.setAIAssignAction("LeftUppercut,RightUppercut");
		}
		else if(trainStep == 6)
		{
			player2Process.setAIAssignAction("LeftJab,RightJab,LeftUppercut,RightUppercut,LeftHook,RightHook");
		}
		else if(trainStep == 7)
		{
			player2Process.setAIAssignAction("Provoke");
		}
		else
		{
			// Lesson 8, and any later value, passes an empty action list.
			player2Process.setAIAssignAction("");
		}
	}
	
	/// <summary>
	/// Plays a looping clip on the body demo figure. An empty name does nothing.
	/// </summary>
	void SetIntroPeopAnim(string animName)
	{
		if(introPeople == null || animName == "")
					return;
		
		introAnim = introPeople.animation[animName];
		introAnim.wrapMode = WrapMode.Loop;
		introPeople.animation.Play(animName);
	}
	
	/// <summary>
	/// Plays a looping clip on the hand demo figure, with the same early return.
	/// </summary>
	void SetIntroPeopHandAnim(string animName)
	{
		if(introPeople == null || animName == "")
					return;
		
		introAnim = introPeopleHand.animation[animName];
		introAnim.wrapMode = WrapMode.Loop;
		introPeopleHand.animation.Play(animName);
	}
	
	/// <summary>
	/// Plays a looping clip on any figure, but not while paused, so a hint does not start behind
	/// the pause menu.
	/// </summary>
	void ShowWhitePeople(GameObject go,string animName)
	{
		
		if(go==null|| animName == "")
			return;
		
		if(IsGamePause)
			return;
		
		Debug.Log("go name:"+go.name+" SetIntroPeopAnim:"+animName);
		
		introAnim = go.animation[animName];
		introAnim.wrapMode = WrapMode.Loop;
		go.animation.Play(animName);
	}
	
	/// <summary>
	/// Shake hint figures. They are static because the static PauseGame stops and hides them.
	/// </summary>
	private static GameObject introPeopleShakeHand = null;
	private static GameObject introPeopleShakeHand_2 = null;
	
	/// <summary>
	/// Draws the training panel on each OnGUI call: background, lesson text, the lesson's demo and
	/// one red mark per success. Positions are percentages of the screen, so xRate * 72 is 72% of
	/// the width.
	/// </summary>
	void drawTrainUI()
	{
		// Pausing hides both demo figures and draws nothing.
		if(IsGamePause)
		{
			introPeople.SetActiveRecursively(false);
			introPeopleHand.SetActiveRecursively(false);
			return;
		}
		
		if(GameStep == SOLMEZA_GameState.WinLose || GameStep == SOLMEZA_GameState.Over)
			return;
		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		float xRate = screenWidth / 100f;
		float yRate = screenHeight / 100f;
		
		GUI.DrawTexture(new Rect(xRate*72, yRate*10, xRate*28, yRate*90), SOLMEZA_GUIProcess.GetPicture("donghuabeijing"));
		string uniName = "Content"+trainStep;
		GUI.DrawTexture(new Rect(xRate*72, yRate*70, xRate*28, yRate*30), SOLMEZA_GUIProcess.GetLanguagePicture(uniName));
		
		// Every 0.2 seconds the frame advances and wraps to 1. A full success count is reset here,
		// after the fifth mark has been drawn.
		if(trainMaxShowPicStep > 0)
		{
			if(Time.time > trainChangePicTime)
			{
				if(trainOKCount >= 5)
					trainOKCount = 0;
				
				trainChangePicTime = Time.time+0.2f;
				trainShowPicStep++;
				if(trainShowPicStep > trainMaxShowPicStep)
					trainShowPicStep = 1;
			}
			
			if(trainStep == 0 || trainStep == 8)
			{
				// Lessons 0 and 8 draw a device picture, for example device1-Action8-1.
				uniName = "device"+SOLMEZA_GameFifo.ControlDevice1+"-Action"+trainStep+"-"+trainShowPicStep;
				GUI.DrawTexture(new Rect(xRate*73.5f, yRate*20.5f, xRate*25.5f, yRate*35f), SOLMEZA_GUIProcess.GetPicture(uniName));
			}
			else if(trainStep>=1&&trainStep<=3)
			{
				introPeople.SetActiveRecursively(true);
				introPeopleHand.SetActiveRecursively(false);
				if(!introPeople.animation.isPlaying)
				{
					introPeople.animation.Play();
				}
				
			}
			else if(trainStep>=4&&trainStep<=7)
			{
				introPeople.SetActiveRecursively(false);
				introPeopleHand.SetActiveRecursively(true);
				
				if(!introPeopleHand.animation.isPlaying)
				{
					introPeopleHand.animation.Play();
				}
				
				if(trainStep == 7)
				{
					// Lesson 7 draws a blinking AP bar held at 54% over the cover, the same layout
					// as player 1's bar in drawFightUI.
					int trainImageFalse = System.Convert.ToInt32(Time.time * 5.0f)%2;
					
					float curRate = 0.54f;
					float fWidth = xRate*44;
					float hHeight= xRate*5.5f;
					Graphics.DrawTexture(new Rect(xRate*2.5f, xRate*1.75f,fWidth *curRate,hHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue"), new Rect(0, 0, curRate, 1), 0, 0, 0, 0);
					if(trainImageFalse == 1)
					{
						Graphics.DrawTexture(new Rect(xRate*2.5f, xRate*1.75f, fWidth * curRate,hHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue2"), new Rect(0, 0, curRate, 1), 0, 0, 0, 0);
					}
					GUI.DrawTexture(new Rect(xRate*2.5f, xRate*1.75f, fWidth, hHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Cover"), ScaleMode.ScaleAndCrop);
				}
				
			}
		}
		
		// Red marks start at 72.3% of the width and step 5.4% per success.
		for(int i=0;i<trainOKCount;i++)
		{
			GUI.DrawTexture(new Rect(xRate*72.3f+xRate*5.4f*i, yRate*57.3f, xRate*6, xRate*6), SOLMEZA_GUIProcess.GetPicture("red"));
		}
	}
	
	/// <summary>
	/// Draws both status bars on each OnGUI call, then manages the shake hint figures. Each bar
	/// maps its value ratio into the textured span between its min and max scale. With 50% HP,
	/// player 1's fill ends at 0.17 + 0.70 × 0.5 = 0.52 of the bar width.
	/// </summary>
	void drawFightUI()
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		float xRate = screenWidth / 100f;
		float yRate = screenHeight / 100f;
		
		// Heights and vertical offsets also use xRate, so the bars keep their shape on any screen
		// aspect.
		float titleWidth = xRate*44;
		float titleHeight = xRate*5.5f;
		float titleX = xRate*2.5f;
		float titleY = xRate*0.6f;
		float titleX2 = xRate*52.5f;
		//draw title 左边hp作用域(0.17f,0.87)
		float hpMinScale = 0.17f;
		float hpMaxScale = 0.87f;
		
		//绿色条左边sp作用域(0.16f,0.827)
		float spMinScale = 0.16f;
		float spMaxScale = 0.827f;
		
		float apMinScale = 0.148f;
		float apMaxScale = 0.54f;
		
		
		
		// The 2P bars are mirrored, so the range is flipped. The HP range becomes 0.13..0.83, and
		// 50% HP starts the fill at 0.48.
		float tempHpMinScale = 1-hpMaxScale;
		float tempHpMaxScale = 1-hpMinScale;
		
		float tempSpMinScale = 1-spMaxScale;
		float tempSpMaxScale = 1-spMinScale;
		
		
		float tempApMinScale = 1-apMaxScale;
		float tempApMaxScale = 1-apMinScale;
		float hpScale = 1.0f;
		
		
		// Toggles between 0 and 1 about five times a second, so the bar blinks.
		int trainImageFalse = System.Convert.ToInt32(Time.time * 5.0f)%2;//5.0f for change pic time
		//pleyer percent
		float p1HpPercent = (float)player1Process.getNowHP() / (float)player1Process.getMaxHP();
		float p1AbPercent = (float)player1Process.getNowSP() / (float)player1Process.getMaxSP();
		float p1ExPercent = (float)player1Process.getNowAP() / (float)player1Process.getMaxAP();
				
		float p2HpPercent = (float)player2Process.getNowHP() / (float)player2Process.getMaxHP();
		float p2AbPercent = (float)player2Process.getNowSP() / (float)player2Process.getMaxSP();
		float p2ExPercent = (float)player2Process.getNowAP() / (float)player2Process.getMaxAP();
		
		// 1P
		GUI.DrawTexture(new Rect(titleX, titleY, titleWidth, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bottom"), ScaleMode.ScaleAndCrop);
		
		// Characters 2 and 3 get their own flag pictures, and any other id uses the first.
		string uniName = "AK_China_Half_T";
		if(Game1P == 2)
			uniName = "AK_Brazil_Half_T";
		else if(Game1P == 3)
			uniName = "AK_USA_Half_T";
			
		GUI.DrawTexture(new Rect(xRate*2.5f, xRate*1f, xRate*5.5f, xRate*4.5f), SOLMEZA_GUIProcess.GetPicture(uniName));
		GUI.DrawTexture(new Rect(xRate*3.5f, xRate*3.2f, xRate*5.5f, xRate*3f), SOLMEZA_GUIProcess.GetPicture("Ak_text_1P_en"));
		
		//hp
		hpScale = hpMinScale + (hpMaxScale-hpMinScale) * p1HpPercent;
		
		uniName = "";
		// Colour bands: 0.67 and above is yellow, 0.34 up to 0.67 is orange, and anything lower is
		// red.
		if(p1HpPercent >= 0.67 && p1HpPercent <= 1.0f)
			uniName = "Ak_Bar_1P_Yellow";
		else if(p1HpPercent >= 0.34 && p1HpPercent < 0.67)
			uniName = "Ak_Bar_1P_Orange";
		else
			uniName = "Ak_Bar_1P_Red";
		Graphics.DrawTexture(new Rect(titleX,titleY, titleWidth*hpScale, titleHeight), SOLMEZA_GUIProcess.GetPicture(uniName), new Rect(0, 0, hpScale, 1), 0, 0, 0, 0);
		//ap
		hpScale = spMinScale + (spMaxScale-spMinScale)*p1AbPercent;		
		Graphics.DrawTexture(new Rect(titleX,titleY, titleWidth*hpScale, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Green"), new Rect(0, 0, hpScale, 1), 0, 0, 0, 0);
		//ex
		hpScale = apMinScale + (apMaxScale-apMinScale)*p1ExPercent;
		Graphics.DrawTexture(new Rect(titleX,titleY, titleWidth*hpScale, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue"), new Rect(0, 0, hpScale, 1), 0, 0, 0, 0);
		// The blue bar blinks once AP reaches half its maximum, using integer division.
		if(player1Process.getNowAP() >= player1Process.getMaxAP()/2 && trainImageFalse == 1)
		{
			Graphics.DrawTexture(new Rect(titleX,titleY, titleWidth*hpScale, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue2"), new Rect(0, 0, hpScale, 1), 0, 0, 0, 0);
		}
		//cover
		GUI.DrawTexture(new Rect(titleX,titleY, titleWidth, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Cover"),ScaleMode.ScaleAndCrop);
		
		//2P
		GUI.DrawTexture(new Rect(titleX2,titleY, titleWidth, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bottom_Right"),ScaleMode.ScaleAndCrop);
		
		uniName = "AK_China_Half_T";
		if(Game2P == 2)
			uniName = "AK_Brazil_Half_T";
		else if(Game2P == 3)
			uniName = "AK_USA_Half_T";
			
		GUI.DrawTexture(new Rect(xRate*90, xRate*1f, xRate*5.5f, xRate*4.5f), SOLMEZA_GUIProcess.GetPicture(uniName));
		
		// The CPU label is shown except in versus and online play, which use the 2P label.
		string text2P = "Ak_text_CPU_en";
		if(GameMode == VERSUS_PLAY || GameMode == ONLINE_PLAY)
			text2P = "Ak_text_2P_en";
		GUI.DrawTexture(new Rect(xRate*91, xRate*3.2f, xRate*5.5f, xRate*3f), SOLMEZA_GUIProcess.GetPicture(text2P));
		
		//hp
		hpScale = tempHpMinScale + (tempHpMaxScale-tempHpMinScale)*(1-p2HpPercent);
		
		uniName = "";
		if(p2HpPercent >= 0.67 && p2HpPercent <= 1.0f)
		{
			uniName = "Ak_Bar_2P_Yellow";
		}
		else if(p2HpPercent >= 0.34 && p2HpPercent < 0.67)
		{
			uniName = "Ak_Bar_2P_Orange";
		}
		else
			uniName = "Ak_Bar_2P_Red";
		
		
		// The 2P fill starts at hpScale and runs to the bar's right end, using the matching right
		// part of the texture, so it empties from the left toward the right.
		Graphics.DrawTexture(new Rect(titleX2+(titleWidth*hpScale), titleY, titleWidth*(1-hpScale), titleHeight), SOLMEZA_GUIProcess.GetPicture(uniName), new Rect(hpScale, 0, 1-hpScale, 1), 0, 0, 0, 0);
		//ap
		hpScale = tempSpMinScale + (tempSpMaxScale-tempSpMinScale)*(1-p2AbPercent);
		Graphics.DrawTexture(new Rect(titleX2+(titleWidth*hpScale), titleY, titleWidth*(1-hpScale), titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Green_Right"), new Rect(hpScale, 0, 1-hpScale, 1), 0, 0, 0, 0);
		//ex
		hpScale = tempApMinScale + (tempApMaxScale-tempApMinScale)*(1-p2ExPercent);
		Graphics.DrawTexture(new Rect(titleX2+(titleWidth*hpScale), titleY, titleWidth*(1-hpScale), titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue_Right"), new Rect(hpScale, 0, 1-hpScale, 1), 0, 0, 0, 0);
		if(player2Process.getNowAP() >= player2Process.getMaxAP()/2 && trainImageFalse == 1)
		{
			Graphics.DrawTexture(new Rect(titleX2+(titleWidth*hpScale), titleY, titleWidth*(1-hpScale), titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Blue_Right2"), new Rect(hpScale, 0, 1-hpScale, 1), 0, 0, 0, 0);
		}
		//cover
		GUI.DrawTexture(new Rect(titleX2,titleY, titleWidth, titleHeight), SOLMEZA_GUIProcess.GetPicture("Ak_Bar_Cover_Right"),ScaleMode.ScaleAndCrop);

		// Outside Fight and FallCount, any shake hint figure that is playing is hidden.
		if(GameStep != SOLMEZA_GameState.Fight && GameStep != SOLMEZA_GameState.FallCount)
		{
			if(introPeopleShakeHand.animation.isPlaying)
				introPeopleShakeHand.SetActiveRecursively(false);
			if(introPeopleShakeHand_2.animation.isPlaying)
				introPeopleShakeHand_2.SetActiveRecursively(false);
			return;
		}
		
		if(IsGamePause)
			return;
		
		// A state type of 5 or more shows the shake hint figure.
		if(player1Process.getStateType() >= 5)
		{
			// In one-player play the shake hint replaces a punch demo that is showing. In versus,
			// player 1's hint uses the second figure and player 2's hint the first.
			if(GameMode == ONE_PLAY)
			{
				if(!introPeopleShakeHand.animation.isPlaying)
				{
					if(introPeopleFight.animation.isPlaying)
					{
						introPeopleFight.SetActiveRecursively(false);
						
					}
					
					
					introPeopleShakeHand.SetActiveRecursively(true);
					
					ShowWhitePeople(introPeopleShakeHand,"Shake");
				}
			}
			else if(GameMode == VERSUS_PLAY)
			{
				if(!introPeopleShakeHand_2.animation.isPlaying)
				{
					introPeopleShakeHand_2.SetActiveRecursively(true);
					ShowWhitePeople(introPeopleShakeHand_2,"Shake");
				}
			}
		}
		else
		{
			if(GameMode == ONE_PLAY)
			{
				if(introPeopleShakeHand.animation.isPlaying)
				{
					introPeopleShakeHand.animation.Stop();
					introPeopleShakeHand.SetActiveRecursively(false);
					
					Debug.Log("*******************Reset**********************");
					PlayerDevIsNotMove = false;
					IsParryOn = false;
					StartShowIntro = false;
					// After the shake demo ends, the idle timer restarts from now, so the fight
					// demo does not appear immediately.
					NotRecCommandCount = fightUseTime;
					IsNotRecCommand = true;
					
				}
			}
			else if(GameMode == VERSUS_PLAY)
			{
				if(introPeopleShakeHand_2.animation.isPlaying)
				{
					introPeopleShakeHand_2.animation.Stop();
					introPeopleShakeHand_2.SetActiveRecursively(false);
				}
			}
		}
		
		if(player2Process.getStateType() >= 5)
		{
			if(GameMode == VERSUS_PLAY)
			{
				if(!introPeopleShakeHand.animation.isPlaying)
				{
					introPeopleShakeHand.SetActiveRecursively(true);
					ShowWhitePeople(introPeopleShakeHand,"Shake");
				}
			}
		}
		else
		{
			if(GameMode == VERSUS_PLAY)
			{
				if(introPeopleShakeHand.animation.isPlaying)
				{
					introPeopleShakeHand.animation.Stop();
					introPeopleShakeHand.SetActiveRecursively(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Draws only while the match is running and no achievement info popup is open: the training
	/// panel in training, the fight bars otherwise. GUI.depth 2 places this under GUI drawn at
	/// lower depths.
	/// </summary>
	void OnGUI()
	{
		if(SOLMEZA_LoadingProcess.IsLoading())
			return;
		if(GameStep == SOLMEZA_GameState.None)
			return;
		if(SOLMEZA_GlobalProcess.g_IsLoadGame)
			return;
		GUI.depth = 2;
		
		if(GameMode == TRAINING_PLAY && MAchivementUIManager.Instance().mInfoUI == null)
		{
			drawTrainUI();
		}
		else if(MAchivementUIManager.Instance().mInfoUI == null)
		{
			drawFightUI();
		}
		
		if(bIsCurShowAchivement)
		{
			ShowAchivementUI();
		}
	}
	
	
	/// <summary>
	/// Picks the current achievement entry while the achievement overlay is active.
	/// </summary>
	void ShowAchivementUI()
	{
		// Does nothing when the index is past the end of the list.
		if((m_CurAchivementIdx + 1) > g_Achivementlist.Count)
		{
			return;
		}
		
		m_CurAchive = (AchievementData)g_Achivementlist[m_CurAchivementIdx];
	}
}
