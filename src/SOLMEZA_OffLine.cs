/*
 * Watches whether one or two external devices, read through SOLMEZA_GameFifo, are ready. While
 * curDetectState is Pick, it shows QR code panels for the devices that are missing. Update sets
 * g_ConnectState to -1 while a needed device is not ready. It turns Escape, Enter or a device key
 * message into either exiting the game or, in two-device mode with only 2P missing, switching to
 * single mode and returning to the main menu. It then clears both devices' messages and
 * periodically requests fresh QR strings. OnGUI shows or hides the panels, copies QR textures onto
 * them, sets the exit label and can draw a debug readout. Both panels persist across level loads
 * and share the isShow1PQRCode flag.
 */
using UnityEngine;

public class SOLMEZA_OffLine : MonoBehaviour
{
    /// <summary>
    /// Compared with SOLMEZA_GameProcess.GameMode. Modes S and WA_L need only the 1P device, while WA
    /// needs both.
    /// </summary>
    private const int GAME_MODE_S = 1;

    private const int GAME_MODE_WA = 2;

    private const int GAME_MODE_WA_L = 3;

    /// <summary>
    /// Values of SOLMEZA_GameFifo.DeviceStatus1. Both not-connected and not-ready count as missing,
    /// so either one keeps the QR code up.
    /// </summary>
    private const int FIFO_1P_STATE_NOT_CONNECT = 0;

    private const int FIFO_1P_STATE_NOT_READY = 1;

    private const int FIFO_1P_STATE_READY = 2;

    /// <summary>
    /// The same values, read from DeviceStatus2.
    /// </summary>
    private const int FIFO_2P_STATE_NOT_CONNECT = 0;

    private const int FIFO_2P_STATE_NOT_READY = 1;

    private const int FIFO_2P_STATE_READY = 2;

    /// <summary>
    /// Indexes into SOLMEZA_GameFifo.Devices, which are 1-based here.
    /// </summary>
    private const int FIFO_DEVICE_1P = 1;

    private const int FIFO_DEVICE_2P = 2;

    /// <summary>
    /// -1 while a device the current mode needs is missing, and 0 once it is ready. On platforms
    /// other than Android, Awake resets it to 0.
    /// </summary>
    public static int g_ConnectState = 0;

    public DetectState curDetectState;

    public static GameObject g_1P_QRCodeUIObject;

    public static GameObject g_2P_QRCodeUIObject;

    /// <summary>
    /// Found by path inside the instanced prefabs. If a path is not found, the result is only
    /// logged.
    /// </summary>
    private static Transform qrCode_1P_UI;

    private static Transform qrCode_2P_1_UI;

    private static Transform qrCode_2P_2_UI;

    private static Transform qrCode_2P_UI_Exit;

    /// <summary>
    /// Set when either QR panel is shown, so a panel is activated once rather than every frame and
    /// hidden only after it was shown.
    /// </summary>
    private static bool isShow1PQRCode = false;

    private static bool isShow2PQRCode = false;

    /// <summary>
    /// Real time of the next QR refresh: first 2 s after Awake, then every 30 s.
    /// </summary>
    private static float CheckTime;

    /// <summary>
    /// Name of the language picture drawn on the exit button in OnGUI. Update chooses it according
    /// to which device is missing.
    /// </summary>
    static string exitMsg = "AK_QRUI_Exit_Normal";

    void Awake()
    {
        if (Application.platform != RuntimePlatform.Android) { g_ConnectState = 0; }

        this.LoadPrefab();

        CheckTime = Time.realtimeSinceStartup + 2;
    }

    void LoadPrefab()
    {
        // DontDestroyOnLoad keeps both panels across level loads. They are created hidden here and
        // only toggled afterwards.
        g_1P_QRCodeUIObject = Instantiate(Resources.Load("Archive/Main/1P_QRCode_UI")) as GameObject;

        DontDestroyOnLoad(g_1P_QRCodeUIObject);

        qrCode_1P_UI = g_1P_QRCodeUIObject.transform.Find("Ak_QR_Menu/QRCode_1P");

        if (qrCode_1P_UI == null) Debug.Log("*************qrCode_1P_UI == null**************");

        g_1P_QRCodeUIObject.SetActiveRecursively(false);

        g_2P_QRCodeUIObject = Instantiate(Resources.Load("Archive/Main/2P_QRCode_UI2")) as GameObject;

        DontDestroyOnLoad(g_2P_QRCodeUIObject);

        qrCode_2P_1_UI = g_2P_QRCodeUIObject.transform.Find("Ak_QR_2P_Menu/QRCode_1P");

        if (qrCode_2P_1_UI == null) Debug.Log("*************qrCode_2P_1_UI == null**************");

        qrCode_2P_2_UI = g_2P_QRCodeUIObject.transform.Find("Ak_QR_2P_Menu/QRCode_2P");

        if (qrCode_2P_2_UI == null) Debug.Log("*************qrCode_2P_2_UI == null**************");

        qrCode_2P_UI_Exit = g_2P_QRCodeUIObject.transform.Find("Ak_QR_Menu_ConfirmBack_Simple/Ak_QR_Button_Exit");

        if (qrCode_2P_UI_Exit == null) Debug.Log("*************qrCode_2P_UI_Exit == null**************");

        g_2P_QRCodeUIObject.SetActiveRecursively(false);
    }

    void Update()
    {
        // With the fifo off, nothing is read or cleared and no QR refresh is requested.
        if (SOLMEZA_GameFifo.EnableFifo == false) { return; }

        string fifoMsg = string.Empty;

        // The polled message is only logged here. The decisions below read each device's
        // FifoMessage instead.
        fifoMsg = SOLMEZA_GameFifo.GetMsg(false);

        if (fifoMsg != string.Empty) { Debug.Log("offLine fifoMsg:" + fifoMsg); }

        if (DetectState.Pick == this.curDetectState)
        {
            if (SOLMEZA_GameProcess.GameMode == GAME_MODE_S || SOLMEZA_GameProcess.GameMode == GAME_MODE_WA_L)
            {
                // Only 1P matters in these modes. While it is missing, Escape, DetectEnter or an
                // Esc/Enter message in the 2P device's FifoMessage exits the game.
                if (SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_READY)
                {
                    if ((Input.GetKeyDown(KeyCode.Escape)
                        || SOLMEZA_GameFifo.DetectEnter()
                        || ((SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage.IndexOf("Key:Esc")) >= 0)
                        || (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage.IndexOf("Key:Enter") >= 0)))
                    {
                        SOLMEZA_GlobalProcess.ExitGame();
                    }
                    g_ConnectState = -1;
                }
                else { g_ConnectState = 0; }

                // Set every frame in these modes, whatever the 1P state.
                exitMsg = "Ak_QRUI_Text_BackToMenu";
            }
            else if (SOLMEZA_GameProcess.GameMode == GAME_MODE_WA)
            {
                // 1P missing but 2P ready: key messages are read from the 2P device, the one that
                // is connected. When both devices are ready, none of these branches runs, and
                // OnGUI sets g_ConnectState back to 0.
                if ((SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_READY) &&
                    (SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_READY))
                {
                    if ((Input.GetKeyDown(KeyCode.Escape)
                        || SOLMEZA_GameFifo.DetectEnter()
                        || ((SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage.IndexOf("Key:Esc")) >= 0)
                        || (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage.IndexOf("Key:Enter") >= 0)))
                    {
                        SOLMEZA_GlobalProcess.ExitGame();
                    }
                    g_ConnectState = -1;
                    exitMsg = "AK_QRUI_Exit_Normal";
                }
                else if ((SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_READY) &&
                    (SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_READY))
                {
                    if ((Input.GetKeyDown(KeyCode.Escape)
                        || SOLMEZA_GameFifo.DetectEnter()
                        || ((SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].FifoMessage.IndexOf("Key:Esc")) >= 0)
                        || (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].FifoMessage.IndexOf("Key:Enter") >= 0)))
                    {
                        g_2P_QRCodeUIObject.SetActiveRecursively(false);

                        isShow1PQRCode = false;

                        g_ConnectState = 0;

                        SOLMEZA_GameProcess.GameMode = GAME_MODE_S;

                        SOLMEZA_GlobalProcess.ReturnMainMenu(true);
                    }
                    else { g_ConnectState = -1; }
                    exitMsg = "Ak_QRUI_Text_BackToMenu";
                }
                else if ((SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_READY) &&
                    (SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_READY))
                {
                    if (Input.GetKeyDown(KeyCode.Escape)
                        || SOLMEZA_GameFifo.DetectEnter())
                    {
                        SOLMEZA_GlobalProcess.ExitGame();
                    }
                    g_ConnectState = -1;
                    exitMsg = "AK_QRUI_Exit_Normal";
                }
            }
        }

        // Cleared every frame whatever the state, so a key message is acted on by at most one
        // frame's checks.
        SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].FifoMessage = string.Empty;

        SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage = string.Empty;

        if (Time.realtimeSinceStartup > CheckTime)
        {
            CheckTime = Time.realtimeSinceStartup + 30;

            // OnGUI uses each device's QREncodeTexture once it is non-null.
            SOLMEZA_GameFifo.GetQRString(1);

            SOLMEZA_GameFifo.GetQRString(2);
        }
    }

    void OnGUI()
    {
        if (SOLMEZA_GameFifo.EnableFifo == false) { return; }

        if (DetectState.Pick == this.curDetectState)
        {
            // The debug readout lists fifo and device state, then the fifo log.
            if (SOLMEZA_GameFifo.DebugMode)
            {
                GUILayout.Label("Use Fifo :" + SOLMEZA_GameFifo.EnableFifo);

                GUILayout.Label("g_ConnectState :" + SOLMEZA_OffLine.g_ConnectState);

                GUILayout.Label("Fifo status:" + SOLMEZA_GameFifo.GetFifoStatus());

                GUILayout.Label("Device 1P status:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].Status);

                GUILayout.Label("Device 1P fifo scene:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].FifoScene);

                GUILayout.Label("Device 1P fifo message:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].FifoMessage);

                GUILayout.Label("Device 2P status:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].Status);

                GUILayout.Label("Device 2P fifo scene:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoScene);

                GUILayout.Label("Device 2P fifo message:" + SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].FifoMessage);

                GUI.depth = 0;

                int index = 0;

                foreach (string log in SOLMEZA_GameFifo.FiFoLogs)
                {
                    // Logs stack upward from the bottom-right corner in 20-pixel rows. With 3
                    // logs, the first sits at Screen.height - 80 and the last at Screen.height -
                    // 40.
                    GUI.Box(
                        new Rect(Screen.width - 310, Screen.height - 20 - SOLMEZA_GameFifo.FiFoLogs.Count * 20 + index * 20, 300, 20),
                         log); index++;
                }
            }

            if (SOLMEZA_GameProcess.GameMode == GAME_MODE_S || SOLMEZA_GameProcess.GameMode == GAME_MODE_WA_L)
            {
                if (SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_READY)
                {
                    // The 1P panel is never shown on the Logo level, and the flag makes activation
                    // happen once.
                    if (!isShow1PQRCode && Application.loadedLevelName != "Logo")
                    {
                        g_1P_QRCodeUIObject.SetActiveRecursively(true);

                        isShow1PQRCode = true;
                    }

                    // Reapplied every frame so that a refreshed QR texture appears.
                    if (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].QREncodeTexture != null)
                    {
                        qrCode_1P_UI.renderer.material.mainTexture = SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].QREncodeTexture;
                    }
                }
                else if (SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_READY && isShow1PQRCode)//已经连接
                {
                    g_1P_QRCodeUIObject.SetActiveRecursively(false);

                    isShow1PQRCode = false;

                    g_ConnectState = 0;
                }
            }
            else if (SOLMEZA_GameProcess.GameMode == GAME_MODE_WA)
            {
                // Any device that is not ready keeps the two-device panel up. Each half shows its
                // device's QR code, or a connected picture once that device is ready.
                if (SOLMEZA_GameFifo.DeviceStatus1 != FIFO_1P_STATE_READY || SOLMEZA_GameFifo.DeviceStatus2 != FIFO_2P_STATE_READY)
                {
                    if (!isShow1PQRCode)
                    {
                        g_2P_QRCodeUIObject.SetActiveRecursively(true);

                        isShow1PQRCode = true;

                        // -1 is set only when the panel first appears; after that, Update keeps
                        // the state in step.
                        g_ConnectState = -1;
                    }

                    if (SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_NOT_READY)
                    {
                        if (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].QREncodeTexture != null)
                        {
                            qrCode_2P_1_UI.renderer.material.mainTexture = SOLMEZA_GameFifo.Devices[FIFO_DEVICE_1P].QREncodeTexture;
                        }
                    }
                    else { qrCode_2P_1_UI.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Device_Connected"); }

                    if (SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_CONNECT || SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_NOT_READY)
                    {
                        if (SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].QREncodeTexture != null)
                        {
                            qrCode_2P_2_UI.renderer.material.mainTexture = SOLMEZA_GameFifo.Devices[FIFO_DEVICE_2P].QREncodeTexture;
                        }
                    }
                    else { qrCode_2P_2_UI.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Device_Connected"); }
                }
                else if (SOLMEZA_GameFifo.DeviceStatus1 == FIFO_1P_STATE_READY && SOLMEZA_GameFifo.DeviceStatus2 == FIFO_2P_STATE_READY && isShow1PQRCode)//已经连接
                {
                    g_2P_QRCodeUIObject.SetActiveRecursively(false);

                    isShow1PQRCode = false;

                    g_ConnectState = 0;
                }
            }

            // Applied every frame in Pick state, even while the two-device panel is hidden.
            qrCode_2P_UI_Exit.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture(exitMsg);
        }
        else if (this.curDetectState == DetectState.Pick2PQRCode)
        {

        }
    }
}
