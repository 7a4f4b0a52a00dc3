/*
 * Keeps one persistent MonoBehaviour that draws the downloaded message picture over the whole
 * screen and handles key input for it. Show creates the object if needed and runs WaitEnable,
 * which starts the download and turns input on only if a picture loaded. On "Key:X" the downloaded
 * Command is sent through SOLMEZA_GameFifo, and Update polls for the reply: 0 or -1 exits the
 * game, and other codes open a warning dialog. "Key:Enter" or "Key:Esc" turns the screen off after
 * one second.
 */
using UnityEngine;
using System.Collections;
using System;

public class DYMsgManager : MonoBehaviour
{
    public static bool IsEnable = false;
    public static DYMsgManager Me = null;
    /// <summary>
    /// True while a sent command waits for its reply; LookSwitchGameResult clears it.
    /// </summary>
    private static bool IsSwitchGame = false;

    private static bool IsDisplayMessage = false;

    private Texture2D ErrorMsgPic = null;

    private Texture2D OKButtonPic = null;

    /// <summary>
    /// Blocks further key handling in DYMsgUpdate until a reply, a timeout or a dismissal clears
    /// it.
    /// </summary>
    public static bool WaitSwitchGame = false;


    public static bool mFirstShow;

    private float mWaitSwitchResultTime = 0.0f;

    GUIStyle myStyle;

    public UnityEngine.Font mChineseFont;

    private string mWarningText1 = "内存空间不足，请前往 “示例游戏大厅” \n开启该游戏，以进行本活动!!!\n\n客服专线：000-0000-0000";

    private string mWarningText2 = "此机型不支持本活动，敬请见谅!!!\n\n客服专线：000-0000-0000";

    private string mShowText = "??";


    private static string GameID = "100";
    private static string LanID = "CHS";

    void Awake()
    {
        mChineseFont = Resources.Load("Font/FONT_HY") as Font;

        DontDestroyOnLoad(gameObject);
        Me = this;
        // The manager's own GameID and LanID replace the download's defaults here.
        DYMsgDownload.Init(GameID, LanID);

        ErrorMsgPic = (Texture2D)Resources.Load("ServerMessage/DialogBg001");

        myStyle = new GUIStyle();
        myStyle.font = mChineseFont;
        myStyle.normal.textColor = Color.black;
    }

    void OnGUI()
    {
        if (!IsEnable) return;

        if (!DYMsgDownload.IsFinish) return;

        // In ONE_PLAY mode nothing is drawn unless device 1 is connected.
        if (SOLMEZA_GameProcess.GameMode == SOLMEZA_GameProcess.ONE_PLAY && SOLMEZA_GameFifo.Devices[1].Status != enumDeviceStatus.Connected) return;

        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (Texture)DYMsgDownload.MsgTexture);


        // A shown dialog clears WaitSwitchGame every frame, so keys are handled again while it is
        // up.
        if(IsDisplayMessage)
        {

            WaitSwitchGame = false;

            float midWidth = 453.0f;
            float midHeight = 214.0f;

            GUI.depth = 110;
            // The dialog is 453x214 and centered by subtracting half its size from the screen
            // center.
            GUI.DrawTexture(new Rect(Screen.width / 2 - midWidth / 2, Screen.height / 2 - midHeight / 2, midWidth, midHeight), ErrorMsgPic);


            float buttonWidth = 108.5f;
            float buttonHeight = 45.5f;
            GUI.Label(new Rect(Screen.width / 2 - midWidth / 2 + 30, Screen.height / 2 - midHeight / 2 + 40 , midWidth, midHeight), mShowText, myStyle);
        }
    }

    // Update is called once per frame
    void Update()
    {
        LookSwitchGameResult();   
    }

    /// <summary>
    /// An empty reply adds frame time, and after more than 2 seconds the wait is dropped so X can
    /// send again. A reply that is not a number becomes 255 and is shown as that number.
    /// </summary>
    void LookSwitchGameResult()
    {
        if (IsSwitchGame)
        {
            if (String.IsNullOrEmpty(SOLMEZA_GameFifo.sSwitchGameResultMessage))
            {
                Debug.Log("Robin:  IsNullOrEmpty == true");
                mWaitSwitchResultTime += Time.deltaTime;
                if (mWaitSwitchResultTime > 2.0f)
                {
                    IsSwitchGame = false;
                    WaitSwitchGame = false;
                    mWaitSwitchResultTime = 0.0f;
                }
                return;
            }
            else
            {
                mWaitSwitchResultTime = 0.0f;
            }

            int iSwitchGameResult = 255;
            if (!int.TryParse(SOLMEZA_GameFifo.sSwitchGameResultMessage, out iSwitchGameResult))
                iSwitchGameResult = 255;

            // Success and -1 both clear the reply and exit the game.
            if (iSwitchGameResult == 0)
            {
                Debug.Log("DYMsgManager 0 - Robin");
                IsEnable = false;
                SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
                SOLMEZA_GlobalProcess.ExitGame();
            }
            else if (iSwitchGameResult == -1)
            {
                IsEnable = false;
                SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
                SOLMEZA_GlobalProcess.ExitGame();
            }
            else if (iSwitchGameResult == -4)
            {
                Debug.Log("DYMsgManager -2 - Robin");
                IsDisplayMessage = true;
                mShowText = mWarningText1;
            }
            else if (iSwitchGameResult == -3)
            {
                Debug.Log("DYMsgManager -3 - Robin");
                mShowText = "-3";
                mShowText = mWarningText2;
                IsDisplayMessage = true;
            }
            else
            {
                mShowText = iSwitchGameResult.ToString();
                IsDisplayMessage = true;
            }

            // Clearing this stops the same reply from being read again next frame, since only the
            // 0 and -1 branches empty it.
            IsSwitchGame = false;
        }
    }

    public void DYMsgUpdate(string iInputMsg)
    {
        if (!IsEnable) return;

        if (!DYMsgDownload.IsFinish) return;

        if (WaitSwitchGame) return;
        
        if (iInputMsg == string.Empty) return;
        if (iInputMsg.IndexOf("Key:X") >= 0)
        {
            Debug.Log("Robin: " + iInputMsg);

            if (DYMsgDownload.Command != string.Empty)
            {
                if (DYMsgDownload.Command == string.Empty || DYMsgDownload.Command == null)
                {
                    StartCoroutine(WaitDisable());
                    WaitSwitchGame = false;
                    SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
                    return;
                }

                // Sends only when no earlier command is still waiting for a reply.
                if (!IsSwitchGame)
                {
                    WaitSwitchGame = true;
                    InvokeSendMsg();
                }
                
                if (IsDisplayMessage)
                {
                    WaitSwitchGame = false;
                    SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
                }
            }
        }
        else if (iInputMsg.IndexOf("Key:Enter") >= 0)
        {
            StartCoroutine(WaitDisable());
            WaitSwitchGame = false;
            SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
        }
        else if (iInputMsg.IndexOf("Key:Esc") >= 0)
        {
            StartCoroutine(WaitDisable());
            WaitSwitchGame = false;
            SOLMEZA_GameFifo.sSwitchGameResultMessage = string.Empty;
        }
    }

    void InvokeSendMsg()
    {
        
            IsSwitchGame = true;
            SOLMEZA_GameFifo.SendMsg(DYMsgDownload.Command);
    }

    /// <summary>
    /// Callable before any instance exists, because it creates the component on a new GameObject.
    /// </summary>
    public static void Show()
    {
        if (Me == null)
        {
            Me = new GameObject("DYMsgManager").AddComponent<DYMsgManager>();
        }
        Me.StartCoroutine(WaitEnable());
    }

    public static IEnumerator WaitEnable()
    {
        // Started before the delay, so the download runs during the one-second wait, and the
        // screen appears no sooner than one second.
        Coroutine download = Me.StartCoroutine(DYMsgDownload.DownloadThread());
        yield return new WaitForSeconds(1.0f);
        // The dialog takes the menu's input only when the download gave a message to show.
        yield return download;
        IsEnable = DYMsgDownload.IsFinish;
    }

    /// <summary>
    /// The one-second delay keeps the picture on screen briefly after Enter or Esc, before drawing
    /// and input stop.
    /// </summary>
    public static IEnumerator WaitDisable()
    {
        yield return new WaitForSeconds(1.0f);
        IsEnable = false;
        IsDisplayMessage = false;
    }

}
