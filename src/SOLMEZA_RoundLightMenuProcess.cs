/*
 * Shows up to three round lights per side. Awake collects them, paints every child renderer with
 * the first material and hides the second and third pairs depending on the round count; addLight
 * then switches the next light on one side to the second material. Each side has its own counter,
 * so its lights fill from the first upward.
 */
using System.Collections;
using UnityEngine;
public class SOLMEZA_RoundLightMenuProcess : MonoBehaviour {
	public Material[] materialList;
	private int player1Index = 0;
	private int player2Index = 0;
	private ArrayList player1LightList = new ArrayList();
	private ArrayList player2LightList = new ArrayList();
	
	void Awake () {
		player1LightList.Add(transform.Find("Ak_RoundLightLeft_1"));
		player1LightList.Add(transform.Find("Ak_RoundLightLeft_2"));
		player1LightList.Add(transform.Find("Ak_RoundLightLeft_3"));
		player2LightList.Add(transform.Find("Ak_RoundLightRight_1"));
		player2LightList.Add(transform.Find("Ak_RoundLightRight_2"));
		player2LightList.Add(transform.Find("Ak_RoundLightRight_3"));
		// materialList needs at least two entries: index 0 is the unlit look and index 1 is used
		// by addLight.
		foreach (Renderer ren in GetComponentsInChildren<Renderer>()) {
			ren.material = materialList[0];
		}
		// A one-round game shows only the first pair and a three-round game the first two pairs;
		// any other round count keeps all three.
		if (SOLMEZA_GameProcess.GameRound == 1) {
			transform.Find("Ak_RoundLightLeft_2").renderer.enabled = false;
			transform.Find("Ak_RoundLightRight_2").renderer.enabled = false;
			transform.Find("Ak_RoundLightLeft_3").renderer.enabled = false;
			transform.Find("Ak_RoundLightRight_3").renderer.enabled = false;
		}
		else if (SOLMEZA_GameProcess.GameRound == 3) {
			transform.Find("Ak_RoundLightLeft_3").renderer.enabled = false;
			transform.Find("Ak_RoundLightRight_3").renderer.enabled = false;
		}
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void setRoundLightMenuActive(bool active) {
		gameObject.SetActiveRecursively(active);
	}
	private void addLight(bool player1) {
		Transform obj = null;
		if (player1) {
			// Each call moves its side's index forward by one in a three-entry list, so a side can
			// take at most three calls.
			obj = (Transform)player1LightList[player1Index];
			player1Index++;
		}
		else {
			obj = (Transform)player2LightList[player2Index];
			player2Index++;
		}
		obj.renderer.material = materialList[1];
	}
}
