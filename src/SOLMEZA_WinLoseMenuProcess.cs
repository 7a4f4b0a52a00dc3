/*
 * Plays a one-shot win, lose or timeout banner. showResultAnim picks a localized texture and a
 * sound from a result code for the Ak_WinLose child, shows the tree and starts a clip on the root
 * at speed 1.2; Update polls until the clip stops, then hides the children, and from then on
 * isWinLoseAnimEnd returns true. A non-empty curAnimName is the shared flag meaning a clip is
 * playing.
 */
using System;
using UnityEngine;
public class SOLMEZA_WinLoseMenuProcess : MonoBehaviour {
	private String curAnimName = String.Empty;
	private GameObject resultMenu;
	private Transform curAnimMenu;
	private float curAnimTime = 0;
	private float menuAnimSpeed = 1.2f;
	
	void Awake () {
		resultMenu = transform.Find("Ak_WinLose").gameObject;
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	/// <summary>
	/// Codes 1 to 7 each set a texture, and every code except 7 also plays a sound; any other code
	/// keeps the last texture but still plays the clip.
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
		// The texture is set before the tree is shown, so the first visible frame already has the
		// new result.
		gameObject.SetActiveRecursively(true);
		playMenuAnim(transform, "Ak_gameplay_countdown1-10", menuAnimSpeed, false, WrapMode.Once);		
	}
	public bool isWinLoseAnimEnd() {
		// True only when no clip is tracked: before the first play, after updateUIAnim clears the
		// state, or when no clip was found.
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
		// Polling IsPlaying means the banner closes on the first frame after the clip stops.
		if (curAnimMenu.animation.IsPlaying(curAnimName) == false) {
			curAnimName = String.Empty;
			curAnimTime = 0;
			curAnimMenu = null;
			gameObject.SetActiveRecursively(false);
			gameObject.active = true;
		}
	}
	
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
				// Forward playback starts 0.1 s into the clip, yet the expected time below still
				// uses the full length: a 2 s clip at speed 1.2 gives about 1.67 s.
				animState.time = 0.1f;
			}
			float absSpeed = Mathf.Abs(animState.speed);
			curAnimMenu = menu;
			curAnimName = animName;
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
