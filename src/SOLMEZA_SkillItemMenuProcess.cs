/*
 * Drives a three-slot skill row and a three-slot item row that slide past each other. Awake loads
 * the textures into a table by name, records each row's authored positions and then swaps the two
 * rows, so items start where skills were placed and skills start where items were. initList and
 * initItemNum set the pictures, item ids and counts, changeSkillItemState toggles which row is
 * shown, and Update slides both rows to their new places. Selection moves are ignored during a
 * slide, and useItem spends from the item row only while that row is shown.
 */
using System;
using System.Collections;
using UnityEngine;
public class SOLMEZA_SkillItemMenuProcess : MonoBehaviour {
	public Texture2D[] TextureResourceList;
	private Hashtable TextureTable = new Hashtable();
	private ArrayList skillList = new ArrayList();
	private ArrayList itemList = new ArrayList();
	private ArrayList skillPosList = new ArrayList();
	private ArrayList itemPosList = new ArrayList();
	private Transform swapButton;
	private bool isShowSkill = false;
	private bool isChanging = false;
	private float changingTime = 0;
	private int itemIndex = 0;
	private int skillIndex = 0;
	private int[] itemNumList = new int[3];
	private int[] itemIndexList = new int[3];
	
	
	void Awake () {
		TextureTable.Clear();
		foreach (Texture2D tex in TextureResourceList) {
			// Hashtable.Add throws on a duplicate key, so two textures with the same name in
			// TextureResourceList stop Awake here.
			TextureTable.Add(tex.name, tex);
		}

		for (int i = 0; i < 3; i++) {
			itemNumList[i] = 0;
			itemIndexList[i] = 0;
		}

		// The lists are filled in reverse name order, so index 0 holds the object named _3;
		// positions are recorded before anything moves.
		skillList.Add(transform.Find("Skills/Skills_3"));
		skillList.Add(transform.Find("Skills/Skills_2"));
		skillList.Add(transform.Find("Skills/Skills_1"));
		skillPosList.Add(transform.Find("Skills/Skills_3").position);
		skillPosList.Add(transform.Find("Skills/Skills_2").position);
		skillPosList.Add(transform.Find("Skills/Skills_1").position);

		itemList.Add(transform.Find("Items/Items_3"));
		itemList.Add(transform.Find("Items/Items_2"));
		itemList.Add(transform.Find("Items/Items_1"));
		itemPosList.Add(transform.Find("Items/Items_3").position);
		itemPosList.Add(transform.Find("Items/Items_2").position);
		itemPosList.Add(transform.Find("Items/Items_1").position);

		swapButton = transform.Find("SkillsItemsSwap_Button");
		
		Transform obj = null;
		// isShowSkill starts false, and this layout matches Update's end state for false: skills
		// at the item positions and items at the skill positions.
		for (int i = 0; i < 3; i++) {
			obj = (Transform)skillList[i];
			obj.position = (Vector3)itemPosList[i];
			obj = (Transform)itemList[i];
			obj.position = (Vector3)skillPosList[i];
		}
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	/// <summary>
	/// Skill ids are only drawn, while item ids are also stored so that useItem can return them; an
	/// id of 0 hides its slot.
	/// </summary>
	public void initList(int s1, int s2, int s3, int i1, int i2, int i3) {
		itemIndexList[0] = i1;
		itemIndexList[1] = i2;
		itemIndexList[2] = i3;
		changePic(0, s1, true);
		changePic(1, s2, true);
		changePic(2, s3, true);
		changePic(0, i1, false);
		changePic(1, i2, false);
		changePic(2, i3, false);
		changeIndex();
	}

	public void initItemNum(int i1, int i2, int i3) {
		itemNumList[0] = i1;
		itemNumList[1] = i2;
		itemNumList[2] = i3;
	}
	
	/// <summary>
	/// The picture name comes from the id: skill id 4 loads Af_Skill_4 and item id 2 loads
	/// Af_Item_2; a name not in the table is logged and a null texture is assigned.
	/// </summary>
	private void changePic(int i, int index, bool skill) {
		Transform obj = null;
		if (skill) {
			obj = (Transform)skillList[i];
		}
		else {
			obj = (Transform)itemList[i];
		}
		// A hidden slot is shown again when it later gets a non-zero index.
		obj.renderer.enabled = true;
		if (index == 0) {
			obj.renderer.enabled = false;
		}
		else if (skill) {
			obj.renderer.material.mainTexture = getTextureByName("Af_Skill_" + index.ToString());
		}
		else {
			obj.renderer.material.mainTexture = getTextureByName("Af_Item_" + index.ToString());
		}
	}
	
	private Texture2D getTextureByName(String name) {
		if (TextureTable.Contains(name)) {
			return (Texture2D)TextureTable[name];
		}
		Debug.Log(name);
		return null;
	}

	private void setSkillItemMenuActive(bool active) {
		gameObject.SetActiveRecursively(active);
	}
	/// <summary>
	/// A toggle during a slide is dropped, not queued; the swap button's clip plays alongside the
	/// slide.
	/// </summary>
	private void changeSkillItemState() {
		if (isChanging) {
			return;
		}
		isShowSkill = !isShowSkill;
		isChanging = true;
		changingTime = 0;
		playMenuAnim(swapButton, "Af_SwapButton", 1f, WrapMode.Once);
	}
	
	/// <summary>
	/// Returns the stored id of the selected item and lowers its count; when the count drops from 1
	/// to 0 the slot is hidden. It returns 0 when skills are shown or the count is already 0, and
	/// the confirm sound plays in every case.
	/// </summary>
	public int useItem() {
		SOLMEZA_SoundProcess.PlaySound("MenuConform");
		if (!isShowSkill && itemNumList[itemIndex] > 0) {
			itemNumList[itemIndex]--;
			if (itemNumList[itemIndex] == 0) {
				changePic(itemIndex, 0, false);
			}
			return itemIndexList[itemIndex];
		}
		return 0;
	}
	/// <summary>
	/// index should be 0 to 2, because useItem reads itemNumList[itemIndex].
	/// </summary>
	private void setSkillItemIndex(int index) {
		if (isChanging) {
			return;
		}
		SOLMEZA_SoundProcess.PlaySound("MenuMove");
		itemIndex = index;
		changeIndex();
	}
	/// <summary>
	/// Steps with wrap-around: from 0 a step of -1 gives 2, and from 2 a step of +1 gives 0; a
	/// larger step jumps to the wrap value instead of taking a modulo, so 1 + 3 gives 0.
	/// </summary>
	private void changeSkillItemIndex(int index) {
		if (isChanging) {
			return;
		}
		SOLMEZA_SoundProcess.PlaySound("MenuMove");
		if (isShowSkill) {
			skillIndex += index;
			if (skillIndex < 0) {
				skillIndex = 2;
			}
			if (skillIndex > 2) {
				skillIndex = 0;
			}
		}
		else {
			itemIndex += index;
			if (itemIndex < 0) {
				itemIndex = 2;
			}
			if (itemIndex > 2) {
				itemIndex = 0;
			}
		}
		changeIndex();
	}
	
	void Update () {
		if (isChanging) {
			// At 4 units per second the slide reaches 1.1 after about 0.275 s, about 17 frames at
			// 60 fps.
			changingTime += Time.deltaTime * 4;
			// A frame that passes 1.1 ends the slide; it is drawn at 1, so the rows land on their
			// targets even when no earlier frame reached 1.
			if (changingTime >= 1.1f) {
				isChanging = false;
				changingTime = 1f;
			}
			int i = 0;
			Transform obj = null;
			// While skills are hidden, the skills move toward the item positions and the items
			// toward the skill positions; the else branch does the reverse. Vector3.Lerp clamps t
			// to 1, so any frame between 1 and 1.1 holds the rows at their targets.
			if (!isShowSkill) {
				for (i = 0; i < 3; i++) {
					obj = (Transform)skillList[i];
					obj.position = Vector3.Lerp((Vector3)skillPosList[i], (Vector3)itemPosList[i], changingTime);
					obj = (Transform)itemList[i];
					obj.position = Vector3.Lerp((Vector3)itemPosList[i], (Vector3)skillPosList[i], changingTime);
				}
			}
			else {
				for (i = 0; i < 3; i++) {
					obj = (Transform)itemList[i];
					obj.position = Vector3.Lerp((Vector3)skillPosList[i], (Vector3)itemPosList[i], changingTime);
					obj = (Transform)skillList[i];
					obj.position = Vector3.Lerp((Vector3)itemPosList[i], (Vector3)skillPosList[i], changingTime);
				}
			}
		}
	}
	/// <summary>
	/// Marks only the selected cell in each row by swapping the texture of its child BG, so every
	/// slot needs a child with that name.
	/// </summary>
	private void changeIndex() {
		int i = 0;
		Transform obj = null;
		for (i = 0; i < 3; i++) {
			obj = (Transform)skillList[i];
			if (i == skillIndex) {
				obj.Find("BG").renderer.material.mainTexture = getTextureByName("Af_Skills_Cube_Selected");
			}
			else {
				obj.Find("BG").renderer.material.mainTexture = getTextureByName("Af_Skills_Cube_Normal");
			}
		}
		for (i = 0; i < 3; i++) {
			obj = (Transform)itemList[i];
			if (i == itemIndex) {
				obj.Find("BG").renderer.material.mainTexture = getTextureByName("Af_Item_Cube_Selected");
			}
			else {
				obj.Find("BG").renderer.material.mainTexture = getTextureByName("Af_Item_Cube_Normal");
			}
		}
	}

	/// <summary>
	/// Unlike the banner menus, this version tracks no state and does not hide anything when the
	/// clip ends.
	/// </summary>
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
