/*
 * Shows an eight-step training tracker and a result popup. Awake gathers eight step markers and
 * eight step labels by numbered name, plus an enlarged marker and a result banner.
 * notifyStepChange moves the enlarged marker onto the current step, hides that step's small marker
 * and whitens its label, and notifyTrainResult reveals the banner text and plays its pop clip.
 */
using System;
using System.Collections;
using UnityEngine;
public class SOLMEZA_TrainMenuProcess : MonoBehaviour {
	public Texture2D[] TrainStepTextureWhite;
	public Texture2D[] TrainTextureList;
	private ArrayList trainStepList = new ArrayList();
	private ArrayList trainStepList2 = new ArrayList();
	private Transform trainStepMainObj;
	private Transform trainStepRenderObj;
	private Transform trainResultObj;
	
	void Awake () {
		trainStepMainObj = transform.Find("Ak_Stepnumber_enlarge");
		trainStepRenderObj = trainStepMainObj.Find("Ak_trainingstep_1");
		trainResultObj = transform.Find("Ak_Training_Great");
		trainResultObj.transform.Find("Ak_text_great_tw").renderer.enabled = false;
		
		trainStepList.Clear();
		// Names count from 1 while list indices count from 0, so step 3 is stored at index 2.
		for (int i = 1; i <= 8; ++i) {
			trainStepList.Add(transform.Find("Ak_trainingstep_" + i));
			trainStepList2.Add(transform.Find("Ak_text_step_" + i));
		}
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void setTrainMenuActive(bool active) {
		gameObject.SetActiveRecursively(active);
	}
	private void notifyStepChange(int step) {
		// Steps outside 1 to 8 are ignored.
		if (step < 1 || step > 8) {
			return;
		}
		Transform obj = null;
		Transform obj2 = null;
		// Every marker is shown first, so only the current step's marker stays hidden behind the
		// enlarged copy; labels are never reset, so earlier steps keep the white texture.
		for (int i = 0; i < 8; ++i) {
			obj = (Transform)trainStepList[i];
			obj.renderer.enabled = true;
		}
		obj2 = (Transform)trainStepList2[step - 1];
		Debug.Log("trans2[" + step + "]: " + obj2.gameObject.name);
		// Only TrainStepTextureWhite[0] is used, while TrainTextureList needs eight entries, one
		// per step.
		obj2.renderer.material.mainTexture = TrainStepTextureWhite[0];
		obj2.renderer.enabled = true;
		obj = (Transform)trainStepList[step - 1];
		obj.renderer.material.mainTexture = TrainTextureList[step - 1];
		obj.renderer.enabled = false;
		trainStepMainObj.position = obj.position;
		trainStepRenderObj.renderer.material.mainTexture = TrainTextureList[step - 1];
	}
	
	private void notifyTrainResult(bool ok) {
		// Nothing here hides this text again after the pop clip ends.
		trainResultObj.transform.Find("Ak_text_great_tw").renderer.enabled = true;
		playMenuAnim(trainResultObj, "Ak_Training_Pop", 1f, WrapMode.Once);
	}
	
	private void playMenuAnim(Transform menu, String animName, float speed, WrapMode mode) {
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
			menu.animation.Play(animName);
		}
		else {
			Debug.Log("Can not found anim: " + animName);
		}
	}
}
