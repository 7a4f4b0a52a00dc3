/*
 * Shows a round-number banner. playRoundMenu reveals the hierarchy, sets the number texture and
 * starts the clip on the root, and Update polls until the clip stops, then hides the children
 * again while leaving the root active. curAnimName is non-empty exactly while a clip is tracked.
 */
using System;
using UnityEngine;
public class SOLMEZA_RoundMenuProcess : MonoBehaviour {
	public Texture[] numTexture;
	private String curAnimName = String.Empty;
	private GameObject roundNumMenu;
	private Transform curAnimMenu;
	private float curAnimTime = 0;
	private float menuAnimSpeed = 1f;
	
	void Awake () {
		roundNumMenu = transform.Find("Ak_text_roundnumber_1").gameObject;
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void playRoundMenu(int round) {
		gameObject.SetActiveRecursively(true);
		// round counts from 1: round 1 uses numTexture[0], so numTexture needs as many entries as
		// the highest round.
		roundNumMenu.renderer.material.mainTexture = numTexture[round - 1];
		playMenuAnim(transform, "Ak_Gameplay_Rounds", menuAnimSpeed, false, WrapMode.Once);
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
	
	/// <summary>
	/// Positive speed starts the clip at 0 and negative speed at its end; mid halves both the start
	/// position and the expected time, e.g. a 2 s clip at speed 1 gives 1 s.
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
