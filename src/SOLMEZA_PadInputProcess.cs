/*
 * Turns touches on one player's half of the screen into fighting commands and sends them by name
 * to the game object given at setup. Awake finds the camera and three touch boards, and
 * initPadInput binds the player id, sets the camera viewport and calls resetMesh to fit the boards
 * to it. Update checks the pause strip every frame and the two pads only while active. A press on
 * a pad stores that finger's id, time and start position. Holds, and releases judged by elapsed
 * time and start-to-end movement, become jab, hook, uppercut, draw-away, provoke or parry
 * messages.
 */
using UnityEngine;

public class SOLMEZA_PadInputProcess : MonoBehaviour 
{
	/// <summary>
	/// Movement threshold in screen pixels for each swipe axis; the tap test compares it with the
	/// squared movement length, so a jab allows about 4.2 pixels of drift (square root of 18).
	/// </summary>
	private const float fingerActionDis = 18.0f;
	/// <summary>
	/// A release counts as a tap or swipe only if it comes within this many seconds of the press.
	/// </summary>
	private const float fingerActionTime = 0.5f;
	/// <summary>
	/// Both pads pressed with start times at most this many seconds apart turns parry on.
	/// </summary>
	private const float fingerDefineTime = 0.3f;
	/// <summary>
	/// Seconds a finger must rest on its pad before provoke messages start.
	/// </summary>
	private const float fingerProvokeTime = 0.6f;
	
	private Transform uiCamera = null;
	
	//UI控件--暂停区域
	private GameObject pauseMenu = null;
	
	//UI控件--右控制区域
	private GameObject boardRightMenu = null;
	
	//UI控件--左控制区域
	private GameObject boardLeftMenu = null;

	//多点触摸
	int leftFingerId = -1;
	/// <summary>
	/// Start time and screen position of the touch that began on the left pad, paired with
	/// leftFingerId, where -1 means no finger; the right-pad trio below works the same way.
	/// </summary>
	float leftFingerTime = 0.0f;
	Vector2 leftFingerPos = Vector2.zero;
	
	int rightFingerId = -1;
	float rightFingerTime = 0.0f;
	Vector2 rightFingerPos = Vector2.zero;
	
	/// <summary>
	/// Prefix of both the receiver method name and every message payload.
	/// </summary>
	private string inputPlayerID = "1P";
	
	private bool isActice = false;
	
	/// <summary>
	/// Receives every pad message through SendMessage, so it needs methods named setPadInputMsg
	/// plus the player id.
	/// </summary>
	private MonoBehaviour gameProcess = null;
	
	void Awake()
	{
		// Each child is looked up by name; if one is absent, Find returns null and the member
		// access on the same line throws.
		uiCamera = transform.Find("PadInputCamera");
		uiCamera.camera.enabled = true;

		pauseMenu = transform.Find("BoardPause").gameObject;
		boardLeftMenu = transform.Find("BoardLeft").gameObject;
		boardRightMenu = transform.Find("BoardRight").gameObject;
	}
	
	public void initPadInput(MonoBehaviour mono, int playID, bool fullScreen, bool active)
	{
		gameProcess = mono;
		// For example, playID 2 gives "2P", so messages go to setPadInputMsg2P with payloads such
		// as "2P_Parry:On".
		inputPlayerID = playID.ToString() + "P";
		
		//触摸区域
		if(!fullScreen)
		{
			// Only a split screen narrows the viewport: "1P" gets the left half and any other id
			// the right half, while fullScreen keeps the camera's current rect.
			if(inputPlayerID == "1P")
			{
				uiCamera.camera.rect = new Rect(0.0f,0.0f,0.5f,1.0f);
			}
			else
			{
				uiCamera.camera.rect = new Rect(0.5f,0.0f,0.5f,1.0f);
			}
		}
		
		// Must follow the rect change, because resetMesh places the boards through this camera's
		// viewport.
		resetMesh();
		isActice = active;
		
		// With colliders off, raycasts pass through the pads; the pause strip's collider is left
		// on and checkPauseInput runs regardless of active.
		boardLeftMenu.collider.enabled = active;
		boardRightMenu.collider.enabled = active;
	}
	
	private void resetMesh()
	{
		//暂停
		Mesh tmp = pauseMenu.GetComponent<MeshFilter>().mesh;
		// Vertices 0 and 1 form the bottom edge and 2 and 3 the top; the z of vertex 0 in world
		// space keeps the quad at its own depth. The pause strip spans viewport x 0.02 to 0.98 and
		// y 0.82 to 1.0.
		Vector3[] vtr = tmp.vertices;
		Vector3 worldPos = pauseMenu.transform.TransformPoint(vtr[0]);
		vtr[0] = pauseMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.02f,0.82f,worldPos.z)));
		vtr[1] = pauseMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.98f,0.82f,worldPos.z)));
		vtr[2] = pauseMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.02f,1.00f,worldPos.z))); 
		vtr[3] = pauseMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.98f,1.00f,worldPos.z)));  
		tmp.vertices = vtr;
		tmp.RecalculateBounds();
		// The collider is added only after the vertices are rewritten, so it takes the reshaped
		// mesh and raycasts hit the new area.
		pauseMenu.transform.gameObject.AddComponent(typeof(MeshCollider));

		//左侧触发
		tmp = boardLeftMenu.GetComponent<MeshFilter>().mesh;
		// Left pad covers viewport x 0.02 to 0.48 and y 0.02 to 0.78, below the pause strip.
		vtr = tmp.vertices;
		worldPos = boardLeftMenu.transform.TransformPoint(vtr[0]);
		vtr[0] = boardLeftMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.02f,0.02f,worldPos.z)));
		vtr[1] = boardLeftMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.48f,0.02f,worldPos.z)));
		vtr[2] = boardLeftMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.02f,0.78f,worldPos.z))); 
		vtr[3] = boardLeftMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.48f,0.78f,worldPos.z)));  
		tmp.vertices = vtr;
		tmp.RecalculateBounds();
		boardLeftMenu.transform.gameObject.AddComponent(typeof(MeshCollider));
		
		//右侧触发
		tmp = boardRightMenu.GetComponent<MeshFilter>().mesh;
		// Right pad mirrors the left one at x 0.52 to 0.98, leaving a gap at the middle.
		vtr = tmp.vertices;
		worldPos = boardRightMenu.transform.TransformPoint(vtr[0]);
		vtr[0] = boardRightMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.52f,0.02f,worldPos.z)));
		vtr[1] = boardRightMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.98f,0.02f,worldPos.z)));
		vtr[2] = boardRightMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.52f,0.78f,worldPos.z))); 
		vtr[3] = boardRightMenu.transform.InverseTransformPoint(uiCamera.camera.ViewportToWorldPoint(new Vector3(0.98f,0.78f,worldPos.z)));  
		tmp.vertices = vtr;
		tmp.RecalculateBounds();
		boardRightMenu.transform.gameObject.AddComponent(typeof(MeshCollider));
	}
	
	private void resetTouch()
	{
		// With both ids at -1, no touch is treated as a pad finger until a new press lands on a
		// pad.
		leftFingerId = -1;
		rightFingerId = -1;
	}
	
	void Update () 
	{
		checkPauseInput();
		if(isActice)
		{
			checkPadInput();
		}
	}

	private void checkPauseInput()
	{
		// The first touch that begins on the pause strip pauses the game and ends the scan for
		// this frame.
		for(int i=0;i<Input.touchCount;i++)
		{
			Ray ray = uiCamera.camera.ScreenPointToRay(Input.GetTouch(i).position);
			RaycastHit hit;
			
			if(Input.GetTouch(i).phase==TouchPhase.Began)
			{
				if(Physics.Raycast(ray,out hit,float.PositiveInfinity))
				{
					if(hit.transform.gameObject==pauseMenu)
					{
						SOLMEZA_GameProcess.PauseGame();
						return;
					}
				}
			}
		}
	}
	
	private void checkPadInput()
	{
		// Moved touches are ignored, so a swipe is judged only on release, from its start and end
		// positions.
		for(int i=0;i<Input.touchCount;i++)
		{
			Ray ray = uiCamera.camera.ScreenPointToRay(Input.GetTouch(i).position);
			RaycastHit hit;
			
			if(Input.GetTouch(i).phase==TouchPhase.Began)
			{
				if(Physics.Raycast(ray,out hit,float.PositiveInfinity))
				{
					if(hit.transform.gameObject==boardLeftMenu)
					{
						// A new press on a pad replaces the stored finger, so the latest press
						// owns that pad.
						leftFingerId = Input.GetTouch(i).fingerId;
						leftFingerTime = Time.time;
						leftFingerPos = Input.GetTouch(i).position;
					}
					else if(hit.transform.gameObject==boardRightMenu)
					{
						rightFingerId = Input.GetTouch(i).fingerId;
						rightFingerTime = Time.time;
						rightFingerPos = Input.GetTouch(i).position;
					}
					
					// Checked on each press that hits any collider, using stored times: left at
					// 10.00 s and right at 10.25 s turns parry on, while right at 10.40 s does
					// not.
					if(leftFingerId != -1 && rightFingerId != -1)
					{
						if(Mathf.Abs(leftFingerTime-rightFingerTime) <= fingerDefineTime)
						{
							gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,inputPlayerID+"_Parry:On");
						}
					}
				}
			}
			else if(Input.GetTouch(i).phase==TouchPhase.Stationary)
			{
				if(Physics.Raycast(ray,out hit,float.PositiveInfinity))
				{
					if(hit.transform.gameObject==boardLeftMenu)
					{
						if(Input.GetTouch(i).fingerId == leftFingerId)
						{
							// Sent on every frame that the same finger stays stationary on its pad
							// after 0.6 s, not just once.
							if(Time.time - leftFingerTime >= fingerProvokeTime)
							{
								gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,inputPlayerID + "_Provoke");
							}
						}
					}
					else if(hit.transform.gameObject==boardRightMenu)
					{
						if(Input.GetTouch(i).fingerId == rightFingerId)
						{
							if(Time.time - rightFingerTime >= fingerProvokeTime)
							{
								gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,inputPlayerID + "_Provoke");
							}
						}
					}
				}
			}
			else if(Input.GetTouch(i).phase==TouchPhase.Ended || Input.GetTouch(i).phase==TouchPhase.Canceled)
			{
				// A pad finger lifted off the pads, or cancelled by the system, also drops the block.
				bool padFinger = Input.GetTouch(i).fingerId == leftFingerId || Input.GetTouch(i).fingerId == rightFingerId;
				// Canceled touches skip classification; only Ended touches are raycast and judged.
				if(Input.GetTouch(i).phase==TouchPhase.Ended && Physics.Raycast(ray,out hit,float.PositiveInfinity))
				{
					Vector2 deltaVtr = Vector2.zero;
					string sendMsg = string.Empty;
					if(hit.transform.gameObject==boardLeftMenu)
					{
						if(Input.GetTouch(i).fingerId == leftFingerId)
						{
							// Judging needs the same finger, released over the pad it pressed,
							// within 0.5 s of the press.
							if((Time.time - leftFingerTime) <= fingerActionTime)
							{
								deltaVtr = Input.GetTouch(i).position - leftFingerPos;
								// Order decides overlaps: tap, then horizontal, then vertical.
								// Delta (2,3) has squared length 13, so jab; (25,30) is a hook
								// because x is tested first; (-5,40) is an uppercut; (-30,0) draws
								// away. A downward swipe matches nothing.
								if(deltaVtr.sqrMagnitude <= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchJab:Left";
								}
								else if(deltaVtr.x >= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchHook:Left";
								}
								else if(deltaVtr.y >= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchUppercut:Left";
								}
								else if(deltaVtr.x <= -fingerActionDis)
								{
									sendMsg = inputPlayerID + "_DrawAway:Left";
								}
								
								if(sendMsg != string.Empty)
								{
									gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,sendMsg);
								}
							}
						}
					}
					else if(hit.transform.gameObject==boardRightMenu)
					{
						if(Input.GetTouch(i).fingerId == rightFingerId)
						{
							if((Time.time - rightFingerTime) <= fingerActionTime)
							{
								deltaVtr = Input.GetTouch(i).position - rightFingerPos;
								// Horizontal directions are mirrored for the right pad: leftward
								// is the hook and rightward draws away.
								if(deltaVtr.sqrMagnitude <= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchJab:Right";
								}
								else if(deltaVtr.x <= -fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchHook:Right";
								}
								else if(deltaVtr.y >= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_PunchUppercut:Right";
								}
								else if(deltaVtr.x >= fingerActionDis)
								{
									sendMsg = inputPlayerID + "_DrawAway:Right";
								}
								
								if(sendMsg != string.Empty)
								{
									gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,sendMsg);
								}
							}
						}
					}
					
					// A release that produced no action ends parry if it landed on a pad or came
					// from a pad finger; a release that did produce an action sends no Parry:Off.
					if(sendMsg == string.Empty)
					{
						if(hit.transform.gameObject==boardLeftMenu || hit.transform.gameObject==boardRightMenu || padFinger)
						{
							gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,inputPlayerID + "_Parry:Off");
						}
					}
				}
				else if(padFinger)
				{
					// Reached for a cancelled touch or a release over no collider; only a stored
					// pad finger ends parry here.
					gameProcess.SendMessage("setPadInputMsg"+inputPlayerID,inputPlayerID + "_Parry:Off");
				}
			}
		}
	}
}
