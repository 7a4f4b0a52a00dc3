/*
 * Runs one fighter in a two-fighter match. It turns local keys, AI choices or network commands
 * into named actions, plays their animations and decides when the next action may start. It also
 * resolves the opponent's swings against this fighter through the opponent instance it holds.
 * initPlayer must run first to bind the opponent, camera, stats and effect objects. During a fight
 * ManualUpdate restores stats, gathers input into a time-stamped key queue and, once
 * NextActionTime passes, runs a normal or special-state update; ManualCheck resolves the
 * opponent's swing when it reaches its judging step. Damage and stamina are computed only in
 * single-player, local versus or online-host modes.
 */
using System.Collections;
using UnityEngine;

/**
 * @brief 人物處理物件
 */
public class SOLMEZA_PlayerProcess : MonoBehaviour
{
	// 人物屬性
	private const int MaxAP = 1000;						// MAX AP 值
	/// <summary>
	/// Stays -1 until initPlayer. After that, 0 makes this an AI, 1 reads the local keyboard, and 3
	/// is a scripted AI that only picks from AIAssignAction. Any other value skips both input paths
	/// in ManualUpdate.
	/// </summary>
	private int PlayerType = -1;						// 人物型態
	/// <summary>
	/// Set to 1 or 2 from the root object's name in initPlayer, and left 0 if neither name matches.
	/// Used as a 1-based player index, for example PlayerID - 1 selects the sound channel and the
	/// control-key column.
	/// </summary>
	private int PlayerID;								// PLAYER ID
	
	/// <summary>
	/// The opposing fighter. Most combat decisions read its attack direction, part and step, and
	/// push results back into it through setAttackResult, applyAttackVal and setAction.
	/// </summary>
	private SOLMEZA_PlayerProcess EnemyProcess;				// 敵人處理物件
	/// <summary>
	/// Fetched from the player root in initPlayer; receives camera shakes and unique-skill notices.
	/// </summary>
	private SOLMEZA_PlayerCamera CameraProcess;				// 攝影機處理物件
	/// <summary>
	/// Looked up only in ONLINE_PLAY and null in every other mode, so each use of it sits behind an
	/// online-mode check.
	/// </summary>
	private SOLMEZA_NetGameProcess NetLogic;                // NETWORK 處理物件
	
	/// <summary>
	/// Raised once per successful block in notifyAttack; nothing in this class resets it.
	/// </summary>
	public int defenceCount;    
	/// <summary>
	/// Scene anchors for spawned effects. The hand anchors also parent the trail and hand-glow
	/// objects that initPlayer creates once and later toggles.
	/// </summary>
	public Transform headEffectPoint;					// 頭部中心特效定位點
	public Transform bodyEffectPoint;					// 身體中心特效定位點
	public Transform leftHandEffectPoint;				// 左手中心特效定位點
	public Transform rightHandEffectPoint;				// 右手中心特效定位點
	/// <summary>
	/// Base stats; NowATT, NowSPD and NowDOD fall back to its values when item timers expire or are
	/// cleared.
	/// </summary>
	private SOLMEZA_CharacterData Character;				// 人物基本資料
	/// <summary>
	/// The one-shot action in control, or null before the first setAction. Queries below return
	/// defaults while it is null.
	/// </summary>
	private SOLMEZA_PlayerAction NowAction;					// 目前動作資料
	
	// 人物行為控制參數
	private int NowActionStep; 							// 目前動作階段
	/// <summary>
	/// Type of the action currently in control. When NextActionTime passes, ManualUpdate copies
	/// NowStateType into it, so a finished one-shot hands control back to the looping state.
	/// </summary>
	private int NowActionType;							// 目前動作類型
	private int NowAttackDir; 							// 攻擊方向
	/// <summary>
	/// 0 marks an action without a mastery type. Any other value indexes Character.MASTER as
	/// NowAttackType - 1, so it must be 1 or more there.
	/// </summary>
	private int NowAttackType; 							// 攻擊招式
	private int NowAttackPart;							// 攻擊位置
	/// <summary>
	/// 0 while the swing is unresolved. The defender sets it to 1 for a hit, 2 for a block and 3
	/// for a dodge.
	/// </summary>
	private int NowAttackResult; 						// 攻擊結果
	/// <summary>
	/// Copied from the action's Special when a unique skill starts. A defender hit by the skill
	/// turns on special state (value - 1) when it is positive.
	/// </summary>
	private int NowUniqueSpecial;                        // 個人技特別攻擊
	/// <summary>
	/// Type of the looping state animation set by setStateAction. It becomes the action type once
	/// the current one-shot ends.
	/// </summary>
	private int NowStateType;							// 目前狀態類型
	/// <summary>
	/// Set when this attack began while the opponent was flagged as dodged, making it a
	/// counterattack. Damage is multiplied by CounterAttack, and isCanNotDefense reports true.
	/// </summary>
	private bool NowDodgeAttack;						// 目前是否閃躲攻擊
	/// <summary>
	/// Set when this fighter's swing was dodged. The opponent's next attack then starts as a
	/// counterattack.
	/// </summary>
	private bool NowBeDodge;							// 目前是否被閃躲
	/// <summary>
	/// Set by a "Special_n" action queued just before a typed attack. 1 adds dizziness on a
	/// counter, 2 breaks a block, 3 breaks guard on a counter hit, and 4 is a burst with a larger
	/// damage factor and a heavy hit effect.
	/// </summary>
	private int AttackSpecial;							// 攻擊特別效果
	
	// 人物狀態控制參數
	private int NowAP;									// 目前 AP 值
	/// <summary>
	/// Dizziness accumulator. Reaching Character.YUN while waiting or blocking starts the Drunk
	/// state, and checkRestore lowers it by 10 per restore step.
	/// </summary>
	private int NowYUN;									// 目前暈眩值
	/// <summary>
	/// Knockdown accumulator. checkKO fires when it reaches Character.DAO, and checkRestore lowers
	/// it by 2 per restore step.
	/// </summary>
	private int NowDAO;									// 目前 KO 值
	/// <summary>
	/// NowATT, NowSPD and NowDOD can be raised by items and are reset to the character values when
	/// the matching itemEndTime slot expires. NowSPD is a percentage applied to animation speed.
	/// </summary>
	private int NowATT;         // 目前攻擊值
	private
		int NowSPD;             // 目前移動速度
	private
		int NowDOD;             // 目前閃躲率
	/// <summary>
	/// True only while Provoke plays, and outside training only with at least 500 AP. During that
	/// window checkUniqueSkill converts typed attack keys into skill keys.
	/// </summary>
	private bool IsUniqueSkill;							// 目前是否能使用個人技
	/// <summary>
	/// Time.time before which no new input is acted on. Changed by setAction, setActionSpeed, AI
	/// pacing and the skill shortcuts.
	/// </summary>
	private float NextActionTime;						// 下ㄧ個動作時間
	/// <summary>
	/// Chosen per incoming attack in notifyAttack, and used for both the fall animation and the
	/// matching get-up.
	/// </summary>
	private int KOStateType;							// KO倒地狀態 1.正面  2.背面
	/// <summary>
	/// MinStateTime, MaxStateTime and MaxCtrlKeyCount are set by setStateAction. With CtrlKeyCount,
	/// they decide in SpecialActionUpdate when a dizzy, pant, hold or fall state may end.
	/// </summary>
	private float MinStateTime;							// 狀態最短時間
	private float MaxStateTime;							// 狀態最長時間
	private int MaxCtrlKeyCount;						// 狀態控制按鍵次數
	private int CtrlKeyCount;							// 目前控制按鍵次數
	/// <summary>
	/// checkRestore applies one regeneration step each time RestoreDelayTime has passed since this
	/// moment.
	/// </summary>
	private float LastRestoreTime;						// 狀態更新已過時間
	
	// AI 部分
	private int AILevel = 50;							// AI 難度
	/// <summary>
	/// Earliest time for the next AI decision; checkAIInput sets it after queuing something.
	/// </summary>
	private float AINextRunTime;						// 下一個行為時間
	/// <summary>
	/// A comma-separated list. For PlayerType 3 one entry is picked at random per decision.
	/// </summary>
	private string AIAssignAction = string.Empty;		// AI 指定行為
	/// <summary>
	/// Bounds of the random gap between AI decisions. For PlayerType 0, initPlayer derives them
	/// from AILevel; for example AILevel 56 gives 2 - 0.56 = 1.44 s and 5 - 1.12 = 3.88 s.
	/// </summary>
	private float AITimeUnitMin = 5;					// AI 行為最短時間
	private float AITimeUnitMax = 5;					// AI 行為最長時間
	/// <summary>
	/// Rolled 0 to 99 at step 1 of each action. The opposing AI compares it with its own level to
	/// decide whether and which way to dodge.
	/// </summary>
	private int AIDodgeRandom;                          // AI 閃躲隨機值
	/// <summary>
	/// Comma-separated punch sequences. The first four entries are always the single punches, which
	/// checkAIInput picks from alone when its roll is above 90.
	/// </summary>
	private ArrayList AIActionCombos = new ArrayList(); // AI 所使用的攻擊招式組合
	/// <summary>
	/// Pending AI actions. ManualUpdate moves one entry into KeyQueue per tick once NextActionTime
	/// has passed.
	/// </summary>
	private ArrayList AIActionQueue = new ArrayList();  // AI 下ㄧ個動作
	/// <summary>
	/// Four ascending thresholds. An AI roll below the first parries, below the second taunts,
	/// below the third dodges, and anything else attacks.
	/// </summary>
	private ArrayList AIActionRandomArray = new ArrayList();// AI 招式隨機值陣列
	
	// 招式命令鍵資料
	private ArrayList ActionKeys = new ArrayList();		// 行為按鍵表
	/// <summary>
	/// Pending input names. The update methods ignore an entry older than 0.3 s, and sendAction
	/// empties the queue after every dispatch.
	/// </summary>
	private ArrayList KeyQueue = new ArrayList();		// 按鍵佇列
	/// <summary>
	/// Stays index-aligned with KeyQueue because addKeyQueue and clearKeyQueue always change both.
	/// </summary>
	private ArrayList KeyTimeQueue = new ArrayList();		// 按鍵時間佇列
	
	// 特效
	private GameObject RedScreen;				// 紅色中彈畫面
	/// <summary>
	/// Hide time for the hit overlay. updateRedScreen uses the seconds left as the overlay's alpha.
	/// </summary>
	private float RedScreenTime;				// 紅色中彈畫面時間
	 
	private GameObject EffectLeftHand;			// 左手防禦特效
	private GameObject EffectRightHand;			// 右手防禦特效
	private GameObject UniqueEffectHandLeft;	// 個人技左手特效
	private GameObject UniqueEffectHandRight;	// 個人技右手特效
	/// <summary>
	/// Keyed by effect name, such as "Skill_&lt;Name&gt;_S_01_B". showAdvUniqueSkillEffect rebuilds
	/// the same key from the playing action's name.
	/// </summary>
	private Hashtable SkillHandLeftTable = new Hashtable();			// 個人技左手特效Table
	private Hashtable SkillHandRightTable = new Hashtable();		// 個人技右手特效Table
	private GameObject EffectTrailLeft;			// 左手揮拳殘影特效
	private GameObject EffectTrailRight;		// 右手揮拳殘影特效
	/// <summary>
	/// Created with emission off and parented to this fighter in initPlayer.
	/// </summary>
	private GameObject EffectDizziness;			// 人物暈眩特效
	
	// Camera 部分
	private GameObject CameraObject;			// 攝影機物件
	private MonoBehaviour CamMotionBlur;		// 攝影機運動模糊物件
	private bool IsOnceMotionBlur;				// 是否運動模糊一次
	private bool IsLastMotionBlur;				// 結束時是否運動模糊
	
	// 安卓 OS 按鍵
	private bool isSkillBtnDown;				// 目前是否按下個人技按鍵
	
	
	// 角色屬性
	private string NowStateAnimName = string.Empty;	// 目前狀態動作名稱
	/// <summary>
	/// Five flags indexed by the special-status enums; 1 means active. getSpecialState and
	/// processAction read them.
	/// </summary>
	private int[] SpecialStateVal = new int[5];		// 特殊狀態
	/// <summary>
	/// Expiry times for the flags above. A value of 0 means no timed expiry, and checkRestore
	/// clears a flag once its time has passed.
	/// </summary>
	private float[] SpecialStateTime = new float[5];// 特殊狀態時間
	/// <summary>
	/// These defaults are replaced by the character's values in initPlayer.
	/// </summary>
	private int MaxHP = 10000;						// 最大生命值
	private int MaxSP = 10000;						// 最大體力值
	private int NowHP = 10000;						// 目前生命值
	private int NowSP = 10000;						// 目前體力值
	/// <summary>
	/// Expiry times for item boosts: slot 0 attack, slot 1 speed, slot 2 dodge. A value of 0 means
	/// no boost is running.
	/// </summary>
	private
		float[]
			itemEndTime = new float[3];			// 道具功能時間

	/**
	 * 設定揮拳動作效果
	 * @param step 揮拳動作效果階段
	 * @return void
	 */
	public void setActionStep(int step)
	{
		// Ignored before any action has played. Repeating the current step is also ignored, so
		// each phase's speed change is applied at most once per action.
		if (NowAction == null) return;
		if (NowActionStep == step) return;
		
		NowActionStep = step;
		
		// 動作階段1
		if (NowActionStep == 1) {
			// The roll for this swing, exposed to the opposing AI through getAIDodgeRandom while
			// isAICanDodge is true.
			AIDodgeRandom = Random.Range(0, 100);
			
			// setActionSpeed multiplies the animation speed and rescales the time left by the same
			// factor, so phase factors compound across steps.
			if (isBaseUniqueSkillAttack() == true) {
				setActionSpeed(SOLMEZA_GameData.UniqueSkilPer1);
			}
			
			// 動作階段2
		} else if (NowActionStep == 2) {
			if (NowDodgeAttack == true) {
				// Dividing by DodgeAttackPer cancels the factor setAction applied when the
				// counterattack began. The swing therefore runs at its normal pace from step 2.
				setActionSpeed(1 / SOLMEZA_GameData.DodgeAttackPer);
			}
			
			// 動作階段3
		} else if (NowActionStep == 3) {
			if (isUniqueSkillAttack() == true) {
				if (isBaseUniqueSkillAttack() == true) {
					if (NowAttackResult == 1 || NowAttackResult == 2) {
						// A base skill gets its second factor only if it connected or was blocked.
						setActionSpeed(SOLMEZA_GameData.UniqueSkilPer2);
					}
				}
			} else if (NowBeDodge == true) {
				// A dodged normal swing gets this factor on top of the MissPer factor applied when
				// the dodge was reported.
				setActionSpeed(SOLMEZA_GameData.BeDodgeAttackPer);
			}
			
			// 動作階段4
		} else if (NowActionStep == 0) {
			// Step 0 ends the action: flags and effects are cleared and the type drops to WAIT.
			resetSpeicalParameters();
			if (NowActionType == (int)eActionStatus.ATTACK && NowAttackType == 1) {
				// Putting NextActionTime in the past lets the next ManualUpdate tick act on fresh
				// input at once after a type-1 attack.
				NextActionTime = Time.time - 1;
			}
			NowActionType = (int)eActionStatus.WAIT;
		}
	}
	
	/**
	 * 宣告本動作受影響動作
	 * @param type 方向種類 0:左攻擊 1:右攻擊 2:組合攻擊
	 * @return void
	 */
	public void setInjuredAnim(int type)
	{
		// Only during the Fight step, and only if the opponent is currently hittable; otherwise no
		// reaction and no damage.
		if (SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fight) return;
		if (EnemyProcess.canBeAttack() == false) return;
		
		// Random.Range on integers excludes the upper bound, so the left and right reactions pick
		// variant 1, 2 or 3.
		if (type == 0) {
			EnemyProcess.setAction("UniqueInjure_Left" + Random.Range(1, 4));
		} else if (type == 1) {
			EnemyProcess.setAction("UniqueInjure_Right" + Random.Range(1, 4));
		} else if (type == 2) {
			EnemyProcess.setAction("UniqueInjure_Combo");
		}
		
		// 只有 VS NPC 或 VS PLAYER LOCAL 或 VS PLAYER NET HOST 有效
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY && Game_CommonDefine.IsHost()) {
			// Damage is half of attack times the action's AttPer. For example, ATT 200 and AttPer
			// 1.2 give 120 HP, and a ratio of 0.5 adds 60 AP. The defender still subtracts its DEF
			// in applyAttackVal.
			float hp = NowATT * NowAction.AttPer * 0.5f;
			int nHp = System.Convert.ToInt32(hp);
			float ratio = SOLMEZA_GameData.ApPer + SOLMEZA_GameData.GetAddApPer(Character.LVL);
			int nAp = System.Convert.ToInt32(hp * ratio);
			EnemyProcess.applyAttackVal(nHp, 0, nAp, 0);
		}
		
		// Visual effects are skipped on a dedicated server; the damage above has already been
		// applied.
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		// Substring(11, 5) of a name such as "UniqueSkill_S_01" is "_S_01", giving
		// "Skill_<Name>_S_01_D".
		string s_HitFix = "Skill_" + Character.Name + NowAction.AnimName.Substring(11, 5) + "_D";
		Vector3 effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.02f, 0));
		GameObject _effect = SOLMEZA_GlobalProcess.CreatEffectObject(s_HitFix, effectPoint, CameraObject.transform.rotation, true);
		// The spawned hit effect is removed after one second.
		Destroy(_effect, 1);
	}
	
	/**
	 * 初始化玩家
	 * @param type 玩家類型
	 * @param enemyProcess 對手處理物件
	 * @param setCharacter 玩家角色資料
	 * @param cam 攝影機物件
	 * @return void
	 */
	public void initPlayer(int type, MonoBehaviour enemyProcess, SOLMEZA_CharacterData chara, GameObject cam)
	{
		PlayerType = type; // 玩家形態 0:AI 1:LOCAL 2:NET 
		// The passed behaviour must be a SOLMEZA_PlayerProcess, or this cast throws.
		EnemyProcess = (SOLMEZA_PlayerProcess)enemyProcess;
		Character = chara;
		CameraObject = cam;
		CamMotionBlur = CameraObject.GetComponent<MotionBlur>();
		
		// The round starts at full HP and SP with base attack, speed and dodge.
		MaxHP = Character.HP;
		MaxSP = Character.SP;
		NowHP = MaxHP;
		NowSP = MaxSP;
		NowATT = Character.ATT;
		NowSPD = Character.SPD;
		NowDOD = Character.DOD;
		// NetLogic is only resolved online; in every other mode it stays null.
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
			NetLogic = GameObject.Find("NetLogic").GetComponent<SOLMEZA_NetGameProcess>();
		}
		
		// For an NPC this component is on the root object. For a player character it sits on a
		// child, so the parent is the root used for naming and camera lookup.
		Transform playerTf = null;
		if (Character.NPC == true) {
			playerTf = transform;
		} else {
			playerTf = transform.parent;
		}
		
		// The root name decides both PlayerID and which hit overlay this fighter uses.
		if (playerTf.name == "Player1P") {
			PlayerID = 1;
			RedScreen = GameObject.Find("1PRedScreen");
		} else if (playerTf.name == "Player2P") {
			PlayerID = 2;
			RedScreen = GameObject.Find("2PRedScreen");
		}
		
		// initCamera needs PlayerID, so it must run after the name check above.
		CameraProcess = playerTf.GetComponent<SOLMEZA_PlayerCamera>();
		CameraProcess.initCamera(PlayerID, CameraObject, this);
		
		// 設定動作按鍵與動作設定
		foreach (SOLMEZA_PlayerAction TempAnim in SOLMEZA_GlobalProcess.g_Actions) {
			// 動作按鍵
			if (PlayerType == 1) {
				// Online, each machine reads key column 0. In local versus, column PlayerID - 1
				// gives 2P its own keys.
				if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
					if (TempAnim.CtrlKeys.Length > 0) ActionKeys.Add(TempAnim.CtrlKeys[0]);
				} else {
					if (TempAnim.CtrlKeys.Length > 0) ActionKeys.Add(TempAnim.CtrlKeys[PlayerID - 1]);
				}
			}
			
			// 動作設定
			AnimationState _state = animation[TempAnim.AnimName];
			// Actions with no clip on this model are skipped.
			if (_state != null) {
				// 設定動作播放參數
				if (TempAnim.ActionLayer == 1) {
					// Layer-1 clips play once above the looping layer-0 states, so one-shot moves
					// override the stance while they run.
					_state.wrapMode = WrapMode.Once;
					_state.layer = 1;
				} else {
					_state.wrapMode = WrapMode.Loop;
					_state.layer = 0;
				}
				
				// Every configured clip starts with a weight of 0.5.
				_state.weight = 0.5f;
			}
		}
		
		// 初始化 AI 參數
		if (PlayerType == 3) { // 是否為第四 PLAYER
			AITimeUnitMin = 3.5f;
			AITimeUnitMax = 3.5f;
			AIAssignAction = "Provoke";
		} else if (PlayerType == 0) { // 是否為 AI
			// Random.Range excludes the maximum, so the levels roll 20–29, 50–59 and 90–99. Any
			// other GameLevel keeps 50.
			if (SOLMEZA_GameProcess.GameLevel == 1) { // 初級關卡
				AILevel = Random.Range(20, 30);
			} else if (SOLMEZA_GameProcess.GameLevel == 2) { // 中級關卡
				AILevel = Random.Range(50, 60);
			} else if (SOLMEZA_GameProcess.GameLevel == 3) { // 高級關卡
				AILevel = Random.Range(90, 100);
			}
			AILevel++; // AI 判斷資訊來自對戰後的返回訊息，有時間差，所以加一
			
			// Worked case: AILevel 100 gives a minimum of 1.0 s and a maximum of 3.0 s between
			// decisions.
			AITimeUnitMin = 2 - AILevel / 100.0f;
			AITimeUnitMax = 5 - AILevel / 50.0f;
			
			// These four single punches always occupy the first four indices.
			AIActionCombos.Add("LeftHook");
			AIActionCombos.Add("RightHook");
			AIActionCombos.Add("LeftUppercut");
			AIActionCombos.Add("RightUppercut");
			
			// Tiers are picked after the increment. A level-1 roll of 29 becomes 30 and gets the
			// middle tier, and a level-2 roll of 59 becomes 60 and gets the strongest tier.
			if (AILevel < 30) { // 菜鳥
				// Here a roll of 0–29 parries, 30–39 taunts, 40–49 dodges and 50 or more attacks.
				AIActionRandomArray.Add(30);
				AIActionRandomArray.Add(40);
				AIActionRandomArray.Add(50);
				AIActionRandomArray.Add(100);
				
				AIActionCombos.Add("LeftJab,RightUppercut");
				AIActionCombos.Add("RightJab,LeftUppercut");
				AIActionCombos.Add("LeftJab,RightHook");
				AIActionCombos.Add("RightJab,LeftHook");
			} else if (AILevel < 60) { // 中級
				AIActionRandomArray.Add(15);
				AIActionRandomArray.Add(30);
				AIActionRandomArray.Add(45);
				AIActionRandomArray.Add(100);
				
				AIActionCombos.Add("LeftJab,LeftJab");
				AIActionCombos.Add("RightJab,RightJab");
				AIActionCombos.Add("LeftJab,RightJab");
				AIActionCombos.Add("RightJab,LeftJab");
				AIActionCombos.Add("LeftJab,RightUppercut");
				AIActionCombos.Add("RightJab,LeftUppercut");
				AIActionCombos.Add("LeftJab,RightHook");
				AIActionCombos.Add("RightJab,LeftHook");
				AIActionCombos.Add("LeftHook,RightUppercut");
				AIActionCombos.Add("RightHook,LeftUppercut");
			} else { // 強人
				// The strongest tier parries only on rolls 0–4 and otherwise mostly attacks, using
				// three-punch combos.
				AIActionRandomArray.Add(5);
				AIActionRandomArray.Add(10);
				AIActionRandomArray.Add(20);
				AIActionRandomArray.Add(100);
				
				AIActionCombos.Add("LeftJab,LeftJab,LeftJab");
				AIActionCombos.Add("RightJab,RightJab,RightJab");
				AIActionCombos.Add("LeftJab,RightHook,LeftUppercut");
				AIActionCombos.Add("RightJab,LeftHook,RightUppercut");
				AIActionCombos.Add("LeftHook,RightJab,RightUppercut");
				AIActionCombos.Add("RightHook,LeftJab,LeftUppercut");
				AIActionCombos.Add("LeftHook,RightUppercut,LeftJab");
				AIActionCombos.Add("RightHook,LeftUppercut,RightJab");
				AIActionCombos.Add("RightUppercut,LeftJab,RightUppercut");
				AIActionCombos.Add("LeftUppercut,RightJab,LeftUppercut");
				AIActionCombos.Add("LeftHook,RightHook,LeftHook");
				AIActionCombos.Add("RightHook,LeftHook,RightHook");
			}
		}
		
		// Each hand effect is created once here with emission off and is only toggled later.
		EffectLeftHand = initHandEffect("Counterattack_Hand", 0);
		EffectRightHand = initHandEffect("Counterattack_Hand", 1);
		
		UniqueEffectHandLeft = initHandEffect("UniqueSkill_Hand_" + Character.Name, 0);
		UniqueEffectHandRight = initHandEffect("UniqueSkill_Hand_" + Character.Name, 1);
		
		// These names must match the keys built from the action name in showAdvUniqueSkillEffect.
		string s_EffectBS = "Skill_" + Character.Name + "_S_01_B";
		string s_EffectBL = "Skill_" + Character.Name + "_L_01_B";
		
		// Hashtable.Add throws on a duplicate key, so initPlayer can run only once per instance.
		SkillHandLeftTable.Add(s_EffectBS, initHandEffect(s_EffectBS, 0) as GameObject);
		SkillHandLeftTable.Add(s_EffectBL, initHandEffect(s_EffectBL, 0) as GameObject);
		
		SkillHandRightTable.Add(s_EffectBS, initHandEffect(s_EffectBS, 1) as GameObject);
		SkillHandRightTable.Add(s_EffectBL, initHandEffect(s_EffectBL, 1) as GameObject);
		
		// 揮拳殘影特效
		EffectTrailLeft = SOLMEZA_GlobalProcess.CreatEffectObject("Trail_Hand", leftHandEffectPoint.TransformPoint(new Vector3(-0.08f, 0.03f, 0)), Quaternion.identity, false);
		// Parenting makes the trail follow the fist.
		EffectTrailLeft.transform.parent = leftHandEffectPoint;
		// The trail stays inactive until showTrailEffect enables it for a swing.
		EffectTrailLeft.active = false;
		
		EffectTrailRight = SOLMEZA_GlobalProcess.CreatEffectObject("Trail_Hand", rightHandEffectPoint.TransformPoint(new Vector3(-0.08f, 0.03f, 0)), Quaternion.identity, false);
		EffectTrailRight.transform.parent = rightHandEffectPoint;
		EffectTrailRight.active = false;
		
		// 暈眩特效
		Vector3 effectpoint = Vector3.zero;
		// The dizziness effect is spawned at the origin and then parented to this fighter with
		// emission off.
		EffectDizziness = SOLMEZA_GlobalProcess.CreatEffectObject("Dizziness", effectpoint, Quaternion.identity, false);
		EffectDizziness.transform.parent = transform;
		EffectDizziness.particleEmitter.emit = false;
	}



	/**
	 * 播放全局動作
	 * @param sAnimName 播放的動作名稱
	 * @return void
	 */
	public void setAction(string sAnimName)
	{
		// Any ongoing movement is stopped before the new action takes over.
		SOLMEZA_GameProcess.StopMove();
		
		// The previous one-shot clip is stopped so it does not blend under the new one.
		if (NowAction != null && animation.IsPlaying(NowAction.AnimName)) {
			animation.Stop(NowAction.AnimName);
		}
		
		NowAction = SOLMEZA_GlobalProcess.GetAction(sAnimName);
		NowActionType = NowAction.ActionType;
		NowAttackDir = NowAction.AttackDir;
		NowAttackType = NowAction.AttackType;
		NowAttackPart = NowAction.AttackPart;
		// Clears the previous action's step, result, dodge flags, effects and skill eligibility,
		// so the new action's phases start fresh.
		resetSpeicalParameters();
		
		AnimationState _state = animation[NowAction.AnimName];
		// Speed is built as PlaySpeed × speed-down penalty × mastery factor × NowSPD/100. For
		// example, 1 × 0.8 × 1.1 × 1.2 gives 1.056.
		_state.speed = NowAction.PlaySpeed;
		
		// In single-player for 1P, uppercuts and hooks start partway into their clip, while jabs
		// get a fixed base speed of 1.5 before the factors below.
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY && PlayerID == 1) {
			if (NowAction.AnimName == "LeftUppercut" || NowAction.AnimName == "RightUppercut") {
				Debug.Log("shrink play anim!!!! speed:" + _state.speed + " anim.length" + _state.length);
				_state.time = 0.2f;
			} else if (NowAction.AnimName == "RightHook" || NowAction.AnimName == "LeftHook") {	
			Debug.Log("shrink play anim!!!! speed:"+_state.speed +" anim.length"+_state.length);
				_state.time = 0.4f;
			} else if (NowAction.AnimName == "RightJab" || NowAction.AnimName == "LeftJab") {
				Debug.Log("shrink play anim!!!! speed:"+_state.speed +" anim.length"+_state.length);
				_state.speed = 1.5f;
			}
		}
		
		if (SpecialStateVal[(int)eSpecialStatusEnum.SPEED_DOWN] == 1) {
			_state.speed *= SOLMEZA_GameData.SpeedDownPer;
		}
		if (NowAttackType != 0) {
			_state.speed *= SOLMEZA_GameData.GetAttackSpeed(NowAttackType, Character.MASTER[NowAttackType - 1]);
		}
		_state.speed *= NowSPD / 100.0f;
		
		// The duration is clip length divided by speed; a 1.2 s clip at speed 1.5 lasts 0.8 s.
		NextActionTime = Time.time + _state.length / _state.speed;
		
		// 判斷此動作是否能使用個人技
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.TRAINING_PLAY) {
			if (NowAction.AnimName == "Provoke") {
				IsUniqueSkill = true;
			} else {
				IsUniqueSkill = false;
			}
		} else {
			if (NowAction.AnimName == "Provoke" && NowAP >= 500) {
				IsUniqueSkill = true;
			} else {
				IsUniqueSkill = false;
			}
		}
		
		// Waiting never blocks input. Attacks and dodges add a recovery delay, while injuries
		// shorten the lock.
		if (NowActionType == (int)eActionStatus.WAIT) {
			NextActionTime = Time.time;
		} else if (NowActionType == (int)eActionStatus.ATTACK) { // 攻擊動作
			NextActionTime += SOLMEZA_GameData.AttackDelayTime;
			
			// 判斷是否施行個人技
			if (isUniqueSkillAttack() == true) {
				NowUniqueSpecial = NowAction.Special; // 取得個人技特別攻擊資訊
				// Base skills also report level 1, so base and small skills cost 500 AP, while a
				// large skill drains the gauge to zero.
				if (getUniqueSkillLevel() == 1) {
					NowAP -= 500;
				} else {
					NowAP = 0;
				}
				if (NowAP < 0) {
					NowAP = 0;
				}
				
				// 顯示攻擊特效
				int skillType = getUniqueSkillType();
				// Base skills light both trails and speed up. Advanced skills spawn the skill set
				// pieces and a special camera.
				if (isBaseUniqueSkillAttack() == true) {
					showBaseUniqueSkillEffect();
					setActionSpeed(SOLMEZA_GameData.UniqueSkilPer0);
				} else {
					showAdvUniqueSkillEffect();
					SOLMEZA_GameProcess.StartEffectCameraEx1(PlayerID, skillType);
				}
				CameraProcess.notifyUniqueSkill(skillType);
			} else if (EnemyProcess.isBeDodge() == true) {
				NowDodgeAttack = true;
				showHandEffect(NowAttackDir);
				setActionSpeed(SOLMEZA_GameData.DodgeAttackPer);
			}
		} else if (NowActionType == (int)eActionStatus.DODGE) { // 閃躲動作
			// Dodges add a fixed recovery delay to the lock.
			NextActionTime += SOLMEZA_GameData.DodgeDelayTime;
		} else if (NowActionType == (int)eActionStatus.INJURE) { // 受傷動作
			// Injury reactions end earlier than their clip length.
			NextActionTime -= SOLMEZA_GameData.InjuredDelayTime;
		}
		
		// 播放音效
		string s_SoundName = NowAction.SoundName;
		if (s_SoundName != string.Empty) {
			// The "@" placeholder in a sound name is replaced by the character name.
			s_SoundName = s_SoundName.Replace("@", Character.Name);
			SOLMEZA_SoundProcess.PlaySound(s_SoundName);
		}

		// The combo reaction plays five light punch sounds in sequence.
		if (NowAction.AnimName == "UniqueInjure_Combo") {
			SOLMEZA_SoundProcess.PlaySoundList("light_punch,light_punch,light_punch,light_punch,light_punch");
		}

		// The 0.2 s crossfade blends the new one-shot in from the current pose.
		animation.CrossFade(NowAction.AnimName, 0.2f);
		
		// Draw-away dodges step the fighter only when the opponent is idle. Turn-head reactions
		// always call MovePlayer, with a smaller third argument when not in WAIT. In these cases
		// the follow-up state is not started.
		bool skipNextAction = false;
		if (NowAction.AnimName == "RightDrawAway") {
			if (EnemyProcess.getActionType() == (int)eActionStatus.WAIT) {
				skipNextAction = true;
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.BACKWARD, 0.2f);
			}
		} else if (NowAction.AnimName == "LeftDrawAway") {
			if (EnemyProcess.getActionType() == (int)eActionStatus.WAIT) {
				skipNextAction = true;
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.FRONT, 0.2f);
			}
		} else if (NowAction.AnimName == "LeftTurnHead") {
			skipNextAction = true;
			if (NowStateType == (int)eActionStatus.WAIT) {
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.FRONT, 0.25f);
			} else {
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.FRONT, 0.0f);
			}
		} else if (NowAction.AnimName == "RightTurnHead") {
			skipNextAction = true;
			if (NowStateType == (int)eActionStatus.WAIT) {
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.BACKWARD, 0.25f);
			} else {
				SOLMEZA_GameProcess.MovePlayer(PlayerID, (int)eMoveDirection.BACKWARD, 0.0f);
			}
		}
		
		// Otherwise the action's follow-up state, if it names one, begins right away underneath
		// the one-shot.
		if (skipNextAction == false && NowAction.NextAction != string.Empty) {
			setStateAction(NowAction.NextAction);
		}
		
		// 只有 VS NPC 或 VS PLAYER LOCAL 或 VS PLAYER NET HOST 有效
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY && Game_CommonDefine.IsHost()) {
			// The stamina cost is charged only where stats are authoritative; other clients
			// receive the values through receiveNetFightVal.
			parseConsume();
		}
	}
	
	/**
	 * 播放狀態動作
	 * @param sAnimName 播放的動作名稱
	 * @return void
	 */
	public void setStateAction(string sAnimName)
	{
		// isPlayMoveAnim compares against this name.
		NowStateAnimName = sAnimName;

		// Stopping the sound first keeps at most one state sound per player channel.
		SOLMEZA_SoundProcess.StopStateSound(PlayerID - 1);
		
		SOLMEZA_PlayerAction TempAnim = SOLMEZA_GlobalProcess.GetAction(sAnimName);
		AnimationState _state = animation[TempAnim.AnimName];

		// Same speed pipeline as setAction, but without the mastery factor or the single-player
		// tweaks.
		_state.speed = TempAnim.PlaySpeed;
		if (SpecialStateVal[(int)eSpecialStatusEnum.SPEED_DOWN] == 1) {
			_state.speed *= SOLMEZA_GameData.SpeedDownPer;
		}
		_state.speed *= NowSPD / 100.0f;
		
		if (sAnimName == "FistPosition") {
			// 起始動作最佳化，使每個人物所看到的動畫不一樣
			_state.speed *= Random.Range(0.9f, 1.1f);
		}
		
		// 播放音效
		string s_SoundName = TempAnim.SoundName;
		if (s_SoundName != string.Empty) {
			s_SoundName = s_SoundName.Replace("@", Character.Name);
			SOLMEZA_SoundProcess.PlayStateSound(PlayerID - 1, s_SoundName);
		}
		
		// 播放動作
		if (TempAnim.ActionLayer == 2) {
			animation.CrossFade(sAnimName, 0.05f);
		} else {
			animation.CrossFade(sAnimName, 0.3f);
		}
		
		// 設定動作播放參數
		MinStateTime = Time.time + TempAnim.MinTime;
		MaxStateTime = Time.time + TempAnim.MaxTime;
		MaxCtrlKeyCount = TempAnim.KeyCount;

		// Local player only: a FIFO scene value of 3 is sent when entering a state of type 5 or
		// above, and 2 when leaving one. Online always uses player slot 1.
		if (PlayerType == 1) {
			if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
				if (TempAnim.ActionType >= 5) {
					SOLMEZA_GlobalProcess.SetFifoScene(1, 3);
				} else if (NowStateType >= 5) {
					SOLMEZA_GlobalProcess.SetFifoScene(1, 2);
				}
			} else {
				if (TempAnim.ActionType >= 5) {
					SOLMEZA_GlobalProcess.SetFifoScene(PlayerID, 3);
				} else if (NowStateType >= 5) {
					SOLMEZA_GlobalProcess.SetFifoScene(PlayerID, 2);
				}
			}
		}

		// Updated last so the check above still sees the previous state type.
		NowStateType = TempAnim.ActionType;
	}

	/**
	 * 播放攝影機動畫動作
	 * @param sAnimName 播放的動作名稱
	 * @return void
	 */
	public void playAction(string animName)
	{
		SOLMEZA_SoundProcess.StopStateSound(PlayerID - 1);
		
		// Unlike the other play methods, this one changes no action or state type, timers, speed
		// modifiers or key counts.
		SOLMEZA_PlayerAction TempAnim = SOLMEZA_GlobalProcess.GetAction(animName);
		AnimationState _state = animation[TempAnim.AnimName];

		_state.speed = TempAnim.PlaySpeed;
		
		// 播放音效
		string s_SoundName = TempAnim.SoundName;
		if (s_SoundName != string.Empty) {
			s_SoundName = s_SoundName.Replace("@", Character.Name);
			SOLMEZA_SoundProcess.PlayStateSound(PlayerID - 1, s_SoundName);
		}
		
		// Uses CrossFade's default blend time.
		animation.CrossFade(animName);
	}
	
	/// <summary>
	/// Scales the current clip's speed by rate and stretches the remaining lock to match. With 0.6
	/// s left and a rate of 2, NextActionTime becomes now + 0.3 s. Does nothing before the first
	/// action.
	/// </summary>
	private void setActionSpeed(float rate)
	{
		if (NowAction == null) return;
		
		AnimationState _state = animation[NowAction.AnimName];
		_state.speed *= rate;
		NextActionTime = Time.time + (NextActionTime - Time.time) / rate;
	}
	
	/**
	 * 設定 AI 行為
	 * @param action AI 指定行為
	 * @return void
	 */
	public void setAIAssignAction(string action)
	{
		// Only read for PlayerType 3, as a comma-separated list of action names.
		AIAssignAction = action;
	}
	
	/**
	 * 取得玩家類型
	 * @param void
	 * @return int 玩家類型 0:AI 1:LOCAL 2:NET
	 */
	public int getPlayerType()
	{
		return PlayerType;
	}
	
	/**
	 * 取得目前是否為施行個人技基礎攻擊動作
	 * @param void
	 * @return bool 是否為施行個人技基礎攻擊動作
	 */
	public bool isBaseUniqueSkillAttack()
	{
		// A substring match, so any base variant such as "UniqueSkill_B_02" qualifies.
		if (NowAction != null && NowAction.AnimName.IndexOf("UniqueSkill_B") >= 0) {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得目前是否為施行個人技攻擊動作
	 * @param void
	 * @return bool 是否為施行個人技攻擊動作，包含個人技基礎攻擊動作和強化的必殺技攻擊動作
	 */
	public bool isUniqueSkillAttack()
	{
		// Matches base, small and large skills alike.
		if (NowAction != null && NowAction.AnimName.IndexOf("UniqueSkill_") >= 0) {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得目前是否為受個人技影響動作
	 * @param void
	 * @return bool 是否為個人技影響動作
	 */
	public bool isUniqueInjure()
	{
		// True for any of the "UniqueInjure_" reactions, including the combo.
		if (NowAction != null && NowAction.AnimName.IndexOf("UniqueInjure_") >= 0) {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得個人技攻擊種類
	 * @param void
	 * @return int 個人技攻擊種類 0:百拳 1:太極 2:小必殺 3:大必殺
	 */
	public int getUniqueSkillType()
	{
		// Without an action the result is 0.
		if (NowAction == null) return 0;
		
		// Character 12 of a skill name is its level letter; for example, "UniqueSkill_S_01" gives
		// "S".
		string s_SkillLevel = NowAction.AnimName.Substring(12, 1);
		if (s_SkillLevel == "S") {
			return 2;
		} else if (s_SkillLevel == "L") {
			return 3;
		}
		
		// Base skills fall through to the two-digit variant at index 14; for example,
		// "UniqueSkill_B_03" gives 3. The result is then mapped per character: "China" always
		// gives 1, "Brazil" gives 1 only for variant 3, and every other case gives 0.
		int type = int.Parse(NowAction.AnimName.Substring(14, 2));
		
		// 判斷角色實際攻擊種類
		if (Character.Name == "China") {
			return 1;
		}
		if (Character.Name == "Brazil") {
			if (type == 3) {
				return 1;
			} else {
				return 0;
			}
		}
		if (Character.Name == "Usa") {
			return 0;
		}
		return 0;
	}
	
	/**
	 * 取得個人技攻擊方向
	 * @param void
	 * @return int 個人技攻擊方向 0:左 1:右
	 */
	public int getUniqueInjureDir()
	{
		if (NowAction == null) return 0;
		
		int skillLevel = 0;
		
		// Small skills set skillLevel 1 and large skills set 2; base skills leave it at 0.
		string s_SkillLevel = NowAction.AnimName.Substring(12, 1);
		if (s_SkillLevel == "S") {
			skillLevel = 1;
		} else if (s_SkillLevel == "L") {
			skillLevel = 2;
		}
		
		// The two digits at index 14 pick the variant, as in getUniqueSkillType.
		int type = int.Parse(NowAction.AnimName.Substring(14, 2));
		
		// 判斷角色實際攻擊種類
		if (Character.Name == "China") {
			return 1;
		}
		// "Brazil" hits from the right with a small skill or variant 3, and from the left
		// otherwise. "China" is always right and all others left.
		if (Character.Name == "Brazil") {
			if (skillLevel == 1) {
				return 1;
			}
			if (type == 3) {
				return 1;
			} else {
				return 0;
			}
		}
		if (Character.Name == "Usa") {
			return 0;
		}
		return 0;
	}
	
	/**
	 * 取得目前動作名稱
	 * @param void
	 * @return string 目前動作名稱
	 */
	public string getNowActionName()
	{
		if (NowAction != null) {
			return NowAction.AnimName;
		}
		return string.Empty;
	}
	
	/**
	 * 清除目前特殊狀態
	 * @param void
	 * @return void
	 */
	public void clearSpecialState()
	{
		// All five special states and their timers are switched off together.
		for (int i = 0; i < 5; i++) {
			SpecialStateVal[i] = 0;
			SpecialStateTime[i] = 0;
		}
	}
	
	/// <summary>
	/// Cancels every item timer and restores attack, speed and dodge to base. Runs when a fight is
	/// entered and when it ends.
	/// </summary>
	public void clearItemState()
	{
		for (int i = 0; i < 3; i++) {
			itemEndTime[i] = 0;
		}
		NowATT = Character.ATT;
		NowSPD = Character.SPD;
		NowDOD = Character.DOD;
	}
	
	/**
	 * 取得目前特殊狀態
	 * @param index 特殊狀態索引
	 *	SOLMEZA_GameData.SP_NODEFENCE:		無防禦狀態
	 *	SOLMEZA_GameData.SP_SPEED_DOWN:		速度懲罰
	 *	SOLMEZA_GameData.SP_REC_HP:			持續恢復生命值
	 *	SOLMEZA_GameData.SP_REC_SP:			持續恢復體力值
	 *	SOLMEZA_GameData.SP_REC_EQUAL:		立即返還
	 * @return bool 特殊狀態存在即返回為true
	 */
	public bool getSpecialState(int index)
	{
		// The index must be 0–4, or the array access throws.
		if (SpecialStateVal[index] == 1) {
			return true;
		}
		return false;
	}
	
	/**
	 * 重置特殊參數
	 * @param void
	 * @return void
	 */
	private void resetSpeicalParameters()
	{
		// Runs at the start of every action and whenever an action's lock expires. Every
		// per-action flag and every hand, trail and skill effect is turned off.
		NowBeDodge = false;
		NowDodgeAttack = false;
		hideHandEffect();
		hideUniqueSkillEffect();
		NowActionStep = 0;
		NowAttackResult = 0;
		IsUniqueSkill = false;
	}
	
	/**
	 * 設定個人技按鍵按下狀態
	 * @param down 個人技按鍵按下狀態
	 * @return void
	 */
	public void setSkillBtnDown(bool down)
	{
		isSkillBtnDown = down;
	}
	
	/**
	 * 啟動個人技
	 * @param type 個人技類型 1:小絕招 2:大絕招
	 * @return void
	 */
	public void fireSkill(int type)
	{
		// The skill is only queued here; a later update takes it if it is still under 0.3 s old.
		if (SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fight) return;
		
		if (type == 1) addKeyQueue("UniqueSkill_S_01");
		else addKeyQueue("UniqueSkill_L_01");

		Debug.Log("fireSkill : " + type);
	}
	
	/**
	 * 啟動道具功能
	 * @param index 道具欄索引
	 * @return void
	 */
	public void usePlayerItem(int index)
	{
		if (SOLMEZA_GlobalProcess.g_OpenItem == false) return;
		
		// The slot index is 1-based here and 0-based for NotifyUseItem. An item id of 0 means
		// nothing was used.
		int itemId = SOLMEZA_GameProcess.NotifyUseItem(index - 1);
		if (itemId != 0) {
			// Online, the use is always sent, but only the host applies the item locally.
			if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
				NetLogic.sendUseItem(itemId);
				if (Game_CommonDefine.IsHost()) {
					processItem(itemId);
				}
			} else {
				processItem(itemId);
			}
		}
	}
	
	/**
	 * 增強版施行個人技
	 * @param type 個人技種類 1.百拳 2.太極 3.必殺
	 * @return void
	 */
	public void fireSuperSkill(string type)
	{
		Debug.Log("fireSuperSkill : " + type);
		
		// Requires the advanced-skill option, the Fight step and a completely full AP gauge.
		if (SOLMEZA_GlobalProcess.g_SuperAdv == false) return;
		if (SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fight) return;
		if (NowAP != MaxAP) return;
		
		// Since && binds tighter than ||, this accepts only the pairs "Brazil" with "1", "Usa"
		// with "2" and "China" with "3".
		if (type == "1" && Character.Name == "Brazil" || (type == "2" && Character.Name == "Usa" || (type == "3" && Character.Name == "China"))) {
			Debug.Log("UniqueSkill_L_01");
			IsUniqueSkill = false;
			NextActionTime = Time.time;
			clearKeyQueue();
			addKeyQueue("UniqueSkill_L_01");
		}
	}
	
	/**
	 * 增加鍵盤輸入按鍵
	 * @param strKey 增加的按鍵
	 * @return void
	 */
	public void addKeyQueue(string strKey)
	{
		// Each key is stamped with the current time so the updates can discard it after 0.3 s.
		KeyQueue.Add(strKey);
		KeyTimeQueue.Add(Time.time);
	}
	
	/**
	 * 清空鍵盤輸入按鍵
	 * @param void
	 * @return void
	 */
	private void clearKeyQueue()
	{
		KeyQueue.Clear();
		KeyTimeQueue.Clear();
	}
	
	/**
	 * 鍵盤事件
	 * @param void
	 * @return void
	 */
	private void checkKeyInput()
	{
		// Runs only when keyboard input is enabled.
		if (SOLMEZA_GlobalProcess.g_UseKeyboard == false) return;
		
		if (PlayerType == 1) {
			// 網路對戰或本地 1P 才接受個人技與道具按鍵
			if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY || PlayerID == 1) {
				// Keys 1–3 queue the base skill variants, 4 the small skill and 5 the large skill.
				if (SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight) {
					if (Input.GetKeyDown("1")) addKeyQueue("UniqueSkill_B_01");
					if (Input.GetKeyDown("2")) addKeyQueue("UniqueSkill_B_02");
					if (Input.GetKeyDown("3")) addKeyQueue("UniqueSkill_B_03");
					if (Input.GetKeyDown("4")) addKeyQueue("UniqueSkill_S_01");
					if (Input.GetKeyDown("5")) addKeyQueue("UniqueSkill_L_01");
				}
				
				// The arrow keys only change the item selection; items are used through
				// usePlayerItem.
				if (SOLMEZA_GlobalProcess.g_OpenItem) {
					if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow)) {
						SOLMEZA_GameProcess.NotifyChangeSkillType();
					} else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
						SOLMEZA_GameProcess.NotifyChangeSkillIndex(-1);
					} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
						SOLMEZA_GameProcess.NotifyChangeSkillIndex(1);
					}
				}
			}
			
			// 格檔按鍵
			KeyCode parryKey = KeyCode.E;
			// E parries online and for local 1P; local 2P uses I.
			if (SOLMEZA_GameProcess.GameMode != SOLMEZA_GameProcess.ONLINE_PLAY && PlayerID != 1) {
				parryKey = KeyCode.I;
			}
			// Pressing the key queues "Parry:On" and releasing it queues "Parry:Off", so the block
			// lasts while the key is held.
			if (Input.GetKeyDown(parryKey)) addKeyQueue("Parry:On");
			if (Input.GetKeyUp(parryKey)) addKeyQueue("Parry:Off");
		}
		
		// 動作按鍵
		for (int i = 0; i < ActionKeys.Count; i++) {
			string strKey = ActionKeys[i].ToString();
			if (Input.GetKeyDown(strKey)) {
				addKeyQueue(strKey);
				break;
			}
		}
	}
	
	/**
	 * 重置遊戲回合設定
	 * @param void
	 * @return void
	 */
	public void initGameRound()
	{
		// Starts a new round with the running clip stopped, full HP and SP, and an empty AP gauge.
		if (NowAction != null && animation.IsPlaying(NowAction.AnimName)) {
			animation.Stop(NowAction.AnimName);
		}
		
		// AP is zeroed here but carried over by initFight.
		NowHP = MaxHP;
		NowSP = MaxSP;
		NowAP = 0;
		NowYUN = 0;
		NowDAO = 0;
	}
	
	/**
	 * 初始化戰鬥設定
	 * @param void
	 * @return void
	 */
	public void initFight()
	{
		// Restores the RoundHpRec share of max HP, capped at max; with MaxHP 10000 and a rate of
		// 0.3, 3000 HP is restored. SP refills fully, and AP is kept.
		NowHP += System.Convert.ToInt32(MaxHP * SOLMEZA_GameData.RoundHpRec);
		if (NowHP > MaxHP) {
			NowHP = MaxHP;
		}
		NowSP = MaxSP;
		NowYUN = 0;
		NowDAO = 0;
	}
	
	/**
	 * 開始戰鬥前設定
	 * @param void
	 * @return void
	 */
	public void enterFight()
	{
		// Stale keys, special states and item boosts are cleared so each fight starts in WAIT.
		clearKeyQueue();
		clearSpecialState();
		clearItemState();
		
		IsUniqueSkill = false;
		NowActionType = (int)eActionStatus.WAIT;
		NowStateType = (int)eActionStatus.WAIT;
	}
	
	/**
	 * 結束戰鬥後設定
	 * @param void
	 * @return void
	 */
	public void exitFight()
	{
		// Clears the same states at the end of a fight and switches off any per-action effects
		// still showing.
		clearSpecialState();
		clearItemState();
		hideMotionBlur(true);
		hideMotionBlur(false);
		resetSpeicalParameters();
	}
	
	/**
	 * 設定雙方戰鬥數值
	 * @param hp 生命值
	 * @param ap AP值
	 * @return void
	 */
	public void initNetFightVal(int hp, int ap)
	{
		// Only HP and AP are set; the other values are left as they are.
		NowHP = hp;
		NowAP = ap;
	}
	
	/**
	 * 接收雙方戰鬥數值
	 * @param hp 生命值
	 * @param sp 體力值
	 * @param ap AP值
	 * @param yun 暈眩值
	 * @param dao KO值
	 * @return void
	 */
	public void receiveNetFightVal(int hp, int sp, int ap, int yun, int dao)
	{
		// The host's values are taken as they are, without clamping.
		NowHP = hp;
		NowSP = sp;
		NowAP = ap;
		NowYUN = yun;
		NowDAO = dao;
		
		// checkKO lets a client show the knockdown as soon as the host's values arrive.
		checkKO();
	}
	
	/**
	 * 指定下回合執行時間
	 * @param delayTime 延遲時間
	 * @return void
	 */
	public void delayNextActionTime(float delayTime)
	{
		// Used for both fighters after a hold ends, so both resume together.
		NextActionTime = Time.time + delayTime;
	}
	
	public float getNextActionTime()
	{
		return NextActionTime;
	}
	
	/**
	 * 取得目前是否為移動動作
	 * @param void
	 * @return bool true:為移動動作 false:非移動動作
	 */
	public bool isPlayMoveAnim()
	{
		// True only for the four move state names.
		if (NowStateAnimName == "MoveFront" || NowStateAnimName == "MoveBack"
		    || NowStateAnimName == "MoveLeft" || NowStateAnimName == "MoveRight") {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得目前生命值
	 * @param void
	 * @return int 目前生命值
	 */
	public int getNowHP()
	{
		return NowHP;
	}
	
	/**
	 * 取得最大生命值
	 * @param void
	 * @return int 最大生命值
	 */
	public int getMaxHP()
	{
		return MaxHP;
	}
	
	/**
	 * 取得目前體力值
	 * @param void
	 * @return int 目前體力值
	 */
	public int getNowSP()
	{
		return NowSP;
	}
	
	/**
	 * 取得最大體力值
	 * @param void
	 * @return int 最大體力值
	 */
	public int getMaxSP()
	{
		return MaxSP;
	}
	
	/**
	 * 取得目前AP值
	 * @param void
	 * @return int 目前AP值
	 */
	public int getNowAP()
	{
		return NowAP;
	}
	
	/**
	 * 取得最大AP值
	 * @param void
	 * @return int 最大AP值
	 */
	public int getMaxAP()
	{
		return MaxAP;
	}
	
	/**
	 * 取得目前暈眩值
	 * @param void
	 * @return int 目前暈眩值
	 */
	public int getNowYUN()
	{
		return NowYUN;
	}
	
	/**
	 * 取得目前KO值
	 * @param void
	 * @return int 目前KO值
	 */
	public int getNowDAO()
	{
		return NowDAO;
	}
	
	/**
	 * 取得AI 閃躲隨機值
	 * @param void
	 * @return int AI閃躲隨機值 0 to 99
	 */
	public int getAIDodgeRandom()
	{
		return AIDodgeRandom;
	}
	
	/**
	 * 取得目前是否可閃躲
	 * @param void
	 * @return bool 是否可閃躲
	 */
	public bool isAICanDodge()
	{
		// The dodge window is step 1 of an attack, the same moment AIDodgeRandom is rolled.
		if (NowActionType == (int)eActionStatus.ATTACK && NowActionStep == 1) {
			return true;
		}
		return false;
	}
	
	/**
	 * 目前是否可鉗制對手
	 * @param void
	 * @return bool 是否可鉗制
	 */
	public bool canHold()
	{
		// A fighter who is idle, blocking or dodging can be held.
		if (
				(NowActionType == (int)eActionStatus.WAIT) || 			// 靜止動作
				(NowActionType == (int)eActionStatus.BLOCK) || 			// 防禦動作
				(NowActionType == (int)eActionStatus.DODGE)) {			// 閃躲動作
			return true;
		}
		return false;
	}
	
	/**
	 * 目前是否已閃躲
	 * @param void
	 * @return bool 是否已閃躲
	 */
	public bool isDodgeSucceed(int dir)
	{
		// RightDrawAway fails against direction 0 and LeftDrawAway against direction 1.
		if (NowActionType == (int)eActionStatus.DODGE) {
			if (NowAction.AnimName == "RightDrawAway" && dir == 0) {
				return false;
			}
			if (NowAction.AnimName == "LeftDrawAway" && dir == 1) {
				return false;
			}
			// Online, a dodge counts from its first frame. Offline it counts only once the dodge
			// has reached step 1.
			if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
				return true;
			}
			if (NowActionStep >= 1) {
				return true;
			}
		}
		return false;
	}
	
	/**
	 * 目前是否到達判斷是否被攻擊到的時間點
	 * @param void
	 * @return bool 是否到達判斷是否被攻擊到的時間點
	 */
	public bool isAttackJudge()
	{
		// Holds while the swing is at step 2 with no result. Once the defender reports a result it
		// becomes false, so each swing is judged once. A defender who cannot be hit reports
		// nothing, so the check repeats on later calls.
		if ((NowActionType == (int)eActionStatus.ATTACK) && (NowActionStep == 2 && NowAttackResult == 0)) {
			return true;
		}
		
		return false;
	}
	
	/**
	 * 目前的狀態是否可被攻擊
	 * @param void
	 * @return bool 是否可被攻擊
	 */
	public bool canBeAttack()
	{
		// 個人技基礎攻擊無敵
		if ((NowActionType == (int)eActionStatus.ATTACK) && (isUniqueSkillAttack() == true && NowActionStep < 3)) {
			// Skill users cannot be hit until their skill reaches step 3.
			return false;
		}
		
		// 定義為可被攻擊的狀態
		if ((NowActionType >= (int)eActionStatus.WAIT) && (NowActionType <= (int)eActionStatus.PANT)) {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得攻擊方向
	 * @param void
	 * @return int 攻擊方向
	 */
	public int getAttackDir()
	{
		return NowAttackDir;
	}
	
	/**
	 * 取得攻擊部位
	 * @param void
	 * @return int 攻擊部位
	 */
	public int getAttackPart()
	{
		return NowAttackPart;
	}
	
	/**
	 * 取得動作所處階段
	 * @param void
	 * @return int 動作所處階段
	 */
	public int getActionStep()
	{
		return NowActionStep;
	}
	
	/**
	 * 取得攻擊結果
	 * @param void
	 * @return int 攻擊結果
	 */
	public int getAttackResult()
	{
		return NowAttackResult;
	}
	
	/**
	 * 取得目前使用個人技類型
	 * @param void
	 * @return int 目前使用個人技類型
	 */
	public int getUniqueSkillID()
	{
		if (NowAction != null) {
			// The two digits at index 14; for example, "UniqueSkill_B_02" gives 2.
			return int.Parse(NowAction.AnimName.Substring(14, 2));
		}
		return 1;
	}
	
	/**
	 * 取得目前使用個人技強度
	 * @param void
	 * @return int 目前使用個人技強度 1.小絕招 2.大絕招
	 */
	public int getUniqueSkillLevel()
	{
		if (NowAction != null) {
			// The letter "B" matches neither branch, so base skills report level 1.
			string s_SkillLevel = NowAction.AnimName.Substring(12, 1);
			if (s_SkillLevel == "S") {
				return 1;
			} else if (s_SkillLevel == "L") {
				return 2;
			}
		}
		return 1;
	}
	
	/**
	 * 目前是否無防禦狀態
	 * @param void
	 * @return bool 是否無防禦狀態
	 */
	public bool isCanNotDefense()
	{
		// Counterattacks report true.
		if (NowDodgeAttack) {
			return true;
		}
		return false;
	}
	
	/**
	 * 取得人物名稱
	 * @param void
	 * @return string 人物名稱
	 */
	public string getCharacterName()
	{
		return Character.Name;
	}
	
	public int getUniqueSpecial()
	{
		return NowUniqueSpecial;
	}
	
	public int getActionType()
	{
		return NowActionType;
	}
	
	public int getStateType()
	{
		return NowStateType;
	}
	
	public int getAttackSpecial()
	{
		return AttackSpecial;
	}
	
	public bool isBeDodge()
	{
		return NowBeDodge;
	}
	
	/// <summary>
	/// Receives the defender's verdict on this fighter's swing.
	/// </summary>
	public void setAttackResult(int result)
	{
		NowAttackResult = result;
		
		// 只有 VS NPC 或 VS PLAYER LOCAL 或 VS PLAYER NET HOST 有效
		if (NowAttackResult == 1 || NowAttackResult == 2) {
			// Hits and blocks deal damage only where stats are computed.
			if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY || SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY && Game_CommonDefine.IsHost()) {
				parseAttack();
			}
		} else if (NowAttackResult == 3) {
			// Being dodged sets NowBeDodge, so the opponent's next attack becomes a counterattack.
			NowBeDodge = true;
			// MissPer plus the mastery bonus scales the rest of the swing. For example, 0.5 + 0.1
			// = 0.6 turns 0.3 s left into 0.5 s.
			float per = NowAction.MissPer;
			if (NowAttackType != 0) {
				per += SOLMEZA_GameData.GetAttackMissPer(NowAttackType, Character.MASTER[NowAttackType - 1]);
			}
			setActionSpeed(per);
		}
	}
	
	/**
	 * 判斷對手攻擊的結果
	 * @param void
	 * @return void
	 */
	public void notifyAttack() {
		if (canBeAttack() == false) {
			return;
		}
		
		// Both values are read from the attacker.
		int attackDir = EnemyProcess.getAttackDir();
		int attackPart = EnemyProcess.getAttackPart();
		// A body hit leads to the front-facing fall and get-up; every other part leads to the
		// back-facing one.
		if (attackPart == (int)eAttackPart.BODY) {
			KOStateType = 1;
		} else {
			KOStateType = 2;
		}
		
		// 閃躲中
		if (isDodgeSucceed(attackDir) == true) {
			setActionSpeed(SOLMEZA_GameData.DodgePer);
			EnemyProcess.setAttackResult(3);
			
			// 防禦中
		} else if (NowActionType == (int)eActionStatus.BLOCK) {
			showEffect(attackDir, attackPart, false, false);
			
			// 是否為個人技攻擊
			if (attackPart == (int)eAttackPart.UNIQUE_SKILL) {
				// A skill breaking the guard plays UniqueDefense. With skill special 1 the
				// no-defense state lasts SpecialTime; otherwise it lasts until this reaction's
				// lock ends.
				setAction("UniqueDefense");
				int special = EnemyProcess.getUniqueSpecial();
				SpecialStateVal[(int)eSpecialStatus.NOT_DEFANCE] = 1;
				if (special == 1) { // 破防禦
					SpecialStateTime[(int)eSpecialStatus.NOT_DEFANCE] = Time.time + SOLMEZA_GameData.SpecialTime;
				} else {
					SpecialStateTime[(int)eSpecialStatus.NOT_DEFANCE] = NextActionTime;
				}
				showMotionBlur(true, 0.8f);
			} else {
				// Special 2 breaks the guard only until UniqueDefense finishes.
				if (EnemyProcess.getAttackSpecial() == 2) { // 破防禦
					setAction("UniqueDefense");
					SpecialStateVal[(int)eSpecialStatus.NOT_DEFANCE] = 1;
					SpecialStateTime[(int)eSpecialStatus.NOT_DEFANCE] = NextActionTime;
				} else {
					setAction("ParryBackward");
				}
			}
			
			// The block also counts as a defended hit.
			defenceCount++;
			Debug.Log("Tester 1274 defenceCount++=" + defenceCount);
			EnemyProcess.setAttackResult(2);
			//受創中      
		}else{
			// A burst attack shows the heavy hit effect.
			if (EnemyProcess.getAttackSpecial() == 4) { // 爆氣攻擊
				showEffect(attackDir, attackPart, true, true);
			} else {
				showEffect(attackDir, attackPart, true, false);
			}
			showRedScreen();
			// Vibration applies only to a locally played fighter. Online the local side is always
			// "1P".
			if (SOLMEZA_GlobalProcess.g_UseShake && PlayerType == 1) {
				if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
					SOLMEZA_GlobalProcess.SendFifoMsg("Vibration", "1P");
				} else {
					if (PlayerID == 1) {
						SOLMEZA_GlobalProcess.SendFifoMsg("Vibration", "1P");
					} else {
						SOLMEZA_GlobalProcess.SendFifoMsg("Vibration", "2P");
					}
				}
			}
			
			// The hit part picks both the reaction and the camera shake strength.
			if (attackPart == (int)eAttackPart.HEAD) { // 中頭
				setAction("Backward");
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.SMALL_SHAKE, (int)eShakeLevel.LEVEL_1, 0.1f, 30));
				
			} else if (attackPart == (int)eAttackPart.BODY) { // 中身
				setAction("Stoop");
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.SMALL_SHAKE, (int)eShakeLevel.LEVEL_2, 0.2f, 35));
				
			} else if (attackPart == (int)eAttackPart.HALF_HEAD) { // 半頭(左)
				setAction("LeftTurnHead");
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.BIG_SHAKE, (int)eShakeLevel.LEVEL_3, 0.4f, 40));
				
			} else if (attackPart == (int)eAttackPart.HALF_BODY) { // 半身(右)
				setAction("RightTurnHead");
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.BIG_SHAKE, (int)eShakeLevel.LEVEL_3, 0.4f, 40));
				
			} else if (attackPart == (int)eAttackPart.UNIQUE_SKILL) { // 中個人技
				// Builds a name such as "UniqueInjure_Right3" from the attacker's skill direction
				// and variant.
				string s_Anim = "UniqueInjure_";
				
				// 設定受害方向
				int skillDir = EnemyProcess.getUniqueInjureDir();
				if (skillDir == 0) {
					s_Anim += "Left";
				} else {
					s_Anim += "Right";
				}
				
				// 設定受害招式
				s_Anim += EnemyProcess.getUniqueSkillID();
				
				setAction(s_Anim);
				
				// 設定特殊狀態
				int skillSpecial = EnemyProcess.getUniqueSpecial();
				// Skill special n turns on special state n - 1 for SpecialTime seconds.
				if (skillSpecial > 0) {
					SpecialStateVal[(int)(skillSpecial - 1)] = 1;
					// 沒防禦狀態及攻速降低狀態需設定有效時間
					SpecialStateTime[(int)(skillSpecial - 1)] = Time.time + SOLMEZA_GameData.SpecialTime;
				}
				
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.BIG_SHAKE, (int)eShakeLevel.LEVEL_5, 0.6f, 50));
				showMotionBlur(true, 0.8f);
				SOLMEZA_GameProcess.StartEffectCameraEx2(PlayerID, skillDir);
			}
			
			// 如果不是被個人技打到 並且對方攻擊為破防禦的情況
			if (attackPart != (int)eAttackPart.UNIQUE_SKILL && EnemyProcess.getAttackSpecial() == 3 && EnemyProcess.isCanNotDefense()) {
				// A type-3 special that lands as a counterattack also leaves the defender unable
				// to block.
				SpecialStateVal[(int)eSpecialStatus.NOT_DEFANCE] = 1;
				SpecialStateTime[(int)eSpecialStatus.NOT_DEFANCE] = Time.time + SOLMEZA_GameData.SpecialTime;
			}
			
			// Reporting the hit lets the attacker compute damage.
			EnemyProcess.setAttackResult(1);
		}
	}
	
	/// <summary>
	/// Charges the stamina cost of the action just started, but only during the Fight step. Typed
	/// attacks scale it by mastery; for example, ConsumeSP 200 with a 0.9 factor costs 180. The
	/// value is then clamped and, on a host, broadcast by checkValue.
	/// </summary>
	private void parseConsume()
	{
		if (SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight) {
			int consumeSp = NowAction.ConsumeSP;
			if (NowAttackType != 0) {
				float per = SOLMEZA_GameData.GetConsumeSPPer(NowAttackType, Character.MASTER[NowAttackType - 1]);
				consumeSp = System.Convert.ToInt32(consumeSp * per);
			}
			if (consumeSp != 0) {
				NowSP -= consumeSp;
				checkValue(true);
			}
		}
	}
	
	/**
	 * 解析招式,傷害值分兩種,一種為直接打到對方的生命值,另一為體力值
	 * @param void
	 * @return void
	 */
	private void parseAttack() {
		// Damage is NowATT times a coefficient built up below. spVal and hpVal are extra losses
		// applied only on counterattacks.
		float denominator = 1; // 係數
		int spVal = 0;
		int hpVal = 0;
		
		// Only typed attacks can burst.
		if (NowAttackType != 0 && AttackSpecial == 4) { // 爆氣攻擊
			denominator *= SOLMEZA_GameData.BaoAttack;
		}
		
		// A counter multiplies damage by CounterAttack, drains the defender's SP, and with special
		// 1 adds extra dizziness.
		if (NowDodgeAttack == true) { // 閃躲反擊 傷害增加爆發，消耗體力，若有破防效果則可擊倒
			denominator *= SOLMEZA_GameData.CounterAttack;
			
			if (NowAttackType != 0) {
				spVal = SOLMEZA_GameData.GetAttackSP(NowAttackType, Character.MASTER[NowAttackType - 1]);
			}
			
			// hpVal reaches applyAttackVal as its yun argument. MaxHP is therefore added to
			// dizziness, not taken from HP.
			if (AttackSpecial == 1) { // 沒防禦狀態 可直接擊倒
				hpVal = MaxHP;
			}
		}
		
		// A landed counter or skill shakes the attacker's camera.
		if (NowAttackResult == 1) {
			if (NowDodgeAttack == true || NowAttackPart == (int)eAttackPart.UNIQUE_SKILL) { // 如果是個人技
				StartCoroutine(CameraProcess.cameraShake((int)eShakeType.SMALL_SHAKE, (int)eShakeLevel.LEVEL_2, 0.3f, 40));
			}
		} else if (NowAttackResult==2) {
			// A block multiplies by DefPer, then adds the mastery bonus.
			denominator *= NowAction.DefPer;
			if (NowAttackType != 0) {
				denominator += SOLMEZA_GameData.GetDefPer(NowAttackType, Character.MASTER[NowAttackType - 1]);
			}
		}
		
		// Worked case: a block with DefPer 0.3 plus a 0.05 bonus gives 0.35. AttPer 1 and mastery
		// 1.2 then make 0.42, so ATT 200 does 84 before the defender's DEF.
		denominator *= NowAction.AttPer;
		if (NowAttackType != 0) {
			denominator *= SOLMEZA_GameData.GetAttackHPPer(NowAttackType, Character.MASTER[NowAttackType - 1]);
		}
		
		float attVal = NowATT * denominator;
		// Convert.ToInt32 rounds to the nearest integer, with halves going to the even value.
		int nHp = System.Convert.ToInt32(attVal);
		float ratio = SOLMEZA_GameData.ApPer + SOLMEZA_GameData.GetAddApPer(Character.LVL);
		int nAp = System.Convert.ToInt32(attVal * ratio);
		EnemyProcess.applyAttackVal(nHp, spVal, nAp, hpVal);
	}
	
	/// <summary>
	/// Applies a hit to this fighter. HP damage is reduced by DEF, and a negative result becomes a
	/// flat 30, so 120 against DEF 50 loses 70. SP is lost and AP gained. The knockdown value rises
	/// by the damage. Dizziness rises by damage plus yun in states up to INJURE and falls
	/// otherwise. Values are then clamped, broadcast by a host and checked for knockdown.
	/// </summary>
	private void applyAttackVal(int hp, int sp, int ap, int yun) {
		// 計算傷害
		if (hp > 0) {
			hp = hp - Character.DEF;
			if (hp < 0) {
				hp = 30;
			}
		}
		
		// 損失 HP
		NowHP -= hp;
		// 損失 SP
		NowSP -= sp;
		// 增加 AP
		NowAP += ap;
		// 增加 暈眩
		if (NowStateType <= (int)eActionStatus.INJURE) {
			NowYUN += hp + yun;
		} else {
			NowYUN -= hp;
		}
		// 增加 DAO
		NowDAO += hp;
		
		checkValue(true);
		checkKO();
	}
	
	/// <summary>
	/// Knocks the fighter down when the knockdown value reaches the character's DAO limit or HP
	/// reaches zero. It starts the KO camera and fall handling, zeros SP, dizziness, knockdown and
	/// key count, and plays the fall chosen by KOStateType. Runs after each applied hit and each
	/// network stat update.
	/// </summary>
	private void checkKO() {
		if (NowDAO >= Character.DAO || NowHP <= 0) {
			// 設定KO效果
			SOLMEZA_GameProcess.StartEffectCameraKO();
			SOLMEZA_GameProcess.PlayerFall(PlayerID);
			
			hideMotionBlur(false);
			showMotionBlur(true, 0.8f);
			NowSP = 0;
			NowYUN = 0;
			NowDAO = 0;
			CtrlKeyCount = 0;
			
			if (KOStateType == 1) {
				setAction("HitDeckA");
			} else {
				setAction("HitDeckB");
			}
		}
	}
	
	/**
	 * 檢查數值是否在正常範圍
	 * @param netSend 檢查後是否廣播網路數值
	 * @return void
	 */
	private void checkValue (bool netSend) {
		// 設定生命值範圍
		if (NowHP > MaxHP) {
			// HP, SP and AP are clamped on both sides.
			NowHP = MaxHP;
		}
		if (NowHP < 0) {
			NowHP = 0;
		}
		
		// 設定體力值範圍
		if (NowSP > MaxSP) {
			NowSP = MaxSP;
		}
		if (NowSP < 0) {
			NowSP = 0;
		}
		
		// 設定AP值範圍
		if (NowAP > MaxAP) {
			NowAP = MaxAP;
		}
		if (NowAP < 0) {
			NowAP = 0;
		}
		
		// 設定暈眩值範圍
		if (NowYUN < 0) {
			// Dizziness and knockdown are only floored at zero; their upper limits trigger states
			// elsewhere.
			NowYUN = 0;
		}
		
		// 設定KO值範圍
		if (NowDAO < 0) {
			NowDAO = 0;
		}
		
		// 廣播網路數值
		if (netSend == true && SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY && Game_CommonDefine.IsHost()) {
			// Only a host broadcasts, and only when the caller asks; the periodic regeneration
			// passes false.
			SOLMEZA_GameProcess.SendFightVal();
		}
	}
	
	/**
	 * 特殊狀態下的動作更新 (暈眩、喘息、鉗制、倒地)
	 * @param void
	 * @return void
	 */
	private void SpecialActionUpdate()
	{
		// Drives the dizzy, pant, hold, held and fall states by counting presses and timing their
		// exits.
		string strKey = string.Empty;
		float keyTime = 0;
		int keyCount = 0;
		
		// Only the oldest queued key is counted, and only if it is under 0.3 s old. The whole
		// queue is dropped afterwards.
		if (PlayerType == 1) { // 本地玩家按鍵
			if (KeyQueue.Count > 0) {
				strKey = KeyQueue[0].ToString();
				keyTime = (float)KeyTimeQueue[0];
				if (keyTime + 0.3f >= Time.time) {
					// A "Shake:n" key counts n presses; any other key counts as 1.
					if (strKey.IndexOf("Shake:1") >= 0) {
						keyCount = 1;
					} else if (strKey.IndexOf("Shake:2") >= 0) {
						keyCount = 2;
					} else if (strKey.IndexOf("Shake:3") >= 0) {
						keyCount = 3;
					} else {
						keyCount = 1;
					}
					// The press count goes through sendAction, so online it reaches CtrlKeyCount
					// through the same route as other actions.
					sendAction("KeyCount_" + keyCount, true);
				}
				clearKeyQueue();
			}
		} else if (PlayerType == 0 || PlayerType == 3) { // AI 按鍵
			// The AI presses once per tick and waits a random gap before the next tick.
			keyCount = 1;
			float delay = 0;
			// For example, AILevel 25 waits 0.51–1.31 s, while AILevel 95 waits 0.25–0.75 s.
			if (AILevel < 30) {
				delay = 0.51f + Random.value * 0.8f;
			} else if (AILevel < 60) {
				delay = 0.41f + Random.value * 0.7f;
			} else {
				delay = 0.25f + Random.value * 0.5f;
			}
			NextActionTime = Time.time + delay;
			CtrlKeyCount += keyCount;
		}
		
		// 倒地時依按鍵次數恢復體力值
		if (NowActionType == (int)eActionStatus.FALL) {
			// While down, SP tracks the share of presses made. For example, 3 of 10 presses with
			// MaxSP 10000 and a KoSpRecPer of 0.5 gives 1500, never above the cap.
			float count = CtrlKeyCount;
			float maxRecSp = MaxSP * SOLMEZA_GameData.KoSpRecPer;
			NowSP = System.Convert.ToInt32(count / MaxCtrlKeyCount * maxRecSp);
			if (NowSP > System.Convert.ToInt32(maxRecSp)) {
				NowSP = System.Convert.ToInt32(maxRecSp);
			}
		}
		
		bool minTimeOver = Time.time >= MinStateTime;
		bool maxTimeOver = Time.time >= MaxStateTime;
		bool keyCountOver = CtrlKeyCount >= MaxCtrlKeyCount;
		// Most states end once the minimum time has passed and either the maximum time or the
		// press target is reached.
		bool stateOver = minTimeOver && (maxTimeOver || keyCountOver);
		
		// Getting up needs both the minimum time and enough presses; running out of time alone
		// never ends a fall.
		if (NowActionType == (int)eActionStatus.FALL && minTimeOver && keyCountOver) {
			string s_GetUp = string.Empty;
			if (KOStateType == 1) {
				s_GetUp = "GetUpA";
			} else {
				s_GetUp = "GetUpB";
			}
			sendAction(s_GetUp, false);
		} else if (NowActionType == (int)eActionStatus.DRUNK && stateOver) {
			sendAction("Drunk_Over", false);
		} else if (NowActionType == (int)eActionStatus.PANT) {
			// Enough presses while panting turn into a hold if the opponent can be held.
			// Otherwise, or on timeout, panting ends.
			if (minTimeOver && keyCountOver) {
				if (EnemyProcess.canHold()) {
					sendAction("Hold", false);
				} else {
					sendAction("Pant_Over", false);
				}
			} else if (maxTimeOver) {
				sendAction("Pant_Over", false);
			}
		} else if (NowActionType == (int)eActionStatus.HOLD && stateOver) {
			sendAction("Hold_Over", false);
		} else if (NowActionType == (int)eActionStatus.WAS_HOLD && stateOver) {
			sendAction("Hold_Over", false);
		}
	}
	
	/**
	 * 一般狀態下的動作更新
	 * @param void
	 * @return void
	 */
	private void NormalActionUpdate()
	{
		// Handles normal input: a parry toggle, or else the first fresh key, is turned into one
		// action per tick.
		int index = 0;
		SOLMEZA_PlayerAction TempAnim = null;
		string strKey = string.Empty;
		float keyTime = 0;
		
		// 由最後的按鍵開始判斷格檔
		for (index = KeyQueue.Count - 1; index >= 0; index--) {
			// Parry keys are scanned from newest to oldest, so the latest On or Off wins.
			// sendAction empties the queue, so nothing else is done this tick.
			strKey = KeyQueue[index].ToString();
			if (strKey.IndexOf("Parry:Off") >= 0) {
				sendAction("Parry:Off", true);
				break;
			}
			if (strKey.IndexOf("Parry:On") >= 0) {
				sendAction("Parry:On", true);
				break;
			}
		}
		
		// Keys are taken oldest first, and keys older than 0.3 s are skipped.
		for (index = 0; index < KeyQueue.Count; index++) {
			strKey = KeyQueue[index].ToString();
			keyTime = (float)KeyTimeQueue[index];
			if (keyTime + 0.3f >= Time.time) {
				TempAnim = SOLMEZA_GlobalProcess.GetAction(strKey);
				// Names with no action are skipped.
				if (TempAnim == null) continue;
				
				string s_AnimName = TempAnim.AnimName;
				if (SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight) {
					// Typed attacks roll for specials in a fixed order: dizzy, guard break, burst,
					// destroy. The first success wins, and 0 means none.
					if (TempAnim.ActionType == (int)eActionStatus.ATTACK && TempAnim.AttackType != 0) {
						// 判斷攻擊特別效果
						int special = 0;
						float yunPer = SOLMEZA_GameData.GetYunPer(TempAnim.AttackType, Character.MASTER[TempAnim.AttackType - 1]);
						if (Random.value < yunPer) {
							special = 1;
						}
						if (special == 0) {
							float poPer = TempAnim.PoPer;
							poPer += SOLMEZA_GameData.GetPoPer(TempAnim.AttackType, Character.MASTER[TempAnim.AttackType - 1]);
							if (Random.value < poPer) {
								special = 2;
							}
						}
						if (special == 0) {
							float baoPer = TempAnim.BaoPer;
							baoPer += SOLMEZA_GameData.GetBaoPer(TempAnim.AttackType, Character.MASTER[TempAnim.AttackType - 1]);
							if (Random.value < baoPer) {
								special = 4;
							}
						}
						if (special == 0) {
							float destroyPer = SOLMEZA_GameData.GetDestroyPer(TempAnim.AttackType, Character.MASTER[TempAnim.AttackType - 1]);
							if (Random.value < destroyPer) {
								special = 3;
							}
						}
						// The special is dispatched before the attack itself, so AttackSpecial is
						// set when the swing starts.
						sendAction("Special_" + special, true);
					} else if (SOLMEZA_GlobalProcess.g_UseDOD && TempAnim.ActionType == (int)eActionStatus.DODGE) {
						// 依閃躲率決定閃躲方向
						if (EnemyProcess.getActionType() == (int)eActionStatus.ATTACK) {
							// A dodge by default goes to the side matching the attack direction.
							// When Random.value × 100 exceeds NowDOD it flips, so DOD 70 goes the
							// wrong way about 30% of the time.
							bool toLeft = true;
							if (EnemyProcess.getAttackDir() == (int)eAttackDir.RIGHT) {
								toLeft = false;
							}
							if (Random.value * 100 > NowDOD) {
								toLeft = !toLeft;
							}
							if (toLeft) {
								s_AnimName = "LeftDrawAway";
							} else {
								s_AnimName = "RightDrawAway";
							}
						} else if (Random.value > 0.5f) {
							// With no attack incoming, the side is a coin flip.
							s_AnimName = "LeftDrawAway";
						} else {
							s_AnimName = "RightDrawAway";
						}
					}
				}
				// The chosen action is dispatched once, and the loop stops.
				sendAction(s_AnimName, true);
				break;
			}
		}
	}
	
	/**
	 * 檢查特別狀態是否恢復
	 * @param void
	 * @return void
	 */
	private void checkRestore()
	{
		// Expires timed states and item boosts, then applies one regeneration step per
		// RestoreDelayTime.
		float NowTime = Time.time;
		
		for (int i = 0; i < 5; i++) {
			// A timer of 0 is never expired here.
			if (SpecialStateTime[i] != 0 && SpecialStateTime[i] < NowTime) {
				SpecialStateTime[i] = 0;
				SpecialStateVal[i] = 0;
			}
		}
		
		// 檢查道具功能
		for (int i = 0; i < 3; i++) {
			// Only the stat tied to the expired slot returns to its base value.
			if (itemEndTime[i] != 0 && itemEndTime[i] < NowTime) {
				itemEndTime[i] = 0;
				if (i == 0) {
					NowATT = Character.ATT;
				} else if (i == 1) {
					NowSPD = Character.SPD;
				} else if (i == 2) {
					NowDOD = Character.DOD;
				}
			}
		}
		
		// 檢查狀態
		if (NowTime >= LastRestoreTime + SOLMEZA_GameData.RestoreDelayTime) {
			// The step is timed from its own start time, so regeneration runs once per interval.
			LastRestoreTime = NowTime;
			
			// 持續扣除生命值
			if (SpecialStateVal[(int)eSpecialStatusEnum.RECOVER_HP] == 1 && NowHP > 100) {
				// Under this state, HP drops by SpecialHP per step, but only while above 100, and
				// never below 50.
				NowHP -= SOLMEZA_GameData.SpecialHP;
				if (NowHP < 50) {
					NowHP = 50;
				}
			}
			
			// 持續扣除體力值
			if (SpecialStateVal[(int)eSpecialStatusEnum.RECOVER_SP] == 1) {
				// Under this state, SP drops by SpecialSP per step, never below 50.
				NowSP -= SOLMEZA_GameData.SpecialSP;
				if (NowSP < 50) {
					NowSP = 50;
				}
			}
			
			// 體力恢復
			// 如果是必殺技強化狀態，則不需恢復體力值
			if (SpecialStateVal[(int)eSpecialStatusEnum.RECOVER_EQUAL] != 1) {
				// Regeneration is REC per second scaled by the interval; for example, REC 40 with
				// a 0.5 s interval gives 20 SP.
				NowSP += System.Convert.ToInt32(Character.REC * SOLMEZA_GameData.RestoreDelayTime);
			}
			
			// 暈眩恢復
			NowYUN -= 10;
			
			// KO恢復
			NowDAO -= 2;
			
			// 喘息及鉗制時依按鍵次數恢復體力值
			if (NowActionType == (int)eActionStatus.PANT || NowActionType == (int)eActionStatus.HOLD) {
				// While panting or holding, each counted press adds 3 SP per step.
				NowSP += CtrlKeyCount * 3;
			}
			
			// The values are clamped without a broadcast.
			checkValue(false);
		}
	}
	
	/**
	 * 判斷增強版個人技按鍵
	 * @param void
	 * @return void
	 */
	private void checkUniqueSkillAdv()
	{
		if (isSkillBtnDown) {
			SOLMEZA_PlayerAction TempAnim = null;
			string strKey = string.Empty;
			for (int i = 0; i < KeyQueue.Count; i++) {
				strKey = KeyQueue[i].ToString();
				TempAnim = SOLMEZA_GlobalProcess.GetAction(strKey);
				if (TempAnim != null) {
					if (TempAnim.ActionType == (int)eActionStatus.ATTACK && TempAnim.AttackType != 0) {
						clearKeyQueue();
					}
				}
			}
		}
	}
	
	/**
	 * 判斷個人技刪除小絕招
	 * @param void
	 * @return void
	 */
	private void checkUniqueSkillDel()
	{
		if (IsUniqueSkill) {
			SOLMEZA_PlayerAction TempAnim = null;
			string strKey = string.Empty;
			int execSkillLevel = 0;
			for (int i = 0; i < KeyQueue.Count; i++) {
				strKey = KeyQueue[i].ToString();
				TempAnim = SOLMEZA_GlobalProcess.GetAction(strKey);
				if (TempAnim != null) {
					if (TempAnim.ActionType == (int)eActionStatus.ATTACK && TempAnim.AttackType != 0) {
						if (NowAP == MaxAP) {
							for (i = 0; i < 3; i++) {
								if (Character.SKILL[i] >= 10 && TempAnim.AttackType == (Character.SKILL[i] / 10)) {
									execSkillLevel = 2;
								}
							}
							if (execSkillLevel == 0) {
								for (i = 0; i < 3; i++) {
									if (Character.SKILL[i] < 10 && TempAnim.AttackType == Character.SKILL[i]) {
										execSkillLevel = 1;
									}
								}
							}
						} else {
							for (i = 0; i < 3; i++) {
								if (Character.SKILL[i] < 10 && TempAnim.AttackType == Character.SKILL[i]) {
									execSkillLevel = 1;
								}
							}
						}
					}
				}
			}
			
			clearKeyQueue();
			if (execSkillLevel != 0) {
				NextActionTime = Time.time;
				addKeyQueue("UniqueSkill_" + TempAnim.AttackType + "_" + execSkillLevel);
			}
		}
	}
	
	/**
	 * 判斷個人技執行資訊
	 * @param void
	 * @return void
	 */
	private void checkUniqueSkill()
	{
		// Runs during the Provoke window of the Fight step.
		if (IsUniqueSkill == false) return; // 個人技
		if (SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fight) return; // 非戰鬥中
		
		SOLMEZA_PlayerAction TempAnim = null;
		string strKey = string.Empty;
		for (int i = 0; i < KeyQueue.Count; i++) {
			strKey = KeyQueue[i].ToString();
			TempAnim = SOLMEZA_GlobalProcess.GetAction(strKey);
			if (TempAnim != null) {
				// A typed attack key in the queue is replaced by a skill key, and the lock is
				// lifted so it plays at once.
				if (TempAnim.ActionType == (int)eActionStatus.ATTACK && TempAnim.AttackType != 0) {
					// AP已滿關閉小絕招
					if (NowAP == MaxAP) {
						// 安卓系統 並且 包含點選屏幕按鍵輸入
						if (SOLMEZA_GlobalProcess.g_IsAndroid && SOLMEZA_GlobalProcess.g_UsePadInput) {
							// With a full gauge, the large skill is forced for touch-pad input on
							// Android or when the advanced path is off. Otherwise the key is left
							// for fireSuperSkill.
							NextActionTime = Time.time;
							clearKeyQueue();
							addKeyQueue("UniqueSkill_L_01");
						}
						
						if (SOLMEZA_GlobalProcess.g_SuperAdv == false) {
							NextActionTime = Time.time;
							clearKeyQueue();
							addKeyQueue("UniqueSkill_L_01");
						}
					} else {
						// Without a full gauge, any typed attack becomes the small skill.
						NextActionTime = Time.time;
						clearKeyQueue();
						addKeyQueue("UniqueSkill_S_01");
					}
				}
			}
		}
	}
	
	/**
	 * 每單位時間檢查執行，由 SOLMEZA_GameProcess 控制，只有在戰鬥中才會被呼叫
	 * @param void
	 * @return void
	 */
	public void ManualUpdate()
	{
		// 檢查狀態
		checkRestore();
		
		// Local players read keys and get the skill conversion.
		if (PlayerType == 1) { // 1.本地
			// 取得鍵盤輸入
			checkKeyInput();
			
			// 強制使用小絕招
			checkUniqueSkill();
		} else if (PlayerType == 0 || PlayerType == 3) { // 0.AI 3.第四P
			// Both AI types plan into AIActionQueue here.
			checkAIInput();
		}
		
		// Nothing below runs until the current action's lock has passed.
		if (Time.time < NextActionTime) {
			return;
		}
		
		// The finished one-shot hands control back to the looping state's type.
		resetSpeicalParameters();
		NowActionType = NowStateType;
		hideMotionBlur(true);
		
		if (NowActionType == (int)eActionStatus.WAIT || NowActionType == (int)eActionStatus.BLOCK) {
			// Dizziness wins over fatigue and both only interrupt waiting or blocking. For
			// example, a PantSpPer of 0.2 with MaxSP 10000 starts panting at or below 2000 SP.
			if (NowYUN >= Character.YUN) {
				sendAction("Drunk", false);
				return;
			} else if (NowSP <= MaxSP * SOLMEZA_GameData.PantSpPer) {
				sendAction("Pant", false);
				return;
			}
		}
		
		// 執行 AI 行為
		if (AIActionQueue.Count > 0) {
			// One planned AI action is moved into KeyQueue per tick, time-stamped now so it counts
			// as fresh.
			string strAnim = AIActionQueue[0].ToString();
			AIActionQueue.RemoveAt(0);
			addKeyQueue(strAnim);
		}
		
		// Types numbered DRUNK or higher take the press-counting path; lower ones take normal
		// input.
		if (NowActionType >= (int)eActionStatus.DRUNK) {
			SpecialActionUpdate();
		} else {
			NormalActionUpdate();
		}
	}

	/**
	 * 每ㄧ幀檢查執行，由 SOLMEZA_GameProcess 控制，只有在戰鬥中才會被呼叫
	 * @param void
	 * @return void
	 */
	public void ManualCheck()
	{
		// This fighter, as defender, resolves the opponent's swing during its judging step.
		if (EnemyProcess.isAttackJudge()) {
			notifyAttack();
		}
	}
	
	/**
	 * 檢查 AI
	 * @param void
	 * @return void
	 */
	private void checkAIInput()
	{
		// In special states the AI drops its plans and lets SpecialActionUpdate press keys.
		if (NowActionType >= (int)eActionStatus.DRUNK) {
			AIActionQueue.Clear();
			return;
		}
		
		// PlayerType 3 only taunts on a timer, while PlayerType 0 reacts to the opponent and rolls
		// for its next move.
		int index = 0;
		if (PlayerType == 3) { // 第四 PLAYER
			// If no assigned action is set or it is not yet time, the scripted AI does nothing.
			if (AIAssignAction != string.Empty && Time.time >= AINextRunTime) {
				AIActionQueue.Clear();
				// ","[0] is the comma character, so the list splits on commas.
				string[] actions = AIAssignAction.Split(","[0]);
				int rd = Random.Range(0, actions.Length);
				AIActionQueue.Add(actions[rd]);
				// With the minimum equal to the maximum, as for PlayerType 3, the gap is exactly
				// that value.
				AINextRunTime = Time.time + AITimeUnitMin + Random.value * (AITimeUnitMax - AITimeUnitMin);
			} else {
				return;
			}
		} else if (PlayerType == 0) { // AI
			// Base roll of 0–99, raised below by bonuses.
			int actionRand = Random.Range(0, 100);
			
			// 自由狀態下判斷是否可閃躲
			if (NowActionType == (int)eActionStatus.WAIT) {
				if (EnemyProcess.isAICanDodge()) {
					// The AI dodges when the opponent's roll is below AILevel. Within that, rolls
					// below AILevel/5 go the wrong way; for example, AILevel 55 dodges on rolls
					// 0–54 and misjudges on rolls 0–10.
					int per = AILevel; // AI 閃躲機率
					int dodgeRand = System.Convert.ToInt32(per / 5.0f);
					if (EnemyProcess.getAIDodgeRandom() < per) {
						bool toLeft = true;
						if (EnemyProcess.getAttackDir() == (int)eAttackDir.RIGHT) {
							toLeft = false;
						}
						if (EnemyProcess.getAIDodgeRandom() < dodgeRand) {
							toLeft = !toLeft;
						}
						
						AIActionQueue.Clear();
						if (toLeft) {
							AIActionQueue.Add("LeftDrawAway");
						} else {
							AIActionQueue.Add("RightDrawAway");
						}
						return;
					}
				} else {
					// While the opponent is down, the AI only taunts, at a gap between the maximum
					// and twice the maximum.
					if (EnemyProcess.getActionType() == (int)eActionStatus.FALL) {
						AIActionQueue.Clear();
						if (Time.time >= AINextRunTime) {
							AIActionQueue.Add("Provoke");
							AINextRunTime = Time.time + AITimeUnitMax + Random.value * AITimeUnitMax;
						}
						return;
					} else if (
							(EnemyProcess.getActionType() == (int)eActionStatus.DRUNK) ||
							(EnemyProcess.getActionType() == (int)eActionStatus.PANT) ||
							(EnemyProcess.isBeDodge())) {
						// A dizzy, panting or just-dodged opponent adds the full level to the
						// roll, pushing it toward attacks.
						actionRand += AILevel;
					}
				}
			} else if (NowActionType == (int)eActionStatus.INJURE) { // 受傷狀態提高出招機率
				// Being injured adds half the level to the roll.
				actionRand += System.Convert.ToInt32(AILevel / 2.0f);
			}
			
			if (EnemyProcess.getActionType() != (int)eActionStatus.FALL && AIActionQueue.Count == 0) {
				if (Time.time >= AINextRunTime) {
					// 判斷隨機值在哪個區間
					int actionMode = 3;
					// A boosted roll of 100 or more matches no threshold and keeps the attack
					// mode.
					for (index = 0; index < AIActionRandomArray.Count; index++) {
						int randVal = (int)AIActionRandomArray[index];
						if (actionRand < randVal) {
							actionMode = index;
							break;
						}
					}
					
					// Mode 0 toggles the parry: a blocking AI releases it, any other AI raises it.
					if (actionMode == 0) {
						// 第一個區間 格檔
						if (NowActionType == (int)eActionStatus.BLOCK) {
							AIActionQueue.Add("Parry:Off");
						} else {
							AIActionQueue.Add("Parry:On");
						}
					} else if (actionMode == 1) {
						// 第二個區間 喊話
						AIActionQueue.Add("Provoke");
					} else if (actionMode == 2) {
						// 第三個區間 閃躲
						if (Random.value > 0.5f) {
							AIActionQueue.Add("LeftDrawAway");
						} else {
							AIActionQueue.Add("RightDrawAway");
						}
					} else if (actionMode == 3) { // 第四個區間 攻擊
						// One time in ten, attack mode queues nothing and retries on the next
						// tick.
						if (Random.value >= 0.1f) {
							// 隨機選取一招式組合，若難易度高則偏好強力組合
							int actionRandom = 0;
							// Rolls above 90 restrict the choice to the four single punches.
							if (actionRand > 90) {
								actionRandom = Random.Range(0, 4);
							} else {
								actionRandom = Random.Range(0, AIActionCombos.Count);
							}
							
							string strAction = AIActionCombos[actionRandom].ToString();
							
							// 判斷是否施行個人技
							int uniqueRand = System.Convert.ToInt32(Random.value * 100);
							// A base skill is used with at least 500 AP, when a 0–100 roll is
							// below AILevel + 30, and then on a coin flip. For example, AILevel 55
							// gives about 0.85 × 0.5.
							int uniquePer = AILevel + 30;
							
							if (NowAP >= 500 && uniqueRand < uniquePer && Random.value < 0.5f) {
								strAction = "UniqueSkill_B_0" + Random.Range(1, 4);
							}
							
							// 發出指令
							string[] combos = strAction.Split(","[0]);
							// Each punch of the combo becomes its own queued entry, played one per
							// tick.
							for (index = 0; index < combos.Length; index++) {
								AIActionQueue.Add(combos[index]);
							}
						}
					}
					
					// 設定下次執行時間
					if (AIActionQueue.Count != 0) {
						// The next decision time is set only when something was queued.
						AINextRunTime = Time.time + AITimeUnitMin + Random.value * (AITimeUnitMax - AITimeUnitMin);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Creates a named effect at a fixed offset from the chosen hand (0 left, 1 right), parents it
	/// to that hand and starts it with emission off.
	/// </summary>
	private GameObject initHandEffect(string name, int dir) {
		Transform tfPoint = leftHandEffectPoint;
		if (dir == 1) {
			tfPoint = rightHandEffectPoint;
		}
		GameObject effect = SOLMEZA_GlobalProcess.CreatEffectObject(name, tfPoint.TransformPoint(new Vector3(-0.08f, 0.03f, 0)) , Quaternion.identity, false);
		effect.transform.parent = tfPoint;
		setEffectEmit(effect, false);
		
		return effect;
	}
	
	/// <summary>
	/// Switches every particle emitter and trail under the object on or off. A null object is
	/// ignored.
	/// </summary>
	private void setEffectEmit(GameObject obj, bool emit) {
		if (obj == null) return;
		
		ParticleEmitter[] emitters = obj.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters) {
			emitter.emit = emit;
		}
		
		TrailRenderer[] trails = obj.GetComponentsInChildren<TrailRenderer>();
		foreach (TrailRenderer trail in trails) {
			trail.enabled = emit;
		}
	}
	
	/// <summary>
	/// Starts the hand glows for the current skill and spawns a background on the body anchor,
	/// removed after 8 s, and a light effect removed after 6.5 s. For "UniqueSkill_L_01" the keys
	/// are "Skill_&lt;Name&gt;_L_01_B", "_A" and "_C". Only small and large keys exist in the
	/// tables; a missing key gives null, which setEffectEmit ignores.
	/// </summary>
	private void showAdvUniqueSkillEffect() {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		
		GameObject leftEffect = SkillHandLeftTable["Skill_" + Character.Name + NowAction.AnimName.Substring(11, 5) + "_B"] as GameObject;
		GameObject rightEffect = SkillHandRightTable["Skill_" + Character.Name + NowAction.AnimName.Substring(11, 5) + "_B"] as GameObject;
		setEffectEmit(leftEffect, true);
		setEffectEmit(rightEffect, true);
		
		GameObject background = SOLMEZA_GlobalProcess.CreatEffectObject("Skill_" + Character.Name + NowAction.AnimName.Substring(11, 5) + "_A", transform.TransformPoint(new Vector3(0, 0.4f, 0)), Quaternion.identity, true);
		if (background != null) {
			background.transform.parent = bodyEffectPoint;
			Destroy(background, 8);
		}
		
		GameObject light = SOLMEZA_GlobalProcess.CreatEffectObject("Skill_" + Character.Name + NowAction.AnimName.Substring(11, 5) + "_C", transform.TransformPoint(new Vector3(0, 0.2f, 0)), transform.rotation, true);
		if (light != null) {
			Destroy(light, 6.5f);
		}
	}
	
	/// <summary>
	/// Base skills only light the trails on both fists.
	/// </summary>
	private void showBaseUniqueSkillEffect() {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		
		showTrailEffect((int)eAttackDir.LEFT);
		showTrailEffect((int)eAttackDir.RIGHT);
	}
	
	/// <summary>
	/// Switches off every skill glow, trail and unique hand effect. It runs on a dedicated server
	/// as well.
	/// </summary>
	private void hideUniqueSkillEffect() {
		// 左手招式特效
		var leftIter = SkillHandLeftTable.GetEnumerator();
		GameObject effectLeft = null;
		while (leftIter.MoveNext()) {
			effectLeft = leftIter.Value as GameObject;
			setEffectEmit(effectLeft, false);
		}
		
		// 右手招式特效
		var rightIter = SkillHandRightTable.GetEnumerator();
		GameObject effectRight = null;
		while (rightIter.MoveNext()) {
			effectRight = rightIter.Value as GameObject;
			setEffectEmit(effectRight, false);
		}
		
		hideTrailEffect();
		
		setEffectEmit(UniqueEffectHandLeft, false);
		setEffectEmit(UniqueEffectHandRight, false);
	}
	
	/// <summary>
	/// A counterattack lights the trail and glow on the attacking hand (0 left, any other value
	/// right).
	/// </summary>
	private void showHandEffect(int dir) {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		
		showTrailEffect(dir);
		
		if (dir == 0) {
			setEffectEmit(EffectLeftHand, true);
		} else {
			setEffectEmit(EffectRightHand, true);
		}
	}
	
	/// <summary>
	/// Switches off both trails and both counter glows.
	/// </summary>
	private void hideHandEffect() {
		hideTrailEffect();
		setEffectEmit(EffectLeftHand, false);
		setEffectEmit(EffectRightHand, false);
	}
	
	/// <summary>
	/// Direction 0 enables the left trail; any other value enables the right.
	/// </summary>
	private void showTrailEffect(int dir) {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		
		if (dir == 0) {
			EffectTrailLeft.active = true;
		} else {
			EffectTrailRight.active = true;
		}
	}
	
	/// <summary>
	/// Deactivates both trails.
	/// </summary>
	private void hideTrailEffect() {
		EffectTrailLeft.active = false;
		EffectTrailRight.active = false;
	}
	
	/// <summary>
	/// Spawns a hit or block effect facing the camera and removes it after 1 s. A hit uses
	/// "HitLight", or "HitHeavy" for a burst, placed by hit part. A skill hit uses the attacker's
	/// "_D" skill effect unless it was a base skill. A block uses "Defense", placed in front of the
	/// body and lower for NPCs.
	/// </summary>
	private void showEffect(int dir, int part, bool attack, bool bao) {
		if (Game_CommonDefine.g_DedicatedServer == true)return;
		
		string s_Effect = "HitLight";
		Vector3 effectPoint = headEffectPoint.position;
		
		if (attack == true) { // 施行攻擊效果
			if (bao) {
				s_Effect = "HitHeavy";
			}
			
			switch (part) {
			case (int)eAttackPart.HEAD: // 中頭
				effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.06f, 0));
				break;
			case (int)eAttackPart.BODY: // 中身
				if (dir == (int)eAttackDir.LEFT) {
					effectPoint = bodyEffectPoint.TransformPoint(new Vector3(-0.05f, 0.06f, -0.05f));
				} else {
					effectPoint = bodyEffectPoint.TransformPoint(new Vector3(-0.05f, 0.06f, 0.05f));
				}
				break;
			case (int)eAttackPart.HALF_HEAD: // 擦頭 左
				effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.06f,-0.02f));
				break;
			case (int)eAttackPart.HALF_BODY: // 擦頭 右
				effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.06f, 0.02f));
				break;
			case (int)eAttackPart.UNIQUE_SKILL: // 中個人技
					// 如果對方是個人技基礎攻擊 就不放必殺技特效
					if (EnemyProcess.isBaseUniqueSkillAttack()) {
					} else {
						s_Effect = "Skill_" + EnemyProcess.getCharacterName() + EnemyProcess.getNowActionName().Substring(11, 5) + "_D";
					}
					effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.02f, 0));
					break;
			}
		} else {
			s_Effect = "Defense";
			
			if (part == (int)eAttackPart.HEAD) {
				if (dir == (int)eAttackDir.LEFT) {
					effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.05f, 0.1f, -0.03f));
				} else {
					effectPoint = headEffectPoint.TransformPoint(new Vector3(-0.06f, 0.08f, 0.03f));
				}
			} else if (part == (int)eAttackPart.BODY) {
				if (dir == (int)eAttackDir.LEFT) {
					effectPoint = headEffectPoint.TransformPoint(new Vector3(0.21f, 0.12f, -0.04f));
				} else {
					effectPoint = headEffectPoint.TransformPoint(new Vector3(0.16f, 0.11f, 0.08f));
				}
			} else if (part == (int)eAttackPart.HALF_HEAD) {
				effectPoint = headEffectPoint.TransformPoint(new Vector3(0.02f, 0.11f, -0.07f));
			} else if (part == (int)eAttackPart.HALF_BODY) {
				effectPoint = headEffectPoint.TransformPoint(new Vector3(0.03f, 0.11f, 0.08f));
			} 
			
			if (Character.NPC) {
				effectPoint = transform.TransformPoint(new Vector3(0, 0.6f, 0.2f));
			} else {
				effectPoint = transform.TransformPoint(new Vector3(0, 1.2f, 0.4f));
			}
		}
		
		GameObject _effect = SOLMEZA_GlobalProcess.CreatEffectObject(s_Effect, effectPoint, CameraObject.transform.rotation, true);
		Destroy(_effect, 1);
	}
	
	/// <summary>
	/// The overlay shows for 0.6 s, covering half the screen in local versus and the whole screen
	/// otherwise.
	/// </summary>
	private void showRedScreen() {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
		
		// 計算秒數完成後隱藏對戰特效畫面 
		RedScreenTime = Time.time + 0.6f;
		// Enabled here; updateRedScreen fades it and hides it once the time has passed.
		RedScreen.guiTexture.enabled = true;
		// 調整畫面大小為全景 或 ２視窗控制
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY) {
			RedScreen.guiTexture.pixelInset = new Rect(-Screen.width / 4.0f, -Screen.height / 2.0f, Screen.width / 2.0f, Screen.height);
		} else {
			RedScreen.guiTexture.pixelInset = new Rect(-Screen.width / 2.0f, -Screen.height / 2.0f, Screen.width, Screen.height);
		}
	}
	
	private void hideRedScreen() {
		RedScreen.guiTexture.enabled = false;
	}
	
	/**
	 * 每一幀更新紅色中彈畫面資料，由 SOLMEZA_GameProcess 控制，在等待、選角、戰鬥，讀取、結束(遊程)、大廳、調整等待時間中會被呼叫
	 * @param void
	 * @return void
	 */
	public void updateRedScreen()
	{
		// 隱藏紅色中彈畫面
		if (RedScreen.guiTexture.enabled) {
			// Alpha equals the seconds left, so the overlay fades from 0.6 to 0 before it is
			// hidden.
			if (RedScreenTime <= Time.time) {
				RedScreen.guiTexture.enabled = false;
			} else {
				// 設定畫面透明度
				RedScreen.guiTexture.color = new Color(RedScreen.guiTexture.color.r, RedScreen.guiTexture.color.g, RedScreen.guiTexture.color.b, RedScreenTime - Time.time);
			}
		}
	}
	
	private void showMotionBlur(bool once, float val) {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
	}
	
	private void hideMotionBlur(bool once) {
		if (Game_CommonDefine.g_DedicatedServer == true) return;
	}
	
	
	/// <summary>
	/// Empties the key queue, then dispatches an action. Offline it is processed at once. Online
	/// only a local player sends it, passing immediately through, and only a host also processes it
	/// itself; AI and remote instances send nothing.
	/// </summary>
	private void sendAction(string anim, bool immediately) {
		clearKeyQueue();
		
		if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY) {
			if (PlayerType == 1) {
				NetLogic.sendNetAction(anim, immediately);
				if (Game_CommonDefine.IsHost()) {
					processAction(anim);
				}
			}
		} else {
			processAction(anim);
		}
	}
	
	/**
	 * 道具處理
	 * @param id 道具Id
	 * @return void
	 */
	public void processItem(int id) {
		// Unknown item ids are ignored.
		if (SOLMEZA_GlobalProcess.g_ItemTable.Contains(id)) {
			SOLMEZA_ItemData item = (SOLMEZA_ItemData)SOLMEZA_GlobalProcess.g_ItemTable[id];
			NowHP += item.HP;
			NowSP += item.SP;
			NowAP += item.AP;
			NowATT += item.ATT;
			NowSPD += item.SPD;
			NowDOD += item.DOD;
			
			// Only the first positive stat among attack, speed and dodge gets a timer. When it
			// expires, that stat returns to its base value.
			int attrType = -1;
			if (item.ATT > 0) {
				attrType = 0;
			} else if (item.SPD > 0) {
				attrType = 1;
			} else if (item.DOD > 0) {
				attrType = 2;
			}
			if (attrType != -1) {
				itemEndTime[attrType] = item.TIME + Time.time;
			}
			
			// The values are clamped without a broadcast.
			checkValue(false);
		}
	}
	
	/**
	 * 動作處理
	 * @param anim 動作名稱
	 *		"Parry:On"	// 格檔
	 *		"Parry:Off"	// 格檔結束
	 *		"GetUpA",
	 *		"GetUpB",
	 *		"Drunk",
	 *		"Drunk_Over",
	 *		"Pant",
	 *		"Pant_Over",
	 *		"Hold",
	 *		"Hold_Over",
	 *		"KeyCount_n",
	 *		"Special_n",
	 * @return void
	 */	
	public void processAction(string anim) {
		// Applies actions that arrive locally or from the network. Control names are handled here;
		// anything else is played through setAction.
		if (anim == "Parry:On") { // 格檔
			// A guard-broken fighter cannot raise a parry.
			if (SpecialStateVal[(int)eSpecialStatus.NOT_DEFANCE] != 1) {
				setAction("TopParry");
			}
		} else if (anim == "Parry:Off") { // 格檔結束
			// Dropping the parry returns to the stance, and control passes to it at once.
			setStateAction("FistPosition");
			NowActionType = NowStateType;
		} else if (anim == "GetUpA" || anim == "GetUpB") { // Ko 動作
			// Getting up switches the game step to StandUp and resets the counters.
			SOLMEZA_GameProcess.GameStep = SOLMEZA_GameState.StandUp;
			setAction(anim);
			CtrlKeyCount = 0;
			NowYUN = 0;
			NowDAO = 0;
			// SP restarts at the KoSpRecPer share of its maximum.
			NowSP = System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.KoSpRecPer);
		} else if (anim == "Drunk") { // 暈眩 動作
			showMotionBlur(false, 0.85f);
			setStateAction("Drunk");
			// Setting the action type to the state type makes the new state take control
			// immediately, without waiting for the lock to end.
			NowActionType = NowStateType;
		} else if (anim == "Drunk_Over") {
			// 暈眩結束 動作
			hideMotionBlur(false);
			CtrlKeyCount = 0;
			NowYUN = 0;
			setStateAction("FistPosition");
			NowActionType = NowStateType;
		} else if (anim == "Pant") { // 喘息 動作
			setStateAction("Pant");
			NowActionType = NowStateType;
		} else if (anim == "Pant_Over") {
			// 喘息結束 動作
			CtrlKeyCount = 0;
			// Recovery adds the PantSpRecPer share, capped at the KoSpRecPer share. For example,
			// with MaxSP 10000 and rates 0.3 and 0.5, up to +3000, at most 5000.
			NowSP += System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.PantSpRecPer); // 恢復指定比例的最大SP值
			if (NowSP > System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.KoSpRecPer)) {
				NowSP = System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.KoSpRecPer);
			}
			setStateAction("FistPosition");
			NowActionType = NowStateType;
		} else if (anim == "Hold") { // 鉗制 動作
			// A hold starts on both fighters at once.
			CtrlKeyCount = 0;
			setAction("Hold");            
			EnemyProcess.setAction("WasHold");           
		} else if (anim == "Hold_Over") { // 鉗制結束 動作
			CtrlKeyCount = 0;
			NowSP += System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.PantSpRecPer); // 恢復指定比例的最大SP值
			if (NowSP > System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.KoSpRecPer)) {
				NowSP = System.Convert.ToInt32(MaxSP * SOLMEZA_GameData.KoSpRecPer);
			}
			setStateAction("FistPosition");              
			EnemyProcess.setStateAction("FistPosition"); 
			// Both fighters wait 0.5 s before acting again.
			delayNextActionTime(0.5f); 
			EnemyProcess.delayNextActionTime(0.5f); 
		} else if (anim.IndexOf("KeyCount_") >= 0) { // 按鍵動作
			// Only one digit is read, so "KeyCount_3" adds 3.
			int count = int.Parse(anim.Substring(9, 1));
			CtrlKeyCount += count;
		} else if (anim.IndexOf("Special_") >= 0) { // 判斷是否爆氣凸擊
			// For example, "Special_4" sets the burst flag for the next swing.
			AttackSpecial = int.Parse(anim.Substring(8, 1));
		} else {
			// Any other name is treated as a normal action to play.
			setAction(anim);
		}
	}
	
	/**
	 * 判斷是否可做動作
	 * @param anim 動作名稱
			GetUpA
			GetUpB
			Drunk
			Pant
			Hold
			Hold_Over
	 * @return bool 是否可執行指定動作
	 */
	public bool canDoAction(string anim) {
		Debug.Log("canDoAction : " + anim);
		// In special states only the matching exit, a get-up, a hold on a holdable opponent or a
		// press count is allowed.
		if (NowActionType >= (int)eActionStatus.DRUNK) {
			if (NowActionType == (int)eActionStatus.DRUNK && anim == "Drunk_Over") {
				return true;
			} else if (NowActionType == (int)eActionStatus.PANT && anim == "Pant_Over") {
				return true;
			} else if (NowActionType == (int)eActionStatus.HOLD && anim == "Hold_Over") {
				return true;
			} else if (NowActionType == (int)eActionStatus.WAS_HOLD && anim == "Hold_Over") {
				return true;
			} else if (NowActionType == (int)eActionStatus.FALL && anim == "GetUpA") {
				return true;
			} else if (NowActionType == (int)eActionStatus.FALL && anim == "GetUpB") {
				return true;
			} else if (EnemyProcess.canHold() && anim == "Hold") {
				return true;
			}else if (anim.IndexOf("KeyCount_") >= 0) {
				return true;
			}
			
			return false;
		}
		
		if (anim.IndexOf("UniqueSkill_") >= 0) {
			// 喊話使用個人技，動作不用結束。
			if (NowAction != null && NowAction.AnimName == "Provoke") {
				// A skill may cut into Provoke; otherwise it waits for the lock like other
				// actions.
				return true;
			}
			if (NextActionTime <= Time.time) {
				return true;
			}
			return false;
		} else if (anim == "Drunk" || anim == "Pant") {
			// Entering dizziness or panting is allowed whatever the lock.
			return true;
		} else {
			// All other actions wait until NextActionTime has passed.
			if (NextActionTime <= Time.time) {
				return true;
			}
			return false;
		}
	}
}
