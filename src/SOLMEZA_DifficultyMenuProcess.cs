/*
 * Runs the three-entry difficulty screen, whose back action leads to the stage menu. It follows
 * the same per-frame flow as the character screen: wait for the intro animation, apply a pending
 * scene change, or read mouse and FIFO input. Highlighting switches buttons between Render and
 * NoRender rather than Active states. Confirming stores the 1-based level and starts loading the
 * game through a coroutine instead of naming a scene.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_DifficultyMenuProcess : MonoBehaviour {

    public Transform		uiCamera;    
    public Transform		menuRoot;
    
    private int				menuIndex				= 0;
    private float			lastMoveTime			= 0f;
	private float			moveDelayTime			= 0.15f;
    private GameObject		curHilightMenu 			= null;
    
    private string			curAnimName				= string.Empty;
    private Transform		curAnimMenu				= null;
    private float			curAnimTime				= 0;
    private float			menuAnimSpeed			= 1.0f;
    
    private string			nextSceneName			= string.Empty;
    private ArrayList		menuList				= new ArrayList();

    private GameObject		touchConfirm			= null;
    private GameObject		touchBack				= null;
	
	private void Awake()
	{
		SOLMEZA_GlobalProcess.InitGlobal();
		initMenu();
	}
	
	private void Start()
	{	
		SOLMEZA_SoundProcess.PlayMusic("menu");

        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
        SOLMEZA_GlobalProcess.ClearFifoMsg();
        SOLMEZA_LoadingProcess.SetSwitchBgVisible(false);

        playMenuAnim(menuRoot, "Ak_Difficulty", menuAnimSpeed, false, WrapMode.Once);
	}

	private void Update()
	{
        // Everything is skipped while g_IsLoadGame is set, so no input is handled during that
        // time.
        if(SOLMEZA_GlobalProcess.g_IsLoadGame)
        {
            return;
        }
		if(curAnimName != string.Empty)
		{
            updateUIAnim();
		}
        else
        {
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
	}
	
    private void initMenu()
	{
        menuList.Clear();
        // Entry order is difficulty order: the first button gives GameLevel 1.
        menuList.Add(menuRoot.Find("MenuBtn_OnSelect1").gameObject);
        menuList.Add(menuRoot.Find("MenuBtn_OnSelect2").gameObject);
        menuList.Add(menuRoot.Find("MenuBtn_OnSelect3").gameObject);

		touchConfirm = GameObject.Find("Ak_Button_Confirm");
		touchBack = GameObject.Find("Ak_Button_Back");

		touchConfirm.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Confirm");
		touchBack.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Back");

		
        menuIndex = 0;
        curHilightMenu = menuList[menuIndex] as GameObject;
        // Only the highlighted button is rendered; onMenuMove hides the old one and shows the new
        // one.
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.Render);
		
		GameObject.Find("Difficulty_UI").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("AK_DifficultyMenu_UI");
		GameObject.Find("Title_difficulty").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_Difficulty");
		

	}
	
    private void onMenuMove(int row)
	{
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

		// Wraps the same way as the character screen: from index 2, a step of 1 gives 2 + (1 - 3)
		// = 0, and from 0 a step of -1 gives 0 + (-1 + 3) = 2.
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
        // Hiding comes before showing, and curHilightMenu is updated last because click handling
        // compares against it.
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.NoRender);
		notifyMenuState(newMenu, SOLMEZA_MenuState.Render);
		curHilightMenu = newMenu;
	}
	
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
    /// Maps a clicked button to the step i - menuIndex, which the wrap logic turns back into
    /// exactly i; a click on anything outside menuList changes nothing.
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
	/// Records the clip so Update holds back input until it stops. A negative speed plays from the
	/// end, and mid starts halfway and halves the expected time.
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
		// Clearing the FIFO once the clip stops drops keys pressed during the intro.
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
					// There are no touch zones here: a click on the highlighted button confirms
					// it, and a click on another button moves to it.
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
        string msg = SOLMEZA_GlobalProcess.GetFifoMsg(true);

        // One action per frame, taking the first key name found in the order Left, Right, Up,
        // Down, Esc, Enter.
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
    
	private void onMenuEsc()
	{
        SOLMEZA_SoundProcess.PlaySound("MenuBack");

        // Back always leads to the stage menu, whatever is highlighted.
        nextSceneName = "SOLMEZA_StageMenu";
	}
	
	private void onMenuSelect()
	{
        SOLMEZA_SoundProcess.PlaySound("MenuConform");

		// GameLevel is 1 to 3 from the highlighted button, and InitAvatar runs before the load
		// coroutine starts. nextSceneName stays empty, so Update keeps running its checks unless
		// g_IsLoadGame is set.
		SOLMEZA_GameProcess.GameLevel = menuIndex + 1;
        SOLMEZA_GameProcess.InitAvatar(true);
		StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
	}
}
