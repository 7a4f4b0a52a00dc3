/*
 * Drives the arena selection screen. Input comes from the FIFO message queue (arrow keys, Esc,
 * Enter) or, on Android or with the cursor shown, from mouse clicks raycast through uiCamera, and
 * leads to onMenuMove, onMenuEsc or onMenuSelect. While a menu animation plays, Update only polls
 * it. Esc and story-mode select record nextSceneName for a later frame, while an exhibition match
 * loads the game level at once. menuIndex is the shared cursor: the stage text, the preview object
 * and GamePlace all derive from it, with the order reversed for the Kor and Jap version types.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_StageMenuProcess : MonoBehaviour {
    /// <summary>
    /// Used only in the Kor version type: placePic[0] goes on Arena_Underground, and
    /// placePicDemo[0] and [1] go on Pavillion and Temple, so the arrays need at least one and two
    /// entries there.
    /// </summary>
    public Texture[] placePic;
    public Texture[] placePicDemo;
    public Transform uiCamera;
    public Transform menuRoot;
    /// <summary>
    /// Index into menuList; the Kor version type lists one entry, so it stays 0 there.
    /// </summary>
    private int menuIndex;
    /// <summary>
    /// Non-empty while a menu animation runs; Update ignores input and scene changes until
    /// updateUIAnim sees the clip stop.
    /// </summary>
    private string curAnimName = string.Empty;
    private Transform curAnimMenu;
    private float curAnimTime;
    private float menuAnimSpeed = 1.0f;
    private float lastMoveTime;
    /// <summary>
    /// At 0 the throttle in onMenuMove never blocks, since Time.time is never below the value it
    /// was just set to; a positive value spaces moves that many seconds apart.
    /// </summary>
    private float moveDelayTime = 0;

    private GameObject curHilightMenu;
    private ArrayList menuList = new ArrayList();
    GameObject Underground = null;
    GameObject Pavillion = null;
    GameObject Temple  = null;
    GameObject touchUnderground = null;
    GameObject touchPavillion  = null;
    GameObject touchTemple = null;
    GameObject touchConfirm = null;
    GameObject touchBack = null;

    /// <summary>
    /// Set by onMenuEsc or onMenuSelect; Update switches scenes once no menu animation is playing.
    /// </summary>
    string nextSceneName = string.Empty;

    void Awake()
    {
        SOLMEZA_GlobalProcess.InitGlobal();
        initMenu();
    }

    void Start()
    {
        SOLMEZA_SoundProcess.PlayMusic("menu");

        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
        SOLMEZA_GlobalProcess.ClearFifoMsg();

        SOLMEZA_LoadingProcess.SetSwitchBgVisible(false);
        // This opening animation sets curAnimName, so input is ignored until it finishes.
        playMenuAnim(menuRoot, "Ak_ArenaSelection", menuAnimSpeed, false, WrapMode.Once);

    }

    void Update()
    {
        if (SOLMEZA_GlobalProcess.g_IsLoadGame)
            return;

        if (curAnimName != string.Empty)
        {
            updateUIAnim();
            return;
        }

        if (nextSceneName != string.Empty)
        {
            if (nextSceneName == "SOLMEZA_MainMenu")
                SOLMEZA_GlobalProcess.ReturnMainMenu(false);
            else
                SOLMEZA_GlobalProcess.ChangeLevel(nextSceneName);

            return;
        }


        // Clicks are read only on Android or with the cursor shown; FIFO keys are read in every
        // case.
        if(SOLMEZA_GlobalProcess.g_IsAndroid || SOLMEZA_GlobalProcess.g_IsShowCursor)
            checkPadInput();

        checkFifoMenu();


    }

    void initMenu()
    {
        menuList.Clear();

        // The Kor version type lists only the temple entry; the others list Underground, Pavillion
        // and Temple in that order.
        if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor)
        {
            menuList.Add(menuRoot.Find("Arena_Temple").gameObject);
        }
        else
        {
            menuList.Add(menuRoot.Find("Arena_Underground").gameObject);
            menuList.Add(menuRoot.Find("Arena_Pavillion").gameObject);
            menuList.Add(menuRoot.Find("Arena_Temple").gameObject);
        }

        touchUnderground = menuRoot.Find("Splatter_Yellow").gameObject;
        touchPavillion  = menuRoot.Find("Splatter_Green").gameObject;
        touchTemple = menuRoot.Find("Splatter_White").gameObject;

        Underground  = GameObject.Find("Ak_Menu_SelectUnderground_20120516");
        Pavillion    = GameObject.Find("Ak_Menu_SelectPavillion_20120523");
        Temple       = GameObject.Find("Ak_Menu_SelectTemple_20120523");
        touchConfirm = GameObject.Find("Ak_Button_Confirm");
        touchBack    = GameObject.Find("Ak_Button_Back");

        touchConfirm.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Confirm");
        touchBack.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Button_Back");

        // Previews start hidden; notifyStageChangeAnim shows the cursor's preview after each move
        // and each animation end.
        Underground.SetActiveRecursively(false);
        Pavillion.SetActiveRecursively(false);
        Temple.SetActiveRecursively(false);

        

        menuIndex = 0;
        curHilightMenu = menuList[menuIndex] as GameObject;
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.Active, 0, false);

        notifyStageChangeText();

        GameObject.Find("Title_SelectArena").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_Title_SelectArena");

        if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor)
        {
            GameObject.Find("Arena_Underground").renderer.material.mainTexture = this.placePic[0];
            GameObject.Find("Arena_Pavillion").renderer.material.mainTexture = placePicDemo[0];
            GameObject.Find("Arena_Temple").renderer.material.mainTexture = placePicDemo[1];
        }
    }

    /// <summary>
    /// Moves the cursor by row, with wrap-around. C# % keeps row's sign, so left stays negative,
    /// and one correction is enough. For example, with three entries at index 0, row -1 gives
    /// tempIndex -1 and index 2; at index 2, row 1 gives 3 and index 0.
    /// </summary>
    void onMenuMove(int row)
    {
        if (Time.time < lastMoveTime)
            return;

        lastMoveTime = Time.time + moveDelayTime;
        SOLMEZA_SoundProcess.PlaySound("MenuMove");

        if (menuList.Count == 0)
            return;

        int step = row % menuList.Count;
        int tempIndex = (menuIndex + step);
        if (tempIndex < 0) //左边越界
            menuIndex = menuIndex + step + menuList.Count;
        else if (tempIndex > menuList.Count - 1) //右边越界
            menuIndex = menuIndex + step - menuList.Count;
        else //正常
            menuIndex = tempIndex;

        GameObject newHilightMenu = menuList[menuIndex] as GameObject;
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.DisActive, 0, false);
        notifyMenuState(newHilightMenu, SOLMEZA_MenuState.Active, 0, false);
        curHilightMenu = newHilightMenu;

        notifyStageChangeText();
        notifyStageChangeAnim();
    }

    void notifyMenuState(GameObject hitMenu, SOLMEZA_MenuState state, int index, bool list)
    {
    }

    /// <summary>
    /// Turns a click on an entry into a relative move of its list position minus menuIndex. For
    /// example, clicking entry 2 from entry 0 passes 2; objects not in menuList cause no move.
    /// </summary>
    void moveToMenu(GameObject menu)
    {
        if (curHilightMenu == menu)
            return;

        for (int i = 0; i < menuList.Count; i++)
        {
            if (menuIndex == i)
                continue;

            GameObject tempMenu = menuList[i] as GameObject;
            if (tempMenu == menu)
            {
                onMenuMove(i - menuIndex);
                break;
            }
        }
    }

    /// <summary>
    /// Starts animName on menu and records it as the running UI animation. A negative speed plays
    /// backwards from the end. curAnimTime is the clip length divided by the absolute speed, halved
    /// when mid starts from the midpoint: a 2 s clip at speed 1 gives 2, or 1 with mid. A zero
    /// speed or a missing clip starts nothing.
    /// </summary>
    void playMenuAnim(Transform menu, string animName, float speed, bool mid, WrapMode mode)
    {
        if (speed == 0)
            return;

        AnimationState animState = menu.animation[animName];
        if (animState)
        {
            animState.speed = speed;
            animState.wrapMode = mode;
            if (speed < 0)
            {
                animState.time = animState.length;
            }
            else
            {
                animState.time = 0;
            }
            float speedAbs = Mathf.Abs(animState.speed);

            curAnimMenu = menu;
            curAnimName = animName;
            curAnimTime = animState.length / speedAbs;
			
            if (mid)
            {
                animState.time = animState.length / 2.0f;
				curAnimTime /= 2.0f;
            }

            menu.animation.Play(animName);
        }
        else
        {
            Debug.Log("Can not found anim: " + animName);
        }
    }

    void updateUIAnim()
    {
        // When the clip stops, FIFO messages queued meanwhile are dropped so they aren't acted on
        // late, and the preview is refreshed.
        if (!curAnimMenu.animation.IsPlaying(curAnimName))
        {
            curAnimName = string.Empty;
            curAnimTime = 0;
            curAnimMenu = null;

            SOLMEZA_GlobalProcess.ClearFifoMsg();

            notifyStageChangeAnim();
        }
    }

    void checkPadInput()
    {
        if (!uiCamera)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Takes the first collider hit through uiCamera; Confirm and Back are checked before
            // the arena buttons.
            Ray ray = uiCamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                GameObject touchMenu = hit.transform.gameObject;
                if (touchMenu == touchConfirm)
                {
                    onMenuSelect();
                    return;
                }

                if (touchMenu == touchBack)
                {
                    onMenuEsc();
                    return;
                }

                // Splatter buttons are mapped to menuList entries: in Kor only the yellow one, to
                // the single entry; in Jap no mapping is done, so the hit object is compared as it
                // is.
                if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor)
                {
                    if (touchMenu == touchUnderground)
                        touchMenu = menuList[0] as GameObject;
                }
                else if (SOLMEZA_GlobalProcess.g_VersionType != (int)Game_Lang_Area_Enum.Jap)
                {
                    if (touchMenu == touchUnderground)
                        touchMenu = menuList[0] as GameObject;
                    else if (touchMenu == touchPavillion)
                        touchMenu = menuList[1] as GameObject;
                    else if (touchMenu == touchTemple)
                        touchMenu = menuList[2] as GameObject;
                }
                
                // Clicking the already highlighted entry confirms it, as Enter does; other clicks
                // only move the cursor.
                if (curHilightMenu != touchMenu)
                {
                    moveToMenu(touchMenu);
                }
                else
                {
                    onMenuSelect();
                }
            }
        }
    }

    void checkFifoMenu()
    {
        string key = SOLMEZA_GlobalProcess.GetFifoMsg(true);

        // Only one key is handled per message, matched by substring in this order; Up and Down act
        // like Left and Right.
        if (key.IndexOf("Key:Left") >= 0)
            onMenuMove(-1);
        else if (key.IndexOf("Key:Right") >= 0)
            onMenuMove(1);
        else if (key.IndexOf("Key:Up") >= 0)
            onMenuMove(-1);
        else if (key.IndexOf("Key:Down") >= 0)
            onMenuMove(1);
        else if (key.IndexOf("Key:Esc") >= 0)
            onMenuEsc();
        else if (key.IndexOf("Key:Enter") >= 0)
            onMenuSelect();
    }

    void notifyStageChangeText()
    {
        string name = string.Empty;
        if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor ||
            SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Jap)
        {
            // In Kor and Jap the names run Temple, Pavillion, Underground, matching the 0/2 swap
            // in onMenuSelect.
            if (menuIndex == 0)
                name = "Ak_text_Temple";
            else if (menuIndex == 1)
                name = "Ak_text_Pavillion";
            else if (menuIndex == 2)
                name = "Ak_text_Underground";
        }
        else
        {
            if (menuIndex == 0)
                name = "Ak_text_Underground";
            else if (menuIndex == 1)
                name = "Ak_text_Pavillion";
            else if (menuIndex == 2)
                name = "Ak_text_Temple";
        }
        
        GameObject.Find("Name_Temple_en").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture(name);

    }

    /// <summary>
    /// Shows only the preview object for the current index, in the order of notifyStageChangeText;
    /// every other index leaves all three hidden.
    /// </summary>
    void notifyStageChangeAnim()
    {
        Underground.SetActiveRecursively(false);
        Pavillion.SetActiveRecursively(false);
        Temple.SetActiveRecursively(false);

        // For example, in Kor or Jap menuIndex 0 gives index 2 and shows Temple.
        int index = menuIndex;
        if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor ||
            SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Jap)
            index = 2 - menuIndex;

        if (index==0)
            Underground.SetActiveRecursively(true);
        else if (index == 1)
            Pavillion.SetActiveRecursively(true);
        else if (index == 2)
            Temple.SetActiveRecursively(true);
    }

    void onMenuEsc()
    {
        SOLMEZA_SoundProcess.PlaySound("MenuBack");
        // Only story mode and exhibition match go back, both to the character menu with different
        // select modes; in other modes Esc only plays the sound.
        if (SOLMEZA_GameProcess.GameMode == (int)SOLMEZA_GameMode.StoryMode)
        {
            SOLMEZA_CharacterMenuProcess.g_SelectMode = (int)SOLMEZA_SelectMode.SelectModel;
            nextSceneName = "SOLMEZA_CharacterMenu";
        }
        else if (SOLMEZA_GameProcess.GameMode == (int)SOLMEZA_GameMode.ExhibitionMatch)
        {
            SOLMEZA_CharacterMenuProcess.g_SelectMode = (int)SOLMEZA_SelectMode.SelectModelExMatch;
            nextSceneName = "SOLMEZA_CharacterMenu";
        }
    }

    void onMenuSelect()
    {
        SOLMEZA_SoundProcess.PlaySound("MenuConform");

        if (SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Kor ||
            SOLMEZA_GlobalProcess.g_VersionType == (int)Game_Lang_Area_Enum.Jap)
        {
            // menuIndex itself is swapped. Going by notifyStageChangeText's names, GamePlace then
            // comes out as 1 for Underground, 2 for Pavillion and 3 for Temple in every version
            // type. For example, Kor's only entry, index 0, becomes 2 and gives GamePlace 3.
            if (menuIndex == 0)
                menuIndex = 2;
            else if (menuIndex == 2)
                menuIndex = 0;

            SOLMEZA_GameProcess.GamePlace = menuIndex + 1;
        }
        else
        {
            SOLMEZA_GameProcess.GamePlace = menuIndex + 1;
        }

        if (SOLMEZA_GameProcess.GameMode == (int)SOLMEZA_GameMode.StoryMode)
            nextSceneName = "SOLMEZA_DifficultyMenu";
        else if (SOLMEZA_GameProcess.GameMode == (int)SOLMEZA_GameMode.ExhibitionMatch)
        {
            // Exhibition match skips the difficulty menu and starts loading the game level at
            // once, without going through nextSceneName.
            SOLMEZA_GameProcess.InitAvatar(true);
            StartCoroutine(SOLMEZA_GlobalProcess.LoadGameLevel());
        }
    }
     

}
