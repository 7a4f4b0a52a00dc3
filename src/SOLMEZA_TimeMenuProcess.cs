/*
 * Shows a four-part timer. Awake finds four planes and hides the tree except the root, and
 * setTimeMenu gives each plane a texture from timeTexture by index.
 */
using UnityEngine;
public class SOLMEZA_TimeMenuProcess : MonoBehaviour {
	public Texture[] timeTexture;
	private GameObject timeMenu1;
	private GameObject timeMenu2;
	private GameObject timeMenu3;
	private GameObject timeMenu4;
	
	void Awake () {
		timeMenu1 = transform.Find("Ak_Timer_Plane1").gameObject;
		timeMenu2 = transform.Find("Ak_Timer_Plane2").gameObject;
		// The planes named 4 and 5 fill the third and fourth slots.
		timeMenu3 = transform.Find("Ak_Timer_Plane4").gameObject;
		timeMenu4 = transform.Find("Ak_Timer_Plane5").gameObject;
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	private void setTimeMenuActive(bool active) {
		gameObject.SetActiveRecursively(active);
	}
	/// <summary>
	/// Each argument indexes timeTexture directly and must be within its bounds, e.g. 1, 2, 0, 5
	/// shows textures 1, 2, 0 and 5 from left slot to right.
	/// </summary>
	public void setTimeMenu(int time1, int time2, int time3, int time4) {
		timeMenu1.renderer.material.mainTexture = timeTexture[time1];
		timeMenu2.renderer.material.mainTexture = timeTexture[time2];
		timeMenu3.renderer.material.mainTexture = timeTexture[time3];
		timeMenu4.renderer.material.mainTexture = timeTexture[time4];
	}
}
