using UnityEngine;
using System.Collections;

public class LogoProcess : MonoBehaviour {
	//Global public
	static public bool IsShow = false;

	//Local variable

	private bool IsPlaySound;
	/// <summary>
	/// Set half a second ahead in Start, so nothing is drawn or played during the first 0.5 s.
	/// </summary>
	private float StartTime;

	private Texture2D pic;
	private int fps = 24;	//Prite AM 的频率 24fps

	//Method
	void Awake(){
		if (Application.platform == RuntimePlatform.Android) {
			if (SOLMEZA_PlatformManager.g_LaunchAiwi) {
				this.GetComponent<SOLMEZA_PlatformManager>().LaunchGameZone();
			}
		}
		SOLMEZA_GlobalProcess.InitGlobal1 ();
		SOLMEZA_GlobalProcess.g_IsWaitInfo = true;
	}

	// Use this for initialization
	void Start () {
		IsShow = true;
		IsPlaySound = false;
		StartTime = Time.time + 0.5f;
		// Both Invoke calls fire at 2 s, while the splash ends about 2.5 s after Start.
		Invoke ("checkCopyRight",2f);
		Invoke ("checkConnectState",2f);

		StartCoroutine(sendFifoScene(1f));
		pic =  (Texture2D)Resources.Load("Photos/logo_anm/dylogo_anm_003");
	}
	
	void OnGUI(){
		float CheckTime = Time.time - StartTime;
		if (CheckTime < 0f) {
			return;
		}
		// The flag makes sure the sound starts only once, on the first visible OnGUI call.
		if (!IsPlaySound) {
			IsPlaySound = true;
			SOLMEZA_SoundProcess.PlaySound ("dygame_logo");
		}
		if(pic!=null){
			GUI.DrawTexture(new Rect(Screen.width/2-pic.width/2, Screen.height/2-pic.height/2, pic.width, pic.height), pic);
		}

		// The splash closes after 2 s of display; if no user info has come by then, module version
		// 0 is set before the main menu opens. IsShow keeps the later GUI events of that frame,
		// before Destroy takes effect, from closing it again.
		if (CheckTime > 2f && IsShow) {
			IsShow = false;
			Destroy(this.gameObject);
			if(SOLMEZA_GlobalProcess.g_IsWaitInfo)
			{
				SOLMEZA_DebugProcess.AddLog("No Aiwi UserInfo");
				SOLMEZA_GlobalProcess.g_ModuleVerson = 0;
				SOLMEZA_GlobalProcess.g_IsWaitInfo = false;
			}
			SOLMEZA_GlobalProcess.InitGlobal2();
			SOLMEZA_GlobalProcess.ReturnMainMenu(true);
		}
	}

	void Update () {
	}

	IEnumerator sendFifoScene(float sceond)
	{
		yield return new WaitForSeconds(sceond);
		// *******************************************************************
		// Send FIFO Command to Game Zone.
		SOLMEZA_GlobalProcess.SetFifoScene(1, 1);
		SOLMEZA_GlobalProcess.SetFifoScene(2, 1);
		// *******************************************************************
	}

	private void checkConnectState()
	{
		SOLMEZA_GameFifo.SendMsg("UserInfo2");
		SOLMEZA_GameFifo.SendMsg("GetDevList");
	}

	private void checkCopyRight()
	{
		SOLMEZA_GameFifo.SendMsg("License");
	}
}
