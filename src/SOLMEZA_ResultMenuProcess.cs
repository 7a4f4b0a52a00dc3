/*
 * Plays a one-shot result banner. showResultAnim picks a localized texture and a sound from a
 * result code, shows the hierarchy and starts a clip on the root; Update then polls until the clip
 * stops, hides the children again, and from then on isResultAnimEnd reports true. A non-empty
 * curAnimName is the shared flag meaning a banner is playing.
 */
using System;
using UnityEngine;
public class SOLMEZA_ResultMenuProcess : MonoBehaviour {
	private String curAnimName = String.Empty;
	private GameObject resultMenu;
	private Transform curAnimMenu;
	private float curAnimTime = 0;
	private float menuAnimSpeed = 1f;
	
	void Awake () {
		resultMenu = transform.Find("Ak_text_timeup_tw").gameObject;
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	/// <summary>
	/// Codes 1 to 7 each set a texture, and every code except 7 also plays a sound; any other code
	/// keeps the previous texture but still shows and animates the banner.
	/// </summary>
	private void showResultAnim(int result) {
		if (result == 1) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_TimeUp");
			SOLMEZA_SoundProcess.PlaySound("round_start");
		}
		else if (result == 2) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_KO");
			SOLMEZA_SoundProcess.PlaySound("ko");
		}
		else if (result == 3) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_YouWin");
			SOLMEZA_SoundProcess.PlaySound("win");
		}
		else if (result == 4) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_YouLose");
			SOLMEZA_SoundProcess.PlaySound("lose");
		}
		else if (result == 5) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_1PWin");
			SOLMEZA_SoundProcess.PlaySound("win");
		}
		else if (result == 6) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_2PWin");
			SOLMEZA_SoundProcess.PlaySound("win");
		}
		else if (result == 7) {
			resultMenu.renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_Draw");
		}
		gameObject.SetActiveRecursively(true);
		playMenuAnim(transform, "Ak_Gameplay_timeup", menuAnimSpeed, false, WrapMode.Once);
	}
	public bool isResultAnimEnd() {
		// True only when no clip is tracked, that is before the first play, after updateUIAnim has
		// cleared the state, or when playMenuAnim found no clip.
		if (curAnimName != String.Empty) {
			return false;
		}
		return true;
	}
	void Update () {
		if (curAnimName != String.Empty) {
			updateUIAnim();
			return;
		}
	}
	
	private void updateUIAnim() {
		// The end is found by polling IsPlaying rather than by curAnimTime, so the banner closes
		// on the first frame after the clip stops.
		if (curAnimMenu.animation.IsPlaying(curAnimName) == false) {
			curAnimName = String.Empty;
			curAnimTime = 0;
			curAnimMenu = null;
			gameObject.SetActiveRecursively(false);
			gameObject.active = true;
		}
	}
	
	/// <summary>
	/// Starts animName on menu at the given speed, rewinding to 0 for a positive speed or to the
	/// clip's end for a negative one, while mid jumps to the halfway point; a zero speed or a
	/// missing clip leaves nothing tracked.
	/// </summary>
	private void playMenuAnim(Transform menu, String animName, float speed, bool mid, WrapMode mode) {
		if (speed == 0) {
			return;
		}
		AnimationState animState = menu.animation[animName];
		if (animState) {
			animState.speed = speed;
			animState.wrapMode = mode;
			if (speed < 0) {
				animState.time = animState.length;
			}
			else {
				animState.time = 0;
			}
			float absSpeed = Mathf.Abs(animState.speed);
			curAnimMenu = menu;
			curAnimName = animName;
			// This is the expected playing time in seconds: a 2 s clip at speed 1 gives 2, or 1
			// when mid is set.
			curAnimTime = animState.length / absSpeed;
			if (mid) {
				animState.time = animState.length / 2;
				curAnimTime /= 2;
			}
			menu.animation.Play(animName);
		}
		else {
			Debug.Log("Can not found anim: " + animName);
		}
	}
}
