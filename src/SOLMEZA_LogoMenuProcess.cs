/*
 * Shows a fading logo while making sure the game-logic client and server objects exist and survive
 * scene loads, then hands over to the main menu. Start queues timed calls that send scene settings
 * and device and user requests to the FIFO at 1, 2 and 3 seconds, while OnGUI drives the fade in
 * and out. When the logo has faded out, user info that has not arrived is treated as absent before
 * returning to the main menu.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_LogoMenuProcess : MonoBehaviour {

	public Texture2D		logoTexture;
		
    private int				fadeDir				= 0;
    private float			alpha				= 0;
    private float			fadeSpeed			= 0.2f;
    private int				fadeFrame			= -1;
    
	private void Awake()
	{
        // Find-or-create keeps a single client object when this scene is entered again, and
        // DontDestroyOnLoad keeps it through later loads.
        GameObject logicClient = GameObject.Find("SOLMEZA_GameLogicClient");
        if(!logicClient)
        {
            Debug.Log("SOLMEZA_GameLogicClient init.");
            logicClient = new GameObject();
            logicClient.name = "SOLMEZA_GameLogicClient";
            logicClient.AddComponent<SOLMEZA_GameLogicClient>();
        }
        Object.DontDestroyOnLoad(logicClient);

        GameObject logicServer = GameObject.Find("SOLMEZA_GameLogicServer");
        if(!logicServer)
        {
            Debug.Log("SOLMEZA_GameLogicServer init.");
            logicServer = new GameObject();
            logicServer.name = "SOLMEZA_GameLogicServer";
            logicServer.AddComponent<SOLMEZA_GameLogicServer>();
        }
        Object.DontDestroyOnLoad(logicServer);

        SOLMEZA_GlobalProcess.InitGlobal();
        // If this is still true when the fade ends, OnGUI logs the absence, sets module version 0
        // and clears it.
        SOLMEZA_GlobalProcess.g_IsWaitInfo = true;
	}
	
	private void Start()
	{
		fadeIn();
        StartCoroutine(sendFifoScene(1));
        Invoke("checkConnectState", 2);
        Invoke("checkCopyRight", 3);
	}

    private IEnumerator sendFifoScene(float sceond)
    {
        yield return new WaitForSeconds(sceond);
        
        SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
        SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
    }

    private void checkConnectState()
    {
        SOLMEZA_GameFifo.SendMsg("UnsetAllPlayDev");
        SOLMEZA_GameFifo.SendMsg("UserInfo");
        SOLMEZA_GameFifo.SendMsg("GetDevList");
    }
    
    private void checkCopyRight()
    {
        SOLMEZA_GameFifo.SendMsg("CopyRight\t1");
    }

	
	private void OnGUI()
	{
        GUI.depth = 2;
        
		float dt = Time.deltaTime;
		// Capping dt at 0.05 s keeps one long frame from skipping the fade; at 0.2 alpha per
		// second, each direction takes at least 5 seconds.
		if(dt > 0.05f)
		{
			dt = 0.05f;	
		}
		// OnGUI runs for several GUI events a frame; the fade steps on the first of them only.
		if(fadeFrame == Time.frameCount)
		{
			dt = 0f;
		}
		fadeFrame = Time.frameCount;
		
		if(fadeDir != 0)
		{
			float delta = fadeDir * fadeSpeed * dt;
			alpha += delta;
			alpha = Mathf.Clamp01(alpha);
		}
		else
		{
			// fadeDir 0 means the fade has finished, so nothing is drawn and the main menu is
			// requested only once.
			return;
		}
		
		if(logoTexture != null)
		{
			Color color = GUI.color;
			GUI.color = new Color(color.r, color.g, color.b, alpha);
			GUI.DrawTexture(new Rect(Screen.width/2-logoTexture.width/2, Screen.height/2-logoTexture.height/2, logoTexture.width, logoTexture.height), logoTexture);
			GUI.color = color;
		}
		
		// Reaching full alpha reverses the fade, starting it back down from 1.
		if(alpha >= 1.0f)
		{
			fadeOut();
		}
		else if(alpha <= 0.0f)
		{
			fadeDir = 0;
            if(SOLMEZA_GlobalProcess.g_IsWaitInfo)
            {
                SOLMEZA_DebugProcess.AddLog("No Velnevo UserInfo");
                SOLMEZA_GlobalProcess.g_ModuleVerson = 0;
                SOLMEZA_GlobalProcess.g_IsWaitInfo = false;
            }
			SOLMEZA_GlobalProcess.ReturnMainMenu(true);
		}


	}
	
	private void fadeIn()
	{
		fadeDir = 1;
		alpha = 0.0f;
	}
	
	private void fadeOut()
	{
		fadeDir = -1;
		alpha = 1.0f;
	}
}
