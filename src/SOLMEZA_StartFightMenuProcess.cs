/*
 * Plays the countdown that ends with a fight banner. Awake sets the localized banner texture and
 * hides the children, playStartFightAnim reveals them and starts the countdown clip on the
 * Ak_countdown_321 child at speed 0.9, and Update polls that child until the clip stops, then
 * hides the whole tree again except the root.
 */
using System;
using UnityEngine;
public class SOLMEZA_StartFightMenuProcess : MonoBehaviour {
	private String curAnimName = String.Empty;
	private Transform curAnimMenu;
	private float curAnimTime = 0;
	private float menuAnimSpeed = 0.9f;
	
	void Awake () {
		transform.Find("Ak_countdown_321/Ak_text_Fight").renderer.material.mainTexture = SOLMEZA_GUIProcess.GetLanguagePicture("Ak_GameplayText_Fight");
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void playStartFightAnim() {
		gameObject.SetActiveRecursively(true);
		// The clip is looked up on the child, so curAnimMenu points to the child, while the hide
		// step in updateUIAnim still acts on this object's whole tree.
		playMenuAnim(transform.Find("Ak_countdown_321"), "Ak_gameplay_countdown321", menuAnimSpeed, false, WrapMode.Once);
	}
	void Update () {
		if (curAnimName != String.Empty) {
			updateUIAnim();
			return;
		}
	}
	
	private void updateUIAnim() {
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
				animState.time = 0;
			}
			float absSpeed = Mathf.Abs(animState.speed);
			curAnimMenu = menu;
			curAnimName = animName;
			// At speed 0.9, a 3 s clip gives an expected time of about 3.33 s.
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
