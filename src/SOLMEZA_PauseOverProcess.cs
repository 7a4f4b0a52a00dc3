/*
 * Runs the pause and game-over overlay, a root animation with three options and a highlight object
 * for each. setMenuActive shows or hides the overlay, sets the pause or game-over texts and moves
 * the highlight to the first option. Clicking an option that is not highlighted moves the
 * highlight there through onMenuMove. Clicking the highlighted option again runs its action, which
 * calls PauseGame or sends restartGame or leaveGame to gameProcess. While a menu animation tracked
 * by playMenuAnim is running, curAnimName is set, and moves, selections and click checks wait
 * until updateUIAnim sees it stop.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_PauseOverProcess : MonoBehaviour 
{
	public Transform uiCamera = null;
	public Transform menuRoot = null;

	/// <summary>
	/// Name of the tracked animation; while non-empty, input and menu changes are blocked.
	/// </summary>
	private string curAnimName = string.Empty;
	/// <summary>
	/// Zero makes playMenuAnim do nothing, and a negative value plays the clip backward from its
	/// end.
	/// </summary>
	private float menuAnimSpeed = 1.0f;
	
	/// <summary>
	/// Slot in menuList; onMenuSelect maps 0, 1 and 2 to actions.
	/// </summary>
	private int menuIndex = 0;
	private float lastMoveTime = 0.0f;
	/// <summary>
	/// Moves arriving before lastMoveTime are ignored; at 0 delay, each move is accepted.
	/// </summary>
	private float moveDelayTime = 0.0f;
	
	/// <summary>
	/// Highlight objects in the order that menuIndex 0, 1 and 2 select.
	/// </summary>
	private ArrayList menuList = new ArrayList();
	private GameObject curHilightMenu = null;
	
	private Transform curAnimMenu = null;
	private float curAnimTime = 0.0f;

	private bool isMenuActive = false;
	
	//菜单UI
	private GameObject gameMenu = null;
	private GameObject textMenu = null;
	private GameObject leftMenu = null;
	private GameObject midMenu = null;
	private GameObject rightMenu = null;
	
	private MonoBehaviour gameProcess = null;
	
	void Awake()
	{
		menuList.Clear();
		// menuRoot must be assigned before Awake runs, since every child is looked up under it.
		menuList.Add(menuRoot.Find("Ak_Gameplay_GameUI/MenuBtn_OnSelect1").gameObject);
		menuList.Add(menuRoot.Find("Ak_Gameplay_GameUI/MenuBtn_OnSelect2").gameObject);
		menuList.Add(menuRoot.Find("Ak_Gameplay_GameUI/MenuBtn_OnSelect3").gameObject);
		
		gameMenu = menuRoot.Find("Ak_Gameplay_GameUI").gameObject;
		menuIndex = 0;
		curHilightMenu = menuList[menuIndex] as GameObject;
		notifyMenuState(curHilightMenu,SOLMEZA_MenuState.Render,0,false);
		
		textMenu = menuRoot.Find("Ak_Text_Pause").gameObject;
		leftMenu = menuRoot.Find("Ak_Gameplay_GameUI/Ak_option_continue").gameObject;
		midMenu = menuRoot.Find("Ak_Gameplay_GameUI/Ak_option_PlayAgain").gameObject;
		rightMenu = menuRoot.Find("Ak_Gameplay_GameUI/Ak_option_menu").gameObject;
		
		// The overlay starts hidden and input is ignored until it is activated.
		setMenuActive(false);
	}
	
	void Update () 
	{
		// Update does nothing while a game is loading or the overlay is hidden, and it only
		// finishes animations while one is running.
		if(SOLMEZA_GlobalProcess.g_IsLoadGame)
		{
			return;
		}
		
		if(!isMenuActive)
		{
			return;
		}
		
		if(curAnimName != string.Empty)
		{
			updateUIAnim();
			return;
		}
		
		// Clicks are read only on Android or when the cursor is shown.
		if(SOLMEZA_GlobalProcess.g_IsAndroid || SOLMEZA_GlobalProcess.g_IsShowCursor)
		{
			checkPadInput();
		}
	}
	
	private void setGameProcess(MonoBehaviour mono)
	{
		gameProcess = mono;
	}
	
	private void setMenuActive(bool active)
	{
		isMenuActive = active;
		
		// Children are toggled, but the root is kept active so this component's Update keeps
		// running while hidden.
		gameObject.SetActiveRecursively(active);
		gameObject.active = true;
		
		if(active)
		{
			//暂停
			if(SOLMEZA_GameProcess.IsGamePause)
			{
				textMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_PAUSE");
				leftMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_Continue");
				midMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_PlayAgain");
				rightMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_Menu");
				
				//进入暂停
				AnimationState tmpAnim;
				// Setting time to the clip length before Play jumps to the final frame, so the
				// pause overlay appears at once; curAnimName is not set, so input is open
				// immediately.
				tmpAnim = menuRoot.animation["Ak_gameplay_pauseUI"];
				tmpAnim.wrapMode = WrapMode.Once;
				tmpAnim.time = tmpAnim.length;
				menuRoot.animation.Play("Ak_gameplay_pauseUI");
				
				tmpAnim = gameMenu.animation["Ak_Gameplay_GameSelectionUI"];
				tmpAnim.wrapMode = WrapMode.Once;
				tmpAnim.time = tmpAnim.length;
				gameMenu.animation.Play("Ak_Gameplay_GameSelectionUI");
			}
			//结束
			else if(SOLMEZA_GameProcess.IsGameOver)
			{
				// On game over the options shift to play again, menu and quit.
				textMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_GAMEOVER");
				leftMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_PlayAgain");
				midMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_Menu");
				rightMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_IngameUI_Text_Quit");
				
				// The game-over overlay plays from the start through playMenuAnim, which blocks
				// input until it ends; the selection animation starts alongside at time 0 but is
				// not tracked.
				playMenuAnim(menuRoot,"Ak_gameplay_pauseUI",menuAnimSpeed,false,WrapMode.Once);
				
				AnimationState gameMenuAnim = gameMenu.animation["Ak_Gameplay_GameSelectionUI"];
				gameMenuAnim.speed = menuAnimSpeed;
				gameMenuAnim.wrapMode = WrapMode.Once;
				gameMenuAnim.time = 0;
				gameMenu.animation.Play("Ak_Gameplay_GameSelectionUI");
			}
			
			// Both cases reset the highlight to the first option.
			menuIndex = 0;
			GameObject newHitMenu = menuList[menuIndex] as GameObject;
			notifyMenuState(curHilightMenu,SOLMEZA_MenuState.NoRender,0,false);
			notifyMenuState(newHitMenu,SOLMEZA_MenuState.Render,0,false);
			curHilightMenu = newHitMenu;
		}
	}
	
	private void onMenuMove(int row)
	{
		if(!isMenuActive)
		{
			return;
		}
		
		if(curAnimName != string.Empty)
		{
			return;
		}
		
		if(Time.time < lastMoveTime)
		{
			return;
		}
		lastMoveTime = Time.time + moveDelayTime;
		
		// The move sound plays before the empty-list check, so it sounds even with no options.
		SOLMEZA_SoundProcess.PlaySound("MenuMove");
		
		if(menuList.Count == 0)
		{
			return;
		}
		
		// Wraps around: with 3 options, index 2 and row 1 give 3, so the index becomes 2+1-3 = 0;
		// index 0 and row -1 give 0-1+3 = 2.
		int moveCount = row%menuList.Count;
		int newIndex = menuIndex + moveCount;
		if(newIndex < 0)
		{
			menuIndex += (moveCount+menuList.Count);
		}
		else if(newIndex > (menuList.Count-1))
		{
			menuIndex += (moveCount-menuList.Count);
		}
		else
		{
			menuIndex = newIndex;
		}
		
		GameObject newHitMenu = menuList[menuIndex] as GameObject;
		
		notifyMenuState(curHilightMenu,SOLMEZA_MenuState.NoRender,0,false);
		notifyMenuState(newHitMenu,SOLMEZA_MenuState.Render,0,false);
		curHilightMenu = newHitMenu;
	}
	
	private void notifyMenuState(GameObject hitMenu,SOLMEZA_MenuState state,int index,bool list)
	{
		//贴图
		if(state == SOLMEZA_MenuState.TextureIndex)
		{
			// Texture and material-list messages go only when asked for; setState is always sent.
			hitMenu.SendMessage("setTexture",index);
		}
		
		if(list)
		{
			hitMenu.SendMessage("setMaterialList",list);
		}
		
		hitMenu.SendMessage("setState",state);
	}
	
	private void moveToMenu(GameObject menu)
	{
		// Objects not in menuList, and the highlighted one, are ignored.
		if(curHilightMenu == menu)
		{
			return;
		}
		
		for(int i=0;i<menuList.Count;i++)
		{
			if(menuIndex == i)
			{
				continue;
			}
			
			GameObject tmpMenu = menuList[i] as GameObject;
			if(tmpMenu == menu)
			{
				// Moves by the difference in slots: from index 2 to slot 0 passes -2, which lands
				// on 0 directly.
				onMenuMove(i-menuIndex);
				return;
			}
		}
	}
	
	private void playMenuAnim(Transform menu,string animName,float speed,bool mid,WrapMode mode)
	{
		if(speed == 0)
		{
			return;
		}
		
		AnimationState curAnim = menu.animation[animName];
		if(curAnim)
		{
			curAnim.speed = speed;
			curAnim.wrapMode = mode;
			
			// A backward clip starts at its end, a forward one at 0.
			if(speed < 0)
			{
				curAnim.time = curAnim.length;
			}
			else
			{
				curAnim.time = 0;
			}
			
			float tmpSpeed = Mathf.Abs(curAnim.speed);			
			curAnimMenu = menu;
			curAnimName = animName;
			// Expected run time in seconds: a 2 s clip at speed 0.5 gives 4 s; with mid it starts
			// at 1 s and the time becomes 2 s.
			curAnimTime = curAnim.length/tmpSpeed;
			
			if(mid)
			{
				curAnim.time = curAnim.length/2;
				curAnimTime/=2;
			}
			
			menu.animation.Play(animName);
		}
		else
		{
			// A missing clip is only logged, nothing is tracked, and input stays open.
			Debug.Log("Can not found anim: " + animName);
		}
	}
	
	private void updateUIAnim()
	{
		// Once the tracked clip stops, tracking is cleared and input resumes; ClearFifoMsg is
		// called at that moment.
		if(!curAnimMenu.animation.IsPlaying(curAnimName))
		{
			curAnimName = string.Empty;
			curAnimTime = 0;
			curAnimMenu = null;
			SOLMEZA_GlobalProcess.ClearFifoMsg();
		}
	}
	
	private void checkPadInput()
	{
		if(!uiCamera)
		{
			return;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = uiCamera.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,float.PositiveInfinity))
			{
				GameObject hitObj = hit.transform.gameObject;
				// Selection takes two clicks on an unhighlighted option: the first moves the
				// highlight, the second confirms.
				if(curHilightMenu != hitObj)
				{
					moveToMenu(hitObj);
				}
				else
				{
					onMenuSelect();
				}
			}
		}
	}
	
	private void onMenuSelect()
	{
		if(!isMenuActive)
		{
			return;
		}
		
		if(curAnimName != string.Empty)
		{
			return;
		}
		
		if(SOLMEZA_GameProcess.IsGamePause)
		{
			// Pause options are continue, play again and menu; continue calls PauseGame and plays
			// no confirm sound.
			if(menuIndex == 0)
			{
				SOLMEZA_GameProcess.PauseGame();
			}
			else if(menuIndex == 1)
			{
				SOLMEZA_SoundProcess.PlaySound("MenuConform");
				gameProcess.SendMessage("restartGame");
			}
			else if(menuIndex == 2)
			{
				SOLMEZA_SoundProcess.PlaySound("MenuConform");
				gameProcess.SendMessage("leaveGame");
			}
		}
		else if(SOLMEZA_GameProcess.IsGameOver)
		{
			// Game over: slot 0 restarts, while slots 1 and 2 both send leaveGame.
			SOLMEZA_SoundProcess.PlaySound("MenuConform");
			if(menuIndex == 0)
			{
				gameProcess.SendMessage("restartGame");
			}
			else if(menuIndex == 1)
			{
				gameProcess.SendMessage("leaveGame");
			}
			else if(menuIndex == 2)
			{
				gameProcess.SendMessage("leaveGame");
			}
		}
	}
}
