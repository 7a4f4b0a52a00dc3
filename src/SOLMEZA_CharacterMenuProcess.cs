/*
 * Runs the three-character pick screen used for one-player, versus and online starts. Awake fills
 * menuList and the touch zones, and Start plays the intro animation. After that, Update gates
 * every frame: while an animation runs it only waits for it to end, otherwise it applies a pending
 * scene change or reads mouse and FIFO key input. Moves go through onMenuMove, which wraps the
 * index and refreshes the portrait, flag and names, and confirming goes through onMenuSelect. The
 * static g_SelectMode outlives the scene reloads this class triggers, so the same scene serves
 * both the first and the second pick.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_CharacterMenuProcess : MonoBehaviour {

    /// <summary>
    /// Set by notifyCharacterChange and consumed in Update, so the bounce runs once per character
    /// change, on the first frame with no animation playing.
    /// </summary>
    private bool			bPlayItweenEffect		= false;

    public Texture[]		characterPic;
    public Texture[]		fadeFlagPic;
    public Texture[]		flagPic;
    public Texture[]		nameCnPic;
    public Texture[]		nameJpPic;
    public Texture[]		nameEnPic;

    public Transform		uiCamera;
    public Transform		menuRoot;
    
    private int				menuIndex				= 0;
    private float			lastMoveTime			= 0f;
    /// <summary>
    /// Minimum seconds between two accepted moves; onMenuMove drops any call that arrives sooner,
    /// including one coming from a click.
    /// </summary>
    private float			moveDelayTime			= 0.15f;
    private GameObject		curHilightMenu 			= null;
    
    private string			curAnimName				= string.Empty;
    private Transform		curAnimMenu				= null;
    private float			curAnimTime				= 0;
    private float			menuAnimSpeed			= 1.0f;
    
    private string			nextSceneName			= string.Empty;
    /// <summary>
    /// Holds the three cutouts in the order China, Brazil, USA; the touch-zone mapping in
    /// checkPadInput and the 1-based character id written on select both depend on this order.
    /// </summary>
    private ArrayList		menuList				= new ArrayList();
    
    private GameObject		touchBrazil				= null;
	private GameObject		touchUsa				= null;
	private GameObject		touchChina				= null;
	private GameObject		touchConfirm			= null;
	private GameObject		touchBack				= null;

	private GameObject		selOpponent				= null;

	public static int	g_SelectMode = 0; //0-1Pcursor 1-1P 2-2P 3-2Pcursor
	
	private void Awake()
	{
        SOLMEZA_GlobalProcess.InitGlobal();
		initMenu();
	}
	
	private void Start()
	{	
		SOLMEZA_SoundProcess.PlayMusic("menu");

        // Both FIFO sources get the same scene setting, and anything queued from the previous
        // scene is discarded before input is read.
        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
        SOLMEZA_GlobalProcess.ClearFifoMsg();
        SOLMEZA_LoadingProcess.SetSwitchBgVisible(false);

        // Until updateUIAnim sees this clip stop, Update reads no input.
        playMenuAnim(menuRoot, "Ak_SelectOpponent", menuAnimSpeed, false, WrapMode.Once);
	}

	private void Update()
	{
        // Nothing else runs while an animation plays, which also holds back the bounce queued by
        // initMenu until the intro has finished.
        if(curAnimName != string.Empty)
        {
            updateUIAnim();
            return;
        }

		if(bPlayItweenEffect)
		{
			playItweenEffect();
		}

        // Once a target scene is set, input is no longer read on later frames, so a second press
        // cannot replace the choice.
        if(nextSceneName != string.Empty)
        {
			if (nextSceneName == "SOLMEZA_MainMenu")
			{
				SOLMEZA_GlobalProcess.ReturnMainMenu(false);
			}
			else
			{
				SOLMEZA_GlobalProcess.ChangeLevel(nextSceneName);
			}
            return;
        }
        
        if(SOLMEZA_GlobalProcess.g_IsAndroid || SOLMEZA_GlobalProcess.g_IsShowCursor)
        {
            checkPadInput();
        }
        checkFifoMenu();
	}

	
	private void playItweenEffect()
	{
		GameObject half = GameObject.Find("Ak_Opponent_CutOut_Half");
		// The cutout is snapped back to a fixed start scale each time, so repeated changes restart
		// the bounce from the same size before easing to 12 by 23.6 over 0.7 seconds.
		half.transform.localScale = new Vector3(11.0f, 24.64555f, 11.92769f);
		iTween.ScaleTo(half, iTween.Hash("x", 12.0f, "y", 23.6f, "easeType", "easeOutBounce", "loopType", "none", "time", 0.7f));
		bPlayItweenEffect = false;
	}
    
	
    private void initMenu()
	{
        menuList.Clear();
        menuList.Add(menuRoot.Find("Ak_Opponent_CutOut_China").gameObject);
        menuList.Add(menuRoot.Find("Ak_Opponent_CutOut_Brazil_D").gameObject);
        menuList.Add(menuRoot.Find("Ak_Opponent_CutOut_USA").gameObject);
		
		touchBrazil				= menuRoot.Find("Ak_Opponent_Touch_Brazil").gameObject;
		touchUsa				= menuRoot.Find("Ak_Opponent_Touch_USA").gameObject;
		touchChina				= menuRoot.Find("Ak_Opponent_Touch_China").gameObject;
		
		touchConfirm			= GameObject.Find("Ak_Button_Confirm");
		touchBack				= GameObject.Find("Ak_Button_Back");

		touchConfirm.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Confirm");
		touchBack.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Back");

		selOpponent				= GameObject.Find("Ak_Opponent_Title_SelectOpponent");


        menuIndex = 0;
        // The first entry is highlighted on entry, so each pick starts on China whatever was
        // chosen before.
        curHilightMenu = menuList[menuIndex] as GameObject;
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.Active);

		notifyCharacterChange();
		
		// The title follows the pick stage: 0 shows select character, 1 player one, 2 player two
		// and 3 opponent.
		if (g_SelectMode == 0)
		{
			GameObject.Find("Ak_Opponent_Title_SelectOpponent").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_SelectCharacter");
		}
		else if (g_SelectMode == 1)
		{
			GameObject.Find("Ak_Opponent_Title_SelectOpponent").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_SelectPlayerOne");
		}
		else if (g_SelectMode == 2)
		{
			GameObject.Find("Ak_Opponent_Title_SelectOpponent").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_SelectPlayerTwo");
		}
		if (g_SelectMode == 3)
		{
			GameObject.Find("Ak_Opponent_Title_SelectOpponent").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_SelectOpponent");
		}
	}
	
    private void onMenuMove(int row)
	{
        // The sound plays only after the throttle passes, but before the empty-list check.
        if(Time.time < lastMoveTime)
        {
            return;
        }
        lastMoveTime = Time.time + moveDelayTime;
        
		SOLMEZA_SoundProcess.PlaySound("MenuMove");

		if(menuList.Count == 0)
		{
			return;
		}

		// With three entries, menuIndex 0 and row -1, index is -1, so menuIndex becomes 0 + (-1 +
		// 3) = 2. From 2 with row 1, index is 3, so menuIndex becomes 2 + (1 - 3) = 0. Taking row
		// modulo the count first keeps larger jumps in range too.
		int rChange = row % menuList.Count;
		int index = menuIndex + rChange;
		if(index < 0)
        {
            menuIndex += rChange + menuList.Count;
        }
        else if(index > menuList.Count - 1)
        {
            menuIndex += rChange - menuList.Count;
        }
        else
        {
            menuIndex = index;
        }

        GameObject newMenu = menuList[menuIndex] as GameObject;
        // The old highlight is deactivated before the new one is activated; curHilightMenu is then
        // updated because moveToMenu and checkPadInput compare against it.
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.DisActive);
		notifyMenuState(newMenu, SOLMEZA_MenuState.Active);
		curHilightMenu = newMenu;
		
		notifyCharacterChange();
	}
	
	/// <summary>
	/// Sends messages to the menu object's scripts: setTexture only for TextureIndex,
	/// setMaterialList only when list is true, and setState every time.
	/// </summary>
	private void notifyMenuState(GameObject hitMenu, SOLMEZA_MenuState state, int index = 0, bool list = false)
	{
        if(state == SOLMEZA_MenuState.TextureIndex)
        {
            hitMenu.SendMessage("setTexture", index);
        }
        
        if(list)
        {
            hitMenu.SendMessage("setMaterialList", list);
        }
        hitMenu.SendMessage("setState", state);
	}
	
    /// <summary>
    /// Turns a clicked object into a relative step for onMenuMove. Since i - menuIndex lies
    /// strictly between minus and plus the count, the wrap logic lands exactly on i; for example,
    /// from 0 to 2 the step is 2. An object not in menuList matches nothing, so the highlight
    /// stays.
    /// </summary>
    private void moveToMenu(GameObject menu)
    {
        if(curHilightMenu == menu)
        {
            return;
        }
        
        for(int i=0; i<menuList.Count; ++i)
        {
            if(menuIndex == i)
            {
                continue;
            }

            GameObject newPanel = menuList[i] as GameObject;
            if(newPanel == menu)
            {
                onMenuMove(i - menuIndex);
                break;
            }
        }
    }
    
	/// <summary>
	/// Plays animName and records it so that Update blocks input while it runs. A zero speed does
	/// nothing, a negative speed starts at the end to play backwards, and mid starts halfway. For
	/// example, a 2-second clip at speed -2 gives curAnimTime 1, halved to 0.5 with mid.
	/// </summary>
	private void playMenuAnim(Transform menu, string animName, float speed, bool mid, WrapMode mode)
	{
        if(speed == 0)
        {
            return;
        }
		AnimationState anim = menu.animation[animName];
		if(anim == null)
		{
            Debug.Log("Can not found anim: " + animName);
            return;
		}
        anim.speed = speed;
        anim.wrapMode = mode;
        if(speed < 0)
        {
            anim.time = anim.length;
        }
        else
        {
            anim.time = 0;
        }
        
        float tempSpeed = Mathf.Abs(anim.speed);
        curAnimMenu = menu;
		curAnimName = animName;
		curAnimTime = anim.length / tempSpeed;
        
        if(mid)
        {
            anim.time = anim.length / 2;
            curAnimTime /= 2;
        }
		menu.animation.Play(animName);
	}
	
    private void updateUIAnim()
    {
		// When the clip stops, the recorded state is cleared and FIFO messages queued meanwhile
		// are dropped, so keys pressed during the animation have no effect.
		if(!curAnimMenu.animation.IsPlaying(curAnimName))
		{
			curAnimName = string.Empty;
            curAnimTime = 0;
			curAnimMenu = null;
            
            SOLMEZA_GlobalProcess.ClearFifoMsg();
		}
	}
	
	//---------------------------------------------------------------------------
	
	private void checkPadInput()
	{
		if(!uiCamera)
		{
			return;
		}
		if( Input.GetMouseButtonDown(0) )
		{
			Ray ray = uiCamera.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
	            GameObject hitObject = hit.transform.gameObject;
	            if(hitObject == touchConfirm)
				{
					onMenuSelect();
				}
				else if(hitObject == touchBack)
				{
					onMenuEsc();
				}
				else
				{
					// Each touch zone stands in for its cutout by index. Tapping the highlighted
					// character confirms it, while tapping another one only moves the highlight.
					if(hitObject == touchChina)
					{
						hitObject = menuList[0] as GameObject;
					}
					else if(hitObject == touchBrazil)
					{
						hitObject = menuList[1] as GameObject;
					}
					else if(hitObject == touchUsa)
					{
						hitObject = menuList[2] as GameObject;
					}
					

					if(curHilightMenu != hitObject)
					{
						moveToMenu(hitObject);
					}
					else
					{
						onMenuSelect();
					}
				}
			}
		}
	}
	
    private void checkFifoMenu()
    {
        // Only one action runs per frame: the else-if chain takes the first key name found
        // anywhere in the message, in the order Left, Right, Up, Down, Esc, Enter. Left and Up
        // step back; Right and Down step forward.
        string msg = SOLMEZA_GlobalProcess.GetFifoMsg(true);

        if(msg.IndexOf("Key:Left") >= 0)
        {
            onMenuMove(-1);
        }
        else if(msg.IndexOf("Key:Right") >= 0)
        {
            onMenuMove(1);
        }
        else if(msg.IndexOf("Key:Up") >= 0)
        {
            onMenuMove(-1);
        }
        else if(msg.IndexOf("Key:Down") >= 0)
        {
            onMenuMove(1);
        }
        else if(msg.IndexOf("Key:Esc") >= 0)
        {
            onMenuEsc();
        }
        else if(msg.IndexOf("Key:Enter") >= 0)
        {
            onMenuSelect();
        }
    }
	
	//---------------------------------------------------------------------------
	
	private void notifyCharacterChange()
	{
		// Every texture array is indexed by menuIndex, so each needs at least as many entries as
		// menuList. Japanese uses nameJpPic and any other language nameCnPic, while the English
		// name is always set.
		GameObject.Find("Ak_Opponent_CutOut_Half").renderer.material.mainTexture = characterPic[menuIndex];
		GameObject.Find("Ak_Opponent_Fadedflag_Brazil").renderer.material.mainTexture = fadeFlagPic[menuIndex];
		if (SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.JP)
		{
			GameObject.Find("Ak_Opponent_Name_DiegoForlan_tw").renderer.material.mainTexture = nameJpPic[menuIndex];
		}
		else
		{
			GameObject.Find("Ak_Opponent_Name_DiegoForlan_tw").renderer.material.mainTexture = nameCnPic[menuIndex];
		}
		
		GameObject.Find("Ak_Opponent_Name_DiegoForlan_en").renderer.material.mainTexture = nameEnPic[menuIndex];
		bPlayItweenEffect = true;
	}
	
	/// <summary>
	/// Steps back one stage. A second pick returns to the first pick by reloading this scene, and a
	/// first pick or online play returns to the main menu. Any other mode and stage pair only plays
	/// the sound.
	/// </summary>
	private void onMenuEsc()
	{
        SOLMEZA_SoundProcess.PlaySound("MenuBack");

        if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY)
        {
			if (g_SelectMode == 0)
			{
				nextSceneName = "SOLMEZA_MainMenu";
			}
			else if (g_SelectMode == 3)
			{
				g_SelectMode = 0;
				nextSceneName = "SOLMEZA_CharacterMenu";
			}
        }
        else if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY)
        {
			if (g_SelectMode == 1)
			{
				nextSceneName = "SOLMEZA_MainMenu";
			}
			else if (g_SelectMode == 2)
			{
				g_SelectMode = 1;
				nextSceneName = "SOLMEZA_CharacterMenu";
			}
        }
        else if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY)
        {
			nextSceneName = "SOLMEZA_MainMenu";
        }
	}
	
	/// <summary>
	/// Stores the 1-based character id, then either reloads this scene for the second pick or moves
	/// on to the stage menu. Online play skips the second pick and enters the lobby with player
	/// info such as "3," for the third entry.
	/// </summary>
	private void onMenuSelect()
	{
        SOLMEZA_SoundProcess.PlaySound("MenuConform");

		if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY)
		{
			if (g_SelectMode == 0)
			{
				SOLMEZA_GameProcess.Game1P = menuIndex + 1;
				g_SelectMode = 3;
				nextSceneName = "SOLMEZA_CharacterMenu";
			}
			else if (g_SelectMode == 3)
			{
				SOLMEZA_GameProcess.Game2P = menuIndex + 1;
				nextSceneName = "SOLMEZA_StageMenu";
			}
		}
		else if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.VERSUS_PLAY)
		{
			if (g_SelectMode == 1)
			{
				SOLMEZA_GameProcess.Game1P = menuIndex + 1;
				g_SelectMode = 2;
				nextSceneName = "SOLMEZA_CharacterMenu";
			}
			else if (g_SelectMode == 2)
			{
				SOLMEZA_GameProcess.Game2P = menuIndex + 1;
				nextSceneName = "SOLMEZA_StageMenu";
			}
		}
		else if(SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONLINE_PLAY)
		{
			Game_CommonDefine.g_GameID = Game_ID_Enum.SOLMEZA;
			Game_CommonDefine.g_UserName = SOLMEZA_NetProcess.GetUserName();
			Game_CommonDefine.g_PlayerInfo = (menuIndex + 1).ToString() + ",";
			SOLMEZA_NetProcess.EnterLobby();
		}
	}
}
