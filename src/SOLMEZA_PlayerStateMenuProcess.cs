/*
 * Shows each player's status icons during a fight. Awake collects five icon transforms per side in
 * a fixed order, and Update polls each player's special states about five times a second,
 * switching each icon's renderer on or off to match. A list position is the state index passed to
 * getSpecialState, so both lists must keep the same order of states.
 */
using System.Collections;
using UnityEngine;
public class SOLMEZA_PlayerStateMenuProcess : MonoBehaviour {
	private float lastTime;
	private ArrayList player1StateList = new ArrayList();
	private ArrayList player2StateList = new ArrayList();
	
	void Awake () {
		player1StateList.Add(transform.Find("ak_playerstatus_defenceblocked"));
		player1StateList.Add(transform.Find("ak_playerstatus_speedblocked"));
		player1StateList.Add(transform.Find("ak_playerstatus_hploss"));
		player1StateList.Add(transform.Find("ak_playerstatus_stloss"));
		player1StateList.Add(transform.Find("ak_playerstatus_stblocked"));
		player2StateList.Add(transform.Find("ak_playerstatus_defenceblocked_right"));
		player2StateList.Add(transform.Find("ak_playerstatus_spblocked_right"));
		player2StateList.Add(transform.Find("ak_playerstatus_hploss_right"));
		player2StateList.Add(transform.Find("ak_playerstatus_stloss_right"));
		player2StateList.Add(transform.Find("ak_playerstatus_stblocked_right"));
		// Turning off the whole tree and then turning the root back on hides every child while
		// keeping this component's Update running.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void setPlayerStateMenuActive(bool active) {
		gameObject.SetActiveRecursively(active);
	}
	private void clearPlayerState() {
		Transform obj = null;
		// The loops assume exactly five entries per list, as filled in Awake; Transform.Find
		// returns null for a name it cannot find, and such an entry would fail here.
		for (int i = 0; i < 5; i++) {
			obj = (Transform)player1StateList[i];
			obj.renderer.enabled = false;
		}
		for (int i = 0; i < 5; i++) {
			obj = (Transform)player2StateList[i];
			obj.renderer.enabled = false;
		}
	}
	
	void Update() {
		// Outside the Fight and Fall steps, the icons keep whatever state they last had.
		if (SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fight && SOLMEZA_GameProcess.GameStep != SOLMEZA_GameState.Fall) {
			return;
		}
		float nowTime = Time.time;
		// With lastTime starting at 0, the first refresh waits until Time.time passes 0.2; after
		// that there is at most one refresh per 0.2 s, e.g. a refresh at 1.00 and the next on the
		// first frame after 1.20.
		if (nowTime > lastTime + 0.2f) {
			lastTime = nowTime;
			Transform obj = null;
			for (int i = 0; i < 5; i++) {
				obj = (Transform)player1StateList[i];
				obj.renderer.enabled = SOLMEZA_GameProcess.player1Process.getSpecialState(i);
			}
			for (int i = 0; i < 5; i++) {
				obj = (Transform)player2StateList[i];
				obj.renderer.enabled = SOLMEZA_GameProcess.player2Process.getSpecialState(i);
			}
		}
	}
}
