/*
 * Runs the title and main menu scene: Awake prepares global state, builds the button lists for the
 * current version type, hides every menu and then shows the one g_IsStartMenu selects. Each frame
 * Update hands off in priority order: it waits while a game is loading, lets a running menu
 * animation finish, acts on a chosen scene, settles a purchase result, and only then reads mouse
 * clicks and FIFO key messages. Key and click input moves a wrapping highlight over the active
 * button list and selects through onMenuSelect, which maps the highlighted index to a game mode
 * per version. BuyResult only records a purchase outcome in the static curStage, and Update
 * applies it on its next frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;
using System.Security.Cryptography;

public class SOLMEZA_MainMenuProcess : MonoBehaviour
{
    /// <summary>
    /// Highlighted button in the buy dialog: 0 is the cancel button and 1 the confirm button, as
    /// checkPadInput and onBuyMenuSelect use it; onBuyMenuMove keeps it within that pair.
    /// </summary>
    int buyUIIndex = 0;
    
    /// <summary>
    /// Two textures per button: index 1 is shown on the highlighted button and index 0 on the
    /// other, as onChangeBuyMenuBtnState assigns them, so each array needs at least two entries.
    /// </summary>
    public Texture[] buyUICancel;
	public Texture[] buyUIConfirm;
    public Transform buyUI;
    /// <summary>
    /// Camera used to raycast clicks while curStage is BuyUI; uiCamera plays the same role for the
    /// normal menus, and clicks are ignored while the matching camera is null.
    /// </summary>
    public Transform buyUiCamera;

	/// <summary>
	/// Portraits for VERSION_SUBC; other versions use characterPic. initMenu picks one at random,
	/// and an empty array leaves the portrait texture as it is.
	/// </summary>
	public Texture[] characterPicDemo;

	public Texture[] characterPic;
	
	public Transform startMenu;
	public Transform mainMenu;
    public Transform uiCamera;

	/// <summary>
	/// Static, so it keeps its value when this scene loads again: once the start screen has been
	/// passed, Awake's changeMenu call opens straight into the main menu unless other code sets it
	/// back to true.
	/// </summary>
	public static bool g_IsStartMenu = true;

	private int menuIndex = 0;

	/// <summary>
	/// Earliest Time.time at which onMenuMove accepts another move; each accepted move sets it to
	/// the current time plus moveDelayTime.
	/// </summary>
	private float lastMoveTime;

	private float moveDelayTime;
	
	/// <summary>
	/// Refers to the same list object as startMenuChild or mainMenuChild, whichever changeMenu
	/// chose last; menuIndex and curHilightMenu always index into it.
	/// </summary>
	private ArrayList menuList = new ArrayList();

	/// <summary>
	/// Renderers of the six text planes, added in fixed scene order (Single, Versus, Training,
	/// Settings, Exit, FullVersion) whatever the version. initMenu assigns textures by position, so
	/// a slot's label can differ from its object's name; CE, for example, shows the Online texture
	/// on the Training object.
	/// </summary>
	private ArrayList textMenuList = new ArrayList();
	
	private ArrayList startMenuChild = new ArrayList();
	
	private ArrayList mainMenuChild = new ArrayList();
	
	/// <summary>
	/// Button currently in the Active state; onMenuMove deactivates it before activating the next
	/// one.
	/// </summary>
	private GameObject curHilightMenu;

	/// <summary>
	/// While curAnimName is non-empty, Update runs only updateUIAnim; these three fields hold the
	/// animated transform, its clip and the seconds left.
	/// </summary>
	private Transform curAnimMenu;

	private string curAnimName = string.Empty;
	
	private float curAnimTime = 0f;

	private float menuAnimSpeed = 1f;

	/// <summary>
	/// Set by onMenuSelect; every Update that finds it non-empty returns to the main menu or
	/// changes level and skips all input handling.
	/// </summary>
	private string nextSceneName = string.Empty;

	/// <summary>
	/// When true, Start copies the master server address into the two text fields and OnGUI draws
	/// them with a RESET button.
	/// </summary>
	private bool mIsDebugMode = false;

	private string mServerIP = string.Empty;

	private string mServerPort = string.Empty;

	/// <summary>
	/// Static, so the master server address from the file is applied at most once per run, however
	/// often this scene's Start runs.
	/// </summary>
	static bool mInitIP = false;

	/// <summary>
	/// Static, selecting which input Update handles: Normal for the menus, BuyUI for the buy
	/// dialog. BuySuccess and BuyFailed are set by BuyResult and turned back into Normal by Update.
	/// </summary>
	static public enumStage curStage;

    bool isShowAchivementUI;
    /// <summary>
    /// True only while the main menu is shown and nothing has been selected yet; gates the X button
    /// hint drawn in OnGUI.
    /// </summary>
    private bool mShow_X_Btn;
	
	/// <summary>
	/// Order matters: global state and resolution come first, InitGlobal3 runs once per run behind
	/// the static g_bIsInitResource flag, and initMenu must fill the button lists before changeMenu
	/// indexes them.
	/// </summary>
	void Awake()
	{
		SOLMEZA_GlobalProcess.InitGlobal();
        SOLMEZA_GlobalProcess.InitResolution();
		
            // Queues a reward point request on the FIFO every time this scene wakes.
            SOLMEZA_GameFifo.SendMsg("GetRewardPoint");
		
		if(!SOLMEZA_GlobalProcess.g_bIsInitResource)
		{
			SOLMEZA_GlobalProcess.InitGlobal3();
			SOLMEZA_GlobalProcess.g_bIsInitResource = true;
		}

		initMenu();

		int backID = UnityEngine.Random.Range(0,4);
		backID = 1;
		
		SOLMEZA_SceneLoad sceneLoad = gameObject.GetComponent<SOLMEZA_SceneLoad>();
		sceneLoad.LoadScene(backID);
		
		GameObject mainCamera = GameObject.Find("Main Camera");
		// The camera clip name is built from backID, so backID 1 plays "Stage01_A"; the main
		// camera object must carry a clip with that name.
		mainCamera.animation.Play("Stage0" + backID.ToString() + "_A");
		
		changeMenu(g_IsStartMenu);
	}

	/// <summary>
	/// Resets both FIFO scene slots to single play, then clears the FIFO so messages queued before
	/// this scene are not read as menu input.
	/// </summary>
	void Start()
	{
		SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
		SOLMEZA_SoundProcess.PlayMusic("menu");

		SOLMEZA_GlobalProcess.SetFifoScene(1, SOLMEZA_GameProcess.ONE_PLAY);
		SOLMEZA_GlobalProcess.SetFifoScene(2, SOLMEZA_GameProcess.ONE_PLAY);
		SOLMEZA_GlobalProcess.ClearFifoMsg();

		SOLMEZA_LoadingProcess.LoadingClear();

		if(mIsDebugMode)
		{
			MasterServer.RequestHostList("null");

			mServerIP = MasterServer.ipAddress.ToString();
			mServerPort = MasterServer.port.ToString();
		}

        
		// On non-Android builds the address is read from SOLMEZA/MasterServer.txt; an empty result
		// leaves mInitIP false, so a later Start tries the file again. Android only marks the
		// address as handled.
		if (!SOLMEZA_GlobalProcess.g_IsAndroid)
		{
			string _url = SOLMEZA_FileManager.GetTextFromFile("SOLMEZA/MasterServer.txt");
			if (_url != string.Empty && !mInitIP)
			{
				mInitIP = true;
				MasterServer.ipAddress = _url;
				Debug.Log(MasterServer.ipAddress);
			}
		}
		else
		{
			if (!mInitIP)
			{
				mInitIP = true;
			}
		}
	}

	/// <summary>
	/// Draws the X button hint when achievements are on and no message box or QR code panel is
	/// open, then, in debug mode only, the master server fields.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 1;

        if (SOLMEZA_GlobalProcess.g_UseAchivement &&
          !DYMsgManager.IsEnable &&
          !SOLMEZA_OffLine.g_1P_QRCodeUIObject.active && 
          !SOLMEZA_OffLine.g_2P_QRCodeUIObject.active
          && this.mShow_X_Btn)
        {

            // One percent of screen height, so the hint scales with resolution: at 1920x1080,
            // scale is 10.8 and the texture is about 324 by 65 pixels, drawn at x = 1920 - 1782 =
            // 138 and y = 1080 - 108 = 972.
            float scale = Screen.height / 100.0f;
            GUI.DrawTexture(new Rect(Screen.width - scale * 165f, Screen.height - scale * 10f, scale * 30f, scale * 6f), SOLMEZA_GUIProcess.GetPicture("button_x"));
        }

		if(!mIsDebugMode)
			return;

		if(SOLMEZA_LoadingProcess.IsLoading())
			return;

		if(SOLMEZA_GlobalProcess.g_IsLoadGame)
			return;

		// Text fields limited to 15 characters for the address and 5 for the port.
		mServerIP = GUI.TextField(new Rect(10, 130, 120, 30), mServerIP, 15);
		mServerPort = GUI.TextField(new Rect(10, 170, 120, 30), mServerPort, 5);


		if(GUI.Button(new Rect(10, 210, 120, 30), "RESET"))
		{
			MasterServer.ipAddress = mServerIP;
			// int.Parse throws if the port text is not a plain integer; the address assigned on
			// the line before has already taken effect by then.
			MasterServer.port = int.Parse(mServerPort);
		}
	}
	
	/// <summary>
	/// Each branch returns so that only one thing happens per frame; the buy result is settled
	/// before input so the dialog is closed before any click or key is read.
	/// </summary>
	void Update()
	{
		if(SOLMEZA_GlobalProcess.g_IsLoadGame)
		{
			return;
		}
		
		if(curAnimName != string.Empty)
		{
			updateUIAnim();
			return;
		}
		
		if(nextSceneName != string.Empty)
		{
			if(nextSceneName == "SOLMEZA_MainMenu")
			{
				SOLMEZA_GlobalProcess.ReturnMainMenu(false);
			}
			else
			{
                SOLMEZA_GlobalProcess.ChangeLevel(nextSceneName);
			}
			return;
		}

		// A successful purchase hides the dialog and reloads the main menu through
		// ReturnMainMenu(true).
		if(curStage == enumStage.BuySuccess)
		{
			buyUI.gameObject.SetActiveRecursively(false);
			SOLMEZA_GlobalProcess.ReturnMainMenu(true);
			curStage = enumStage.Normal;
		}
		else if(curStage == enumStage.BuyFailed)
		{
			Debug.Log("Give full privilege result failed");
			buyUI.gameObject.SetActiveRecursively(false);
			curStage = enumStage.Normal;
		}

		// Mouse picking only runs on Android or when the cursor is shown; FIFO key messages are
		// read on every path.
		if(SOLMEZA_GlobalProcess.g_IsAndroid || SOLMEZA_GlobalProcess.g_IsShowCursor)
			checkPadInput();
		
		checkFifoMenu();
	}
	
	/// <summary>
	/// Collects the button objects by hierarchy path, so a renamed or moved object makes Find
	/// return null and the .gameObject access throw. COMMON and CE get six buttons, SUBC and NY
	/// five and MV four, and the count bounds menuIndex.
	/// </summary>
	void initMenu()
	{
		// start menu
		startMenuChild.Clear();
		startMenuChild.Add(startMenu.Find("Ak_Gamestart").gameObject);
		
		// main menu
		mainMenuChild.Clear();
		
		if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_COMMON || SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_CE)
		{
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Single").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Versus").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Training").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Settings").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Exit").gameObject);
			
			// version full logo +
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_FullVersion").gameObject);
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_MV)
		{
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Single").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Versus").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Training").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Settings").gameObject);

			// MV has only four buttons, so the button group is stretched to a Y scale of 1.22 and
			// moved to a local Y of -0.58.
			Transform btnLayout = mainMenu.Find("MainMenuButtons_20120516").transform;
			btnLayout.localScale = new Vector3(btnLayout.localScale.x, 1.22f,btnLayout.transform.localScale.z);
			btnLayout.localPosition = new Vector3(btnLayout.localPosition.x, -0.58f, btnLayout.localPosition.z);
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_SUBC)
		{
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Single").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Versus").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Training").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Settings").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Exit").gameObject);
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_NY)
		{
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Single").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Versus").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Training").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Settings").gameObject);
			mainMenuChild.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Exit").gameObject);
		}
		
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Single/Ak_Plane_MainMenu_Text_Single").renderer);
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Versus/Ak_Plane_MainMenu_Text_Versus").renderer);
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Training/Ak_Plane_MainMenu_Text_Training").renderer);
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Settings/Ak_Plane_MainMenu_Text_Settings").renderer);
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_Exit/Ak_Plane_MainMenu_Text_Exit").renderer);
		
		// 增加全版 LOGO
		textMenuList.Add(mainMenu.Find("MainMenuButtons_20120516/AK_Button_MainMenu_FullVersion/Ak_Plane_MainMenu_Text_FullVersion").renderer);
		
		// Start screen label uses the texture for the current language.
		GameObject.Find("Ak_Gamestart").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_text_GameStart");
		
		Renderer textRender = null;;
		// Each version labels the text slots by position in textMenuList; slots a version does not
		// use have both the text and its parent button renderer turned off.
		if( SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_COMMON ) // common
		{
			textRender = (Renderer)textMenuList[0];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Single_Normal");
			textRender = (Renderer)textMenuList[1];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Versus_Normal");
			textRender = (Renderer)textMenuList[2];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Training_Normal");
			textRender = (Renderer)textMenuList[3];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Settings_Normal");
			textRender = (Renderer)textMenuList[4];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Exit_Normal");
			textRender = (Renderer)textMenuList[5];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_FullVersion_Normal");			
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_CE) // CE
		{
			textRender = (Renderer)textMenuList[0];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Single_Normal");
			textRender = (Renderer)textMenuList[1];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Versus_Normal");
			textRender = (Renderer)textMenuList[2];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Online_Normal");
			textRender = (Renderer)textMenuList[3];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Training_Normal");
			textRender = (Renderer)textMenuList[4];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Settings_Normal");
			textRender = (Renderer)textMenuList[5];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Exit_Normal");
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_MV) // MV
		{
			textRender = (Renderer)textMenuList[0];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Single_Normal");
			textRender = (Renderer)textMenuList[1];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Training_Normal");
			textRender = (Renderer)textMenuList[2];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Settings_Normal");
			textRender = (Renderer)textMenuList[3];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Exit_Normal");
			textRender = (Renderer)textMenuList[4];
			textRender.enabled = false;
			textRender.transform.parent.renderer.enabled = false;
			textRender = (Renderer)textMenuList[5];
			textRender.enabled = false;
			textRender.transform.parent.renderer.enabled = false;
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_SUBC)
		{
			textRender = (Renderer)textMenuList[0];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Single_Normal");
			textRender = (Renderer)textMenuList[1];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Training_Normal");
			textRender = (Renderer)textMenuList[2];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Settings_Normal");
			textRender = (Renderer)textMenuList[3];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Exit_Normal");
			textRender = (Renderer)textMenuList[4];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_FullVersion_Normal");			
			textRender = (Renderer)textMenuList[5];
			textRender.enabled = false;
			textRender.transform.parent.renderer.enabled = false;
		}
		else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_NY) // NY
		{
			textRender = (Renderer)textMenuList[0];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Single_Normal");
			textRender = (Renderer)textMenuList[1];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Versus_Normal");
			textRender = (Renderer)textMenuList[2];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Training_Normal");
			textRender = (Renderer)textMenuList[3];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Settings_Normal");
			textRender = (Renderer)textMenuList[4];
			textRender.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_Exit_Normal");
			textRender = (Renderer)textMenuList[5];
			textRender.enabled = false;
			textRender.transform.parent.renderer.enabled = false;
		}
		
		// Picks a random portrait for the half-body cutout from the version's array.
		if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_SUBC)
		{
			if(characterPicDemo.Length > 0)
			{
				int index = UnityEngine.Random.Range(0, characterPicDemo.Length);
				GameObject.Find("Ak_CutOut_Brazil_Half").renderer.material.mainTexture = characterPicDemo[index];
			}
		}
		else
		{
			if(characterPic.Length > 0)
			{
				int index = UnityEngine.Random.Range(0, characterPic.Length);
				GameObject.Find("Ak_CutOut_Brazil_Half").renderer.material.mainTexture = characterPic[index];
			}
		}
		
		// Everything starts hidden; Awake's changeMenu then activates either the start or the main
		// menu, and the buy dialog stays hidden until other code shows it.
		startMenu.gameObject.SetActiveRecursively(false);
		mainMenu.gameObject.SetActiveRecursively(false);
        buyUI.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Moves the highlight by row places with wrap-around. C# % keeps the sign, so with 5 buttons
	/// at index 4, row +1 gives total 5 and the index becomes 4 + 1 - 5 = 0; at index 0, row -1
	/// gives total -1 and the index becomes 0 - 1 + 5 = 4. The move sound plays even when the list
	/// is empty.
	/// </summary>
	void onMenuMove(int row)
	{
		if(g_IsStartMenu)
			return;
		
		if(Time.time < lastMoveTime)
			return;
		
		lastMoveTime = Time.time + moveDelayTime;

		SOLMEZA_SoundProcess.PlaySound("MenuMove");

		if(menuList.Count == 0)
			return;
		
		int moveOffset = (row % menuList.Count);
		int total = menuIndex + moveOffset;
		if(total < 0)
		{
			menuIndex += moveOffset + menuList.Count;
		}
		else if(total > menuList.Count -1)
		{
			menuIndex += moveOffset - menuList.Count;
		}
		else
		{
			menuIndex = total;
		}
		
		// Deactivates the old highlight before activating the new one, then remembers the new one.
		GameObject hitMenu = (GameObject)menuList[menuIndex];
		notifyMenuState(curHilightMenu, SOLMEZA_MenuState.DisActive, 0, true);
		notifyMenuState(hitMenu, SOLMEZA_MenuState.Active, 0, true);

		curHilightMenu = hitMenu;
	}

	/// <summary>
	/// Sends the state change through SendMessage to the button's own components: setTexture only
	/// for TextureIndex, setMaterialList when list is true, and setState always, in that order.
	/// </summary>
	void notifyMenuState(GameObject hitMenu, SOLMEZA_MenuState state, int index, bool list)
	{
		if(state == SOLMEZA_MenuState.TextureIndex)
			hitMenu.SendMessage("setTexture", index);
		
		if(list)
			hitMenu.SendMessage("setMaterialList", list);
		
		hitMenu.SendMessage("setState", state);
	}

	/// <summary>
	/// Turns a clicked button into a relative move: with 5 buttons at index 1, clicking the one at
	/// index 4 calls onMenuMove(3). An object not found in menuList, or the one already
	/// highlighted, causes no move.
	/// </summary>
	void moveToMenu(GameObject menu)
	{
		if(curHilightMenu == menu)
			return;

		for(int i=0 ; i<menuList.Count ; ++i)
		{
			if(i == menuIndex)
				continue;

			GameObject hitMenu = (GameObject)menuList[i];
			if(hitMenu == menu)
			{
				onMenuMove(i - menuIndex);
				break;
			}
		}
	}

	/// <summary>
	/// A speed of 0 does nothing. A negative speed starts at the clip's end so it plays backwards,
	/// and curAnimTime becomes length / |speed|: a 2 s clip at speed 1 blocks input for 2 s, or 1 s
	/// if mid starts it half-way. A missing clip only logs, leaving input unblocked.
	/// </summary>
	void playMenuAnim(Transform menu, string animName, float speed, bool mid, WrapMode mode)
	{
		if(speed == 0f)
			return;
		
		AnimationState anim = menu.animation[animName];
		if(anim)
		{
			anim.speed = speed;
			anim.wrapMode = mode;

			if(speed < 0f)
				anim.time = anim.length;
			else
				anim.time = 0f;

			float animSpeed = Mathf.Abs(anim.speed);
			curAnimMenu = menu;
			curAnimName = animName;
			curAnimTime = anim.length / animSpeed;
			
			if(mid)
			{
				anim.time = anim.length / 2f;
				curAnimTime /= 2f;
			}
			
			menu.animation.Play(animName);
		}
		else
		{
			Debug.Log("Can not found anim: " + animName);
			return;
		}
	}
	
	void updateUIAnim()
	{
		// Clearing curAnimName is what lets Update resume input handling; FIFO messages queued
		// during the animation are dropped so that keys pressed while it played do not act
		// afterwards. A clamped clip holds its last frame and still counts as playing, so its time
		// is counted.
		curAnimTime -= Time.deltaTime;
		if(curAnimTime <= 0f || !curAnimMenu.animation.IsPlaying(curAnimName))
		{
			curAnimName = string.Empty;
			curAnimTime = 0f;
			curAnimMenu = null;
			
			SOLMEZA_GlobalProcess.ClearFifoMsg();
		}
	}
	
	/// <summary>
	/// In the menus, the first click on a button highlights it and a second click on the same
	/// button selects it. In the buy dialog, clicking the unhighlighted button highlights it and
	/// clicking the highlighted one selects it.
	/// </summary>
	void checkPadInput()
	{
		if(curStage == enumStage.Normal)
		{
			if(uiCamera == null)
				return;
			
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = uiCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					GameObject hitMenu = hit.transform.gameObject;
					if(curHilightMenu != hitMenu)
					{
						moveToMenu(hitMenu);
					}
					else
					{
						onMenuSelect();
					}
				}
			}
		}
        else if (curStage == enumStage.BuyUI)
        {
            if (buyUiCamera == null)
                return;
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = buyUiCamera.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    GameObject hitMenu = hit.transform.gameObject;
                    if (hitMenu.name.Equals("Ak_Button_cancel_cn"))
                    {
                        if (buyUIIndex ==1)
                            onBuyMenuMove(-1);
                        else
                            onBuyMenuSelect();
                    }
                    else if (hitMenu.name.Equals("Ak_Button_Confirm_cn"))
                    {
                        if (buyUIIndex == 0)
                            onBuyMenuMove(1);
                        else
                            onBuyMenuSelect();
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Takes one FIFO message per frame and matches key names by substring. An enabled message box
	/// consumes every message. An open achievement list consumes it too, with Up and Down paging,
	/// Esc closing and X switching to the message box.
	/// </summary>
	void checkFifoMenu()
	{		
		string msg = SOLMEZA_GlobalProcess.GetFifoMsg(true);
        if (DYMsgManager.IsEnable)
        {
            DYMsgManager.Me.DYMsgUpdate(msg);
            return;
        }

        if (SOLMEZA_GlobalProcess.g_UseAchivement && !g_IsStartMenu)
        {
            if (MAchivementUIManager.Instance().mUI != null)
            {
                if (msg.IndexOf("Key:Up") >= 0)
                {
                    MAchivementUIManager.Instance().ToPageGO(1);
                }
                else if (msg.IndexOf("Key:Down") >= 0)
                {
                    MAchivementUIManager.Instance().ToPageGO(-1);
                }
                else if (msg.IndexOf("Key:Esc") >= 0 && !DYMsgManager.IsEnable)
                {
                    MAchivementUIManager.Instance().CloseListUI();
                    isShowAchivementUI = false;
                }
                else if (msg.IndexOf("Key:X") >= 0)
                {
                    isShowAchivementUI = false;
                    DYMsgManager.Show();
                }
                return;
            }
            else
            {
                // With the list closed, X opens it and the same message falls through to the menu
                // checks below, where no key matches it.
                if (msg.IndexOf("Key:X") >= 0)
                {
                    MAchivementUIManager.Instance().OpenListUI();
                    isShowAchivementUI = true;
                }
            }
        }
		
		// Left and Up both move back and Right and Down both move forward; the else-if chain means
		// at most one action per message.
		if(curStage == enumStage.Normal)
		{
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
        else if (curStage == enumStage.BuyUI)
        {
            if (msg.IndexOf("Key:Left") >= 0)
            {
                onBuyMenuMove(-1);
            }
            else if (msg.IndexOf("Key:Right") >= 0)
            {
                onBuyMenuMove(1);
            }
            else if (msg.IndexOf("Key:Enter") >= 0)
            {
                onBuyMenuSelect();
            }
        }
	}
	
	/// <summary>
	/// Switches between the start screen and the main menu, resets the highlight to the first
	/// button and records whether the X hint may show. The chosen list must hold at least one
	/// button, since index 0 is read right away.
	/// </summary>
	void changeMenu(bool isStart)
	{
		g_IsStartMenu = isStart;

        mShow_X_Btn = !isStart;
        
		startMenu.gameObject.SetActiveRecursively(isStart);
		mainMenu.gameObject.SetActiveRecursively(!isStart);
		
		if(isStart)
		{
            // Shows the message box through Invoke instead of calling it directly, so it runs
            // later rather than inside changeMenu.
            Invoke("InvokeShowDYMsn", 0.0f);
			menuList = startMenuChild;
		}
		else
		{
			menuList = mainMenuChild;
        }
		
		menuIndex = 0;
		curHilightMenu = menuList[menuIndex] as GameObject;
		
		if(!isStart)
		{
			// The main menu's intro clip is clamped, so it holds its last frame, and it blocks
			// input through updateUIAnim until it ends; the first button is then set Active.
			playMenuAnim(mainMenu, "Ak_MainMenu", menuAnimSpeed, false, WrapMode.ClampForever);
			notifyMenuState(curHilightMenu, SOLMEZA_MenuState.Active, 0, true);
		}
	}

    private void InvokeShowDYMsn()
    {
        DYMsgManager.Show();
    }
	
	void onMenuEsc()
	{
	}
	
	/// <summary>
	/// On the start screen any select opens the main menu. On the main menu, menuIndex means what
	/// the text slots show for the version in initMenu. Most choices set nextSceneName for the next
	/// Update, while training sets fixed players 2 and 3 and place 0 and starts the level coroutine
	/// at once.
	/// </summary>
	void onMenuSelect()
	{
		if(g_IsStartMenu)
		{
			SOLMEZA_SoundProcess.PlaySound("game_opening");
			changeMenu(false);
		}
		else
		{
            mShow_X_Btn = false;
           
			SOLMEZA_SoundProcess.PlaySound("MenuConform");
			
			//端游版本的菜单选取
			if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_COMMON)
			{
				if(menuIndex == 0)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 1)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.VERSUS_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 1;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 2)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.TRAINING_PLAY;
					SOLMEZA_GameProcess.Game1P = 2;
					SOLMEZA_GameProcess.Game2P = 3;
					SOLMEZA_GameProcess.GamePlace = 0;

					SOLMEZA_GameProcess.InitAvatar(false);

					StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
				}
				else if(menuIndex == 3)
				{
					nextSceneName = "SOLMEZA_OptionMenu";
				}
				else if(menuIndex == 4)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
				else if(menuIndex == 5)
				{
					// Only the COMMON version has a sixth item; selecting it calls BuyFullVerson.
					SOLMEZA_GlobalProcess.BuyFullVerson();
				}
			}
			//端游CE版本的菜单选取
			else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_CE)
			{
				if(menuIndex == 0)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 1)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.VERSUS_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 1;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 2)	//多人上线
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONLINE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 3)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.TRAINING_PLAY;
					SOLMEZA_GameProcess.Game1P = 2;
					SOLMEZA_GameProcess.Game2P = 3;
					SOLMEZA_GameProcess.GamePlace = 0;
					
					SOLMEZA_GameProcess.InitAvatar(false);
					
					StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
				}
				else if(menuIndex == 4)
				{
					nextSceneName = "SOLMEZA_OptionMenu";
				}
				else if(menuIndex == 5)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
			}
			else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_MV)
			{
				if(menuIndex == 0)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 1)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.TRAINING_PLAY;
					SOLMEZA_GameProcess.Game1P = 2;
					SOLMEZA_GameProcess.Game2P = 3;
					SOLMEZA_GameProcess.GamePlace = 0;
					
					SOLMEZA_GameProcess.InitAvatar(false);

					StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
				}
				else if(menuIndex == 2)
				{
					nextSceneName = "SOLMEZA_OptionMenu";
				}
				else if(menuIndex == 3)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
			}
			else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_SUBC)
			{
				if(menuIndex == 0)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 1)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.TRAINING_PLAY;
					SOLMEZA_GameProcess.Game1P = 2;
					SOLMEZA_GameProcess.Game2P = 3;
					SOLMEZA_GameProcess.GamePlace = 0;
					
					SOLMEZA_GameProcess.InitAvatar(false);
					
					StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
				}
				else if(menuIndex == 2)
				{
					nextSceneName = "SOLMEZA_OptionMenu";
				}
				else if(menuIndex == 3)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
				else if(menuIndex == 4)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
			}
			// special display version
			else if(SOLMEZA_GlobalProcess.g_VersionType == SOLMEZA_GlobalProcess.VERSION_NY)
			{
				if(menuIndex == 0)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 0;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 1)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.VERSUS_PLAY;
					SOLMEZA_CharacterMenuProcess.g_SelectMode = 1;
					nextSceneName = "SOLMEZA_CharacterMenu";
				}
				else if(menuIndex == 2)
				{
					SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.TRAINING_PLAY;
					SOLMEZA_GameProcess.Game1P = 2;
					SOLMEZA_GameProcess.Game2P = 3;
					SOLMEZA_GameProcess.GamePlace = 0;
					
					SOLMEZA_GameProcess.InitAvatar(false);
					
					StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
				}
				else if(menuIndex == 3)
				{
					nextSceneName = "SOLMEZA_OptionMenu";
				}
				else if(menuIndex == 4)
				{
					SOLMEZA_GlobalProcess.ExitGame();
				}
			}
		}
	}
    //prepare new UI and funcion for buying full version
    private void onBuyMenuMove(int selIndex)
    {
        // Wraps within 0 and 1: from 1, a move of +1 gives 2 and becomes 0; from 0, a move of -1
        // gives -1 and becomes 1.
        buyUIIndex +=  selIndex;
        if (buyUIIndex < 0)
            buyUIIndex = 1;
        else if (buyUIIndex > 1)
            buyUIIndex = 0;
        
        Debug.Log("buyUIIndex:" + buyUIIndex);

        onChangeBuyMenuBtnState(buyUIIndex);
    }

    /// <summary>
    /// Looks up both dialog buttons by name and gives the selected one its index 1 texture and the
    /// other its index 0 texture.
    /// </summary>
    void onChangeBuyMenuBtnState(int selIndex)
    {
        SOLMEZA_SoundProcess.PlaySound("MenuMove");
		
		if(selIndex == 0)
		{
            GameObject.Find("Ak_Button_cancel_cn").renderer.material.mainTexture = buyUICancel[1];
			GameObject.Find("Ak_Button_Confirm_cn").renderer.material.mainTexture = buyUIConfirm[0];
		}
		else if(selIndex == 1)
		{
            GameObject.Find("Ak_Button_cancel_cn").renderer.material.mainTexture = buyUICancel[0];
			GameObject.Find("Ak_Button_Confirm_cn").renderer.material.mainTexture = buyUIConfirm[1];
		}
    }

    /// <summary>
    /// Index 0, the cancel button, hides the dialog and returns input to the normal menus.
    /// </summary>
    void onBuyMenuSelect()
    {
        SOLMEZA_SoundProcess.PlaySound("MenuConform");

        Debug.Log("onBuyMenuSelect buyUIIndex:" + buyUIIndex);
        if (buyUIIndex == 0)
        {
            buyUI.gameObject.SetActiveRecursively(false);
            curStage = enumStage.Normal;
        }
        else if (buyUIIndex == 1)
        {
        }
    }

    /// <summary>
    /// Zero counts as success and any other value as failure; only curStage changes here, and
    /// Update acts on it next frame.
    /// </summary>
    public static void BuyResult(int result)
    {
        if (result == 0)    // buy ok
        {
            curStage = enumStage.BuySuccess;
        }
        else
        {
            curStage = enumStage.BuyFailed;
        }
    }
}
