/*
 * Runs an options screen where the player edits music and sound volume, resolution and quality,
 * then leaves by restoring, resetting or saving them. Input arrives either as mouse-click raycasts
 * or as key strings read from SOLMEZA_GlobalProcess each frame. Both paths call onMenuSelect or
 * the onKey handlers. Those handlers change the shared static settings and volumes, then redraw
 * the sliders and select boxes. Highlighting is shared between two lists, four setting rows and
 * three buttons, through menuIndex and isTypeMenu. A snapshot taken in initMenu lets onMenuEsc
 * undo everything changed since the screen opened.
 */
using UnityEngine;
using System.Collections.Generic;


public class SOLMEZA_OptionMenuProcess : MonoBehaviour
{
    public Transform uiCamera;
    public Transform optionMenu;
   
    /// <summary>
    /// True while the four setting rows are active, false while the three buttons are; it decides
    /// whether left/right edit a value or move the highlight.
    /// </summary>
    bool isTypeMenu = true;
    /// <summary>
    /// Holds a reference to whichever of optionMenuType or optionMenuButton is active, not a copy,
    /// so indexing it reads the live list.
    /// </summary>
    List<Object> menuList = new List<Object>();
    List<Object> optionMenuType = new List<Object>();
    List<Object> optionMenuButton = new List<Object>();

    /// <summary>
    /// One index shared by both lists; it must be in range for the list about to be activated (0..3
    /// for rows, 0..2 for buttons) before changeMenuState runs.
    /// </summary>
    int menuIndex;
    /// <summary>
    /// Moves requested before this time are ignored; see onMenuMove.
    /// </summary>
    float lastMoveTime;
    float moveDelayTime;
    /// <summary>
    /// The single object currently sent Render; onMenuMove hides it before highlighting the next
    /// one.
    /// </summary>
    GameObject curHilightMenu;
    /// <summary>
    /// Remembers which button was highlighted when the highlight left the button row, so returning
    /// to it lands on the same button.
    /// </summary>
    int menuButtonIndex;
    /// <summary>
    /// Local x range of the volume slider knobs; a volume of v in [0,1] maps to x = 5.55 * v -
    /// 1.44.
    /// </summary>
    float volumeMinPos = -1.44f;
    float volumeMaxPos = 4.11f;

	//菜单音效
	private string menuMoveSound = "MenuMove";
	private string menuSelectSound = "MenuConform";
	
    #region 分辨率和画质设定
    /// <summary>
    /// Static initializers run in textual order, so these defaults are assigned before
    /// curResolution/curQuality/curRecord copy them below.
    /// </summary>
    public static int defultResolution = 1;
    public static int defultQuality = 0;
    public static int defultRecord = 0;
    int lastResolution;
    int lastQuality;
    int lastRecord;

	float lastMusic;
    float lastSound;
	
    /// <summary>
    /// Static, so the chosen values outlive this component and are read elsewhere, for example by
    /// the global InitResolution/InitQuality calls made after they change.
    /// </summary>
    public static int curResolution = defultResolution;
    public static int curQuality = defultQuality;
    public static int curRecord = defultRecord;

    /// <summary>
    /// Stores the three static settings under fixed PlayerPrefs keys; Unity writes PlayerPrefs to
    /// disk on PlayerPrefs.Save or a normal application quit.
    /// </summary>
    public static void SaveOpition()
    {
        PlayerPrefs.SetInt("SOLMEZA_ResolutionVal", curResolution);
        PlayerPrefs.SetInt("SOLMEZA_QualityVal", curQuality);
        PlayerPrefs.SetInt("SOLMEZA_RecordVal", curRecord);
    }
    /// <summary>
    /// Reads the three settings back, falling back to the defult* values when a key has never been
    /// saved.
    /// </summary>
    public static void LoadOpition()
    {
        curResolution = PlayerPrefs.GetInt("SOLMEZA_ResolutionVal",defultResolution);
        curQuality =PlayerPrefs.GetInt("SOLMEZA_QualityVal",defultQuality);
        curRecord = PlayerPrefs.GetInt("SOLMEZA_RecordVal",defultRecord);
    }
    #endregion

    /// <summary>
    /// InitGlobal is called before initMenu, which reads the sound volumes and static settings to
    /// place the sliders and boxes; the highlight then starts on setting row 0.
    /// </summary>
    void Awake()
    {
        SOLMEZA_GlobalProcess.InitGlobal();
        initMenu();
        changeMenuState(true);
    }
    void Start()
    {
        SOLMEZA_SoundProcess.PlayMusic("menu");
        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
        SOLMEZA_GlobalProcess.ClearFifoMsg();
    }
    /// <summary>
    /// Mouse clicks are only polled on Android or when the cursor is shown, but key messages are
    /// checked every frame.
    /// </summary>
    void Update()
    {
        if (SOLMEZA_GlobalProcess.g_IsAndroid || SOLMEZA_GlobalProcess.g_IsShowCursor)
        {
            checkPadInput();
        }
        checkFifoMenu();
    }
    /// <summary>
    /// Finds the four setting rows and three buttons by child name; the order added fixes their
    /// indices, which the onKey handlers and onMenuSelect rely on.
    /// </summary>
    void initMenu()
    {
        optionMenuType.Clear();
        optionMenuType.Add(optionMenu.transform.Find("MenuBtn_OnSelect1").gameObject);
        optionMenuType.Add(optionMenu.transform.Find("MenuBtn_OnSelect2").gameObject);
        optionMenuType.Add(optionMenu.transform.Find("MenuBtn_OnSelect3").gameObject);
        optionMenuType.Add(optionMenu.transform.Find("MenuBtn_OnSelect4").gameObject);

        optionMenuButton.Clear();
        optionMenuButton.Add(optionMenu.transform.Find("MenuBtn_OnSelect6").gameObject);
        optionMenuButton.Add(optionMenu.transform.Find("MenuBtn_OnSelect7").gameObject);
        optionMenuButton.Add(optionMenu.transform.Find("MenuBtn_OnSelect8").gameObject);
        // Sets the localized title texture for the options panel.
        optionMenu.Find("Ak_Options").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_OptionsMenu_OptionsText");

        initMusicVolumeMenu();
        initSoundVolumeMenu();
        initResolutionMenu();
        initQualityMenu();

        // Snapshot of the values on entry; onMenuEsc restores these to cancel any edits made on
        // this screen.
        lastResolution = curResolution;
        lastQuality = curQuality;
        lastRecord = curRecord;

        lastMusic = SOLMEZA_SoundProcess.m_fMusicVolume;
        lastSound = SOLMEZA_SoundProcess.m_fSoundVolume;
    }
    /// <summary>
    /// Places the music knob from the current volume, e.g. 0.5 gives x = 5.55 * 0.5 - 1.44 = 1.335,
    /// then pushes the volume to the music player.
    /// </summary>
    void initMusicVolumeMenu()
    {
        Transform trans = optionMenu.transform.Find("Scrollbar_Btn_01");
        Vector3 pos = trans.localPosition;
        pos.x = (volumeMaxPos - volumeMinPos) * SOLMEZA_SoundProcess.m_fMusicVolume + volumeMinPos;
        trans.localPosition = pos;

        SOLMEZA_SoundProcess.ChangeMusicVolume();
    }
    /// <summary>
    /// Same knob mapping for sound volume; unlike the music version it makes no call to apply the
    /// volume.
    /// </summary>
    void initSoundVolumeMenu()
    {
        Transform trans = optionMenu.transform.Find("Scrollbar_Btn_02");
        Vector3 pos = trans.localPosition;
        pos.x = (volumeMaxPos - volumeMinPos) * SOLMEZA_SoundProcess.m_fSoundVolume + volumeMinPos;

        trans.localPosition = pos;
    }
    /// <summary>
    /// Shows the tick only on the box matching curResolution (0, 1 or 2) and hides the other two,
    /// so it must run after every change to curResolution.
    /// </summary>
    void initResolutionMenu()
    {
        GameObject menu1 = optionMenu.transform.Find("Selectbox_01").gameObject;
        GameObject menu2 = optionMenu.transform.Find("Selectbox_02").gameObject;
        GameObject menu3 = optionMenu.transform.Find("Selectbox_03").gameObject;

        notifyMenuState(menu1, curResolution==0?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
        notifyMenuState(menu2, curResolution==1?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
        notifyMenuState(menu3, curResolution==2?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
    }
    /// <summary>
    /// Two-state version for curQuality (0 or 1).
    /// </summary>
    void initQualityMenu()
    {
        GameObject menu1 = optionMenu.transform.Find("Selectbox_04").gameObject;
        GameObject menu2 = optionMenu.transform.Find("Selectbox_05").gameObject;

        notifyMenuState(menu1, curQuality==0?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
        notifyMenuState(menu2, curQuality==1?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
    }
    void initRecordMenu()
    {
        GameObject menu1 = optionMenu.transform.Find("Selectbox_06").gameObject;
        GameObject menu2 = optionMenu.transform.Find("Selectbox_07").gameObject;
		
        notifyMenuState(menu1, curRecord==0?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
        notifyMenuState(menu2, curRecord==1?SOLMEZA_MenuState.ShowSelect:SOLMEZA_MenuState.HideSelect, 0, false);
    }
    /// <summary>
    /// Sends NoRender to every item in both lists, then activates the requested list and renders
    /// only menuList[menuIndex]; callers set menuIndex first.
    /// </summary>
    void changeMenuState(bool typeMenu)
    {
        isTypeMenu = typeMenu;
        activeMenu(true, false);
        activeMenu(false, false);
        activeMenu(typeMenu, true);
    }
    /// <summary>
    /// Hides every item of one list; when active is true it also makes that list current and
    /// highlights its entry at menuIndex.
    /// </summary>
    void activeMenu(bool typeMenu, bool active)
    {
        if (typeMenu)
        {
            for (int i = 0; i < optionMenuType.Count; i++)
            {
                GameObject menu = optionMenuType[i] as GameObject;
                notifyMenuState(menu, SOLMEZA_MenuState.NoRender, 0, false);
            }
            if (active)
                menuList = optionMenuType;
        }
        else
        {
            for (int i = 0; i < optionMenuButton.Count; i++)
            {
                GameObject menu = optionMenuButton[i] as GameObject;
                notifyMenuState(menu, SOLMEZA_MenuState.NoRender, 0, false);
            }
            if (active)
                menuList = optionMenuButton;
        }

        if (active)
        {
            // Throws if menuIndex is out of range for the newly chosen list, hence the index set
            // by callers before switching.
            curHilightMenu = menuList[menuIndex] as GameObject;
            notifyMenuState(curHilightMenu, SOLMEZA_MenuState.Render, 0, false);
        }
    }
    /// <summary>
    /// Moves the highlight by row steps with wrap-around, playing the move sound.
    /// </summary>
    void onMenuMove(int row)
    {
        // Calls that arrive before lastMoveTime are dropped, and each accepted move pushes
        // lastMoveTime forward by moveDelayTime.
        if (Time.time < lastMoveTime)
            return;
        lastMoveTime = Time.time + moveDelayTime;

        SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
        // The modulo keeps delta within one lap, so a single correction wraps the index: with 4
        // rows at index 0 and row -1, index is -1 and menuIndex becomes 0 + (-1 + 4) = 3; with 3
        // buttons at index 2 and row +1, index is 3 and menuIndex becomes 2 + (1 - 3) = 0.
        int delta = row % menuList.Count;
        int index = menuIndex + delta;
        if (index < 0)
            menuIndex += delta + menuList.Count;
        else if (index > menuList.Count - 1)
            menuIndex += delta - menuList.Count;
        else
            menuIndex = index;

        GameObject menu = menuList[menuIndex] as GameObject;
        notifyMenuState(curHilightMenu, SOLMEZA_MenuState.NoRender, 0, false);
        notifyMenuState(menu, SOLMEZA_MenuState.Render, 0, false);
        curHilightMenu = menu;
    }
    void moveToMenu(GameObject menu)
    {
        if (curHilightMenu.name == menu.name)
            return;

        for (int i = 0; i < menuList.Count; i++)
        {
            if (menuIndex == i)
                continue;
            GameObject compareMenu = menuList[i] as GameObject;
            if (compareMenu.name == menu.name)
            {
                onMenuMove(i - menuIndex);
                return;
            }
        }
    }
    /// <summary>
    /// Drives the target object by Unity SendMessage: setTexture only for the TextureIndex state,
    /// setMaterialList only when list is true, and setState every time.
    /// </summary>
    void notifyMenuState(GameObject hitMenu, SOLMEZA_MenuState state, int index, bool list)
    {
        if (state == SOLMEZA_MenuState.TextureIndex)
            hitMenu.SendMessage("setTexture", index);
        if (list)
            hitMenu.SendMessage("setMaterialList", list);
        hitMenu.SendMessage("setState", state);
    }

    #region pad响应
    void checkPadInput()
    {
        if (!uiCamera)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            // Casts a ray from the UI camera through the click point; whatever collider is hit
            // first is treated as the clicked menu item.
            Ray ray = uiCamera.camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity))
            {
                GameObject hitMenu = raycastHit.transform.gameObject;
                onMenuSelect(hitMenu);
            }
        }
    }
    #endregion
	
    #region 菜单响应
    void checkFifoMenu()
    {
        // Only one key is handled per frame. The first substring found, in the order Left, Right,
        // Up, Down, Esc, Enter, wins, and a message matching none does nothing.
        string tempKeyMsg = SOLMEZA_GlobalProcess.GetFifoMsg(true);
        if (tempKeyMsg.IndexOf("Key:Left") >= 0)
            onKeyLeft();
        else if (tempKeyMsg.IndexOf("Key:Right") >= 0)
            onKeyRight();
        else if (tempKeyMsg.IndexOf("Key:Up") >= 0)
            onKeyUp();
        else if (tempKeyMsg.IndexOf("Key:Down") >= 0)
            onKeyDown();
        else if (tempKeyMsg.IndexOf("Key:Esc") >= 0)
            onMenuEsc();
        else if (tempKeyMsg.IndexOf("Key:Enter") >= 0)
            onMenuSelect(curHilightMenu);
    }
    /// <summary>
    /// Steps curResolution through 0..2 with wrap (2 + 1 becomes 0, 0 - 1 becomes 2), applies it
    /// globally, then refreshes the tick boxes.
    /// </summary>
    void changeResolution(int val)
    {
        curResolution += val;
        if (curResolution < 0)
            curResolution = 2;
        if (curResolution > 2)
            curResolution = 0;
        SOLMEZA_GlobalProcess.InitResolution();
        initResolutionMenu();
    }
    /// <summary>
    /// Same wrap over 0..1 for quality.
    /// </summary>
    void changeQuality(int val)
    {
        curQuality += val;
        if (curQuality < 0)
            curQuality = 1;
        if (curQuality > 1)
            curQuality = 0;
        SOLMEZA_GlobalProcess.InitQuality();
        initQualityMenu();
    }
    void changeRecord(int val)
    {
        curRecord += val;
        if (curRecord < 0)
            curRecord = 1;
        if (curRecord > 1)
            curRecord = 0;
    }
    /// <summary>
    /// On setting rows, left lowers the row's value rather than moving: volumes drop by 0.1 and
    /// clamp at 0 (0.05 becomes 0), while resolution and quality step back. On the button row it
    /// moves the highlight left.
    /// </summary>
    void onKeyLeft()
    {
        if (isTypeMenu)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            if (menuIndex == 0)
            {
                SOLMEZA_SoundProcess.m_fMusicVolume -= 0.1f;
                if (SOLMEZA_SoundProcess.m_fMusicVolume < 0f)
                    SOLMEZA_SoundProcess.m_fMusicVolume = 0f;
                initMusicVolumeMenu();

            }
            else if (menuIndex == 1)
            {
                SOLMEZA_SoundProcess.m_fSoundVolume -= 0.1f;
                if (SOLMEZA_SoundProcess.m_fSoundVolume < 0f)
                    SOLMEZA_SoundProcess.m_fSoundVolume = 0f;
                initSoundVolumeMenu();
            }
            else if (menuIndex == 2)
                changeResolution(-1);
            else if (menuIndex == 3)
                changeQuality(-1);
        }
        else
            onMenuMove(-1);

    }
    /// <summary>
    /// Mirror of onKeyLeft: volumes rise by 0.1 clamped at 1, and settings step forward.
    /// </summary>
    void onKeyRight()
    {
        if (isTypeMenu)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
			
            if (menuIndex == 0)
            {
                SOLMEZA_SoundProcess.m_fMusicVolume += 0.1f;
                if (SOLMEZA_SoundProcess.m_fMusicVolume > 1f)
                    SOLMEZA_SoundProcess.m_fMusicVolume = 1f;
                initMusicVolumeMenu();
            }
            else if (menuIndex == 1)
            {
                SOLMEZA_SoundProcess.m_fSoundVolume += 0.1f;
                if (SOLMEZA_SoundProcess.m_fSoundVolume > 1f)
                    SOLMEZA_SoundProcess.m_fSoundVolume = 1f;
                initSoundVolumeMenu();
            }
            else if (menuIndex == 2)
                changeResolution(1);
            else if (menuIndex == 3)
                changeQuality(1);
        }
        else
            onMenuMove(1);
    }
    /// <summary>
    /// Up moves through setting rows. From row 0 it jumps to the button row at the remembered
    /// button. From the buttons it saves the button index and lands on the last setting row, so the
    /// button row sits both above and below the settings.
    /// </summary>
    void onKeyUp()
    {
        if (isTypeMenu)
        {
            if (menuIndex == 0)
            {
                SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
                menuIndex = menuButtonIndex;
                changeMenuState(false);
            }
            else
                onMenuMove(-1);
        }
        else
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = menuIndex;
            menuIndex = optionMenuType.Count - 1;
            changeMenuState(true);
        }
    }
    /// <summary>
    /// Down from the last setting row goes to the buttons at the remembered index; from the buttons
    /// it saves the button index and goes to setting row 0.
    /// </summary>
    void onKeyDown()
    {
        if (isTypeMenu)
        {
            if (menuIndex == optionMenuType.Count - 1)
            {
                SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
                menuIndex = menuButtonIndex;
                changeMenuState(false);
            }
            else
                onMenuMove(1);
        }
        else
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = menuIndex;
            menuIndex = 0;
            changeMenuState(true);
        }
    }
    /// <summary>
    /// Handles clicks on the slider ends and select boxes by comparing against children looked up
    /// by name. Each match highlights the matching setting row, clears the remembered button to 0,
    /// applies the change and returns. An object matching none is ignored.
    /// </summary>
    void specialMenuSelect(GameObject menuObj)
    {
        // The music slider's Min and Max ends apply the same 0.1 step and clamp as the left/right
        // keys.
        if (menuObj == optionMenu.transform.Find("Selectbox_01_Min").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 0;
            changeMenuState(true);
            SOLMEZA_SoundProcess.m_fMusicVolume -= 0.1f;
            if (SOLMEZA_SoundProcess.m_fMusicVolume < 0f)
                SOLMEZA_SoundProcess.m_fMusicVolume = 0f;
            initMusicVolumeMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_01_Max").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 0;
            changeMenuState(true);
            SOLMEZA_SoundProcess.m_fMusicVolume += 0.1f;
            if (SOLMEZA_SoundProcess.m_fMusicVolume > 1f)
                SOLMEZA_SoundProcess.m_fMusicVolume = 1f;
            initMusicVolumeMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_02_Min").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 1;
            changeMenuState(true);
            SOLMEZA_SoundProcess.m_fSoundVolume -= 0.1f;
            if (SOLMEZA_SoundProcess.m_fSoundVolume < 0f)
                SOLMEZA_SoundProcess.m_fSoundVolume = 0f;
            initSoundVolumeMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_02_Max").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 1;
            changeMenuState(true);
            SOLMEZA_SoundProcess.m_fSoundVolume += 0.1f;
            if (SOLMEZA_SoundProcess.m_fSoundVolume > 1f)
                SOLMEZA_SoundProcess.m_fSoundVolume = 1f;
            initSoundVolumeMenu();
            return;
        }
        // Clicking a resolution box sets its value directly instead of stepping, then applies and
        // redraws like changeResolution.
        if (menuObj == optionMenu.transform.Find("Selectbox_01").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 2;
            changeMenuState(true);
            curResolution = 0;
            SOLMEZA_GlobalProcess.InitResolution();
            initResolutionMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_02").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 2;
            changeMenuState(true);
            curResolution = 1;
            SOLMEZA_GlobalProcess.InitResolution();
            initResolutionMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_03").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 2;
            changeMenuState(true);
            curResolution = 2;
            SOLMEZA_GlobalProcess.InitResolution();
            initResolutionMenu();
            return;
        }
        // Quality boxes 04 and 05 set quality 0 and 1 directly.
        if (menuObj == optionMenu.transform.Find("Selectbox_04").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 3;
            changeMenuState(true);
            curQuality = 0;
            SOLMEZA_GlobalProcess.InitQuality();
            initQualityMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_05").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 3;
            changeMenuState(true);
            curQuality = 1;
            SOLMEZA_GlobalProcess.InitQuality();
            initQualityMenu();
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_06").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            // The record boxes have no setting row of their own; the last row is highlighted.
            menuIndex = 3;
            changeMenuState(true);

            curRecord = 0;
            return;
        }
        if (menuObj == optionMenu.transform.Find("Selectbox_07").gameObject)
        {
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuButtonIndex = 0;
            menuIndex = 3;
            changeMenuState(true);
            curRecord = 1;
            return;
        }
    }
    /// <summary>
    /// Entry for both clicks and Enter (which passes the highlighted object). Button 0 cancels
    /// through onMenuEsc, button 1 resets to defaults, button 2 saves, and anything else goes to
    /// specialMenuSelect.
    /// </summary>
    void onMenuSelect(GameObject menuObj)
    {
        GameObject defultBtn = optionMenuButton[0] as GameObject;
        GameObject resetBtn = optionMenuButton[1] as GameObject;
        GameObject saveBtn = optionMenuButton[2] as GameObject;

        if (menuObj == defultBtn)
        {
            // Highlights button 0 first, then cancels and leaves the screen.
            menuIndex = 0;
            changeMenuState(false);
            onMenuEsc();
        }
        else if(menuObj == resetBtn)
        {
            // Restores each value to its default, redrawing and reapplying only those that differ.
            // Nothing is saved here, so a later cancel still returns to the snapshot from
            // initMenu.
            SOLMEZA_SoundProcess.PlaySound(menuMoveSound);
            menuIndex = 1;
            changeMenuState(false);

            if (curRecord != defultRecord)
                curRecord = defultRecord;
		
            if (SOLMEZA_SoundProcess.m_fSoundVolume != SOLMEZA_SoundProcess.m_fDefaultSoundVolume)
            {
                SOLMEZA_SoundProcess.m_fSoundVolume = SOLMEZA_SoundProcess.m_fDefaultSoundVolume;
                initSoundVolumeMenu();
            }
            if (SOLMEZA_SoundProcess.m_fMusicVolume != SOLMEZA_SoundProcess.m_fDefaultMusicVolume)
            {
                SOLMEZA_SoundProcess.m_fMusicVolume = SOLMEZA_SoundProcess.m_fDefaultMusicVolume;
                initMusicVolumeMenu();
            }
            if (curQuality != defultQuality)
            {
                curQuality = defultQuality;
                initQualityMenu();
                SOLMEZA_GlobalProcess.InitQuality();
            }
            if (curResolution != defultResolution)
            {
                curResolution = defultResolution;
                initResolutionMenu();
                SOLMEZA_GlobalProcess.InitResolution();
            }
        }
        else if(menuObj == saveBtn)
        {
            // Saves the sound config and the three PlayerPrefs settings, then leaves for the main
            // menu.
            SOLMEZA_SoundProcess.PlaySound(menuSelectSound);
            menuIndex = 2;
            changeMenuState(false);
            SOLMEZA_SoundProcess.SaveConfig();
            SaveOpition();
            SOLMEZA_GlobalProcess.ReturnMainMenu(false);
        }
        else
            specialMenuSelect(menuObj);
    }
    /// <summary>
    /// Puts back every value captured in initMenu and re-applies music volume, quality and
    /// resolution where they changed, then returns to the main menu without saving.
    /// </summary>
    void onMenuEsc()
    {
		SOLMEZA_SoundProcess.PlaySound(menuSelectSound);
		
        if (curRecord != lastRecord)
            curRecord = lastRecord;
        if (SOLMEZA_SoundProcess.m_fSoundVolume != lastSound)
            SOLMEZA_SoundProcess.m_fSoundVolume = lastSound;
        if(SOLMEZA_SoundProcess.m_fMusicVolume != lastMusic)
        {
            SOLMEZA_SoundProcess.m_fMusicVolume = lastMusic;
            SOLMEZA_SoundProcess.ChangeMusicVolume();
        }
        if(curQuality != lastQuality)
        {
            curQuality = lastQuality;
            SOLMEZA_GlobalProcess.InitQuality();
        }
        if(curResolution != lastResolution)
        {
            curResolution = lastResolution;
            SOLMEZA_GlobalProcess.InitResolution();
        }

		SOLMEZA_GlobalProcess.ReturnMainMenu(false);
    }
    #endregion
}
