/*
 * Dresses a character by swapping materials on its main mesh and attaching a mask object, with
 * each part chosen by an index. Indices are formatted as three digits and appended to avatarName
 * and a part word to form the resource names. The material slots are 0 for the face or hair, 1 for
 * shoes, 2 for hands, 3 for feet and 4 for the body. buildPlayer applies all six parts at once and
 * stores them. changePart swaps a single part only when its stored index changes. Update lets
 * arrow keys step through parts and indices through changePart.
 */
using UnityEngine;

public class SOLMEZA_PlayerAvatar : MonoBehaviour 
{	
	/// <summary>
	/// Prefix of every resource name; the value "Actor03" sends the face material only to
	/// specialHair.
	/// </summary>
	public string avatarName = string.Empty;
	
	public Transform mainMeshNode = null;
	public Transform[] specialHair = null;
	
	public Transform maskNode = null;
	
	/// <summary>
	/// Indexed by SOLMEZA_AvatarPart; only the first six slots are used.
	/// </summary>
	private int[] mAvatarArray = new int[10];
	/// <summary>
	/// Current mask instance; changeMask destroys it before making another.
	/// </summary>
	private GameObject mMaskOject = null;
	/// <summary>
	/// Debug cycling state: the number of choices for the selected part, the part index from 0 to
	/// 5, and its current choice.
	/// </summary>
	private int debugLength = 6;
	private int debugPart = 0;

	private int debugIndex = 0;
	
	void Start () {
		// On a dedicated server the main mesh is hidden.
		if(Game_CommonDefine.g_DedicatedServer)
			mainMeshNode.renderer.enabled = false;
	}
	
	public void buildPlayer(int[] array) {
		if(!SOLMEZA_GlobalProcess.g_UseAvater)
		{
			return;
		}
		
		// Only the first six entries are applied.
		int size = 6;
		if(array.Length < size)
		{
			size = array.Length;
			Debug.LogError("Error buildPlayer : " + array);
		}
		
		//如果全都为0则不执行
		bool isOriginal = true;
		// The whole array is scanned; an array of only zeros, or an empty array, changes nothing
		// and stores nothing.
		for(int i=0;i<array.Length;i++)
		{
			if(array[i] != 0)
			{
				isOriginal = false;
				break;
			}
		}
		if(isOriginal)
		{
			return;
		}
		// Kept so changePart and getAvatarIndex see the built indices.
		for(int i=0;i<size;i++)
		{
			mAvatarArray[i] = array[i];
		}
		
		// renderer.materials returns a copy, so the edited array is written back afterwards.
		Material[] materials = mainMeshNode.renderer.materials;
		//Face
		if(avatarName != "Actor03")
		{
			materials[0] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Face_" + getIndexString(array[0]));
			foreach(Transform specialNode in specialHair)
			{
				specialNode.renderer.material = materials[0];
			}
		}
		else
		{
			// For Actor03, slot 0 of the main mesh is left alone and only the specialHair nodes
			// get the face material.
			foreach(Transform specialNode in specialHair)
			{
				specialNode.renderer.material = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Face_" + getIndexString(array[0]));
			}
		}
		//Body
		materials[4] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Body_" + getIndexString(array[1]));
		//Hand
		materials[2] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Hand_" + getIndexString(array[2]));
		//Foot
		materials[3] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Foot_" + getIndexString(array[3]));
		//Shoes
		materials[1] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Shoes_" + getIndexString(array[4]));
		mainMeshNode.renderer.materials = materials;
		
		// Entry 5 picks the mask, where 0 becomes "000" and removes it.
		changeMask(getIndexString(array[5]));
	}
	
	public int getAvatarIndex(SOLMEZA_AvatarPart part)
	{
		// Returns 0 for every part before a build has stored any indices.
		return mAvatarArray[(int)part];
	}
	
	public void changePart(SOLMEZA_AvatarPart part,int index)
	{
		if(!SOLMEZA_GlobalProcess.g_UseAvater)
		{
			return;
		}
		
		// Since the stored indices start at 0, asking for index 0 on any part before a build does
		// nothing.
		if(index == mAvatarArray[(int)part])
		{
			return;
		}
		mAvatarArray[(int)part] = index;
		
		string indexStr = getIndexString(index);
		Material[] materials = null;

		switch (part) {
		// Hair uses the face materials, the same resource as slot 0 in buildPlayer.
		case SOLMEZA_AvatarPart.Hair:
			changeHair(indexStr);
			break;
		case SOLMEZA_AvatarPart.Body:
			materials = mainMeshNode.renderer.materials;
			materials[4] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Body_" + indexStr);
			mainMeshNode.renderer.materials = materials;
			break;
		case SOLMEZA_AvatarPart.Hand:
			materials = mainMeshNode.renderer.materials;
			materials[2] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Hand_" + indexStr);
			mainMeshNode.renderer.materials = materials;
			break;
		case SOLMEZA_AvatarPart.Foot:
			materials = mainMeshNode.renderer.materials;
			materials[3] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Foot_" + indexStr);
			mainMeshNode.renderer.materials = materials;
			break;
		case SOLMEZA_AvatarPart.Shoes:
			materials = mainMeshNode.renderer.materials;
			materials[1] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Shoes_" + indexStr);
			mainMeshNode.renderer.materials = materials;
			break;
		case SOLMEZA_AvatarPart.Mask:
			changeMask(indexStr);
			break;
		}
	}
	
	private string getIndexString(int index)
	{
		// Pads to three digits: 7 gives "007", 42 gives "042", and 123 stays "123".
		string indexStr = "000";
		if(index < 10)
		{
			indexStr = "00"+index.ToString();
		}
		else if(index < 100)
		{
			indexStr = "0"+index.ToString();
		}
		else
		{
			indexStr = index.ToString();
		}
		return indexStr;
	}
	
	private void changeHair(string indexStr)
	{
		if(avatarName != "Actor03")
		{
			Material[] materials = mainMeshNode.renderer.materials;
			materials[0] = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Face_" + indexStr);
			foreach(Transform specialNode in specialHair)
			{
				specialNode.renderer.material = materials[0];
			}
			
			mainMeshNode.renderer.materials = materials;
		}
		else
		{
			foreach(Transform specialNode in specialHair)
			{
				specialNode.renderer.material = SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaterialByName(avatarName + "_Face_" + indexStr);
			}
		}
	}
	
	private void changeMask(string indexStr)
	{
		if(mMaskOject)
		{
			Destroy(mMaskOject);
			mMaskOject = null;
		}
		
		// "000" means no mask, so the old one is removed and nothing replaces it.
		if(indexStr == "000")
		{
			return;
		}
		
		// The new mask is parented under maskNode at zero local offset and rotation, with shadows
		// off.
		mMaskOject = Instantiate(SOLMEZA_AvatarResource.g_AvatarResourceObj.GetComponent<SOLMEZA_AvatarResource>().getMaskByName(avatarName + "_Eobj_" + indexStr)) as GameObject;
		mMaskOject.transform.parent = maskNode;
		mMaskOject.transform.localPosition = Vector3.zero;
		mMaskOject.transform.localRotation = Quaternion.identity;
		mMaskOject.renderer.castShadows = false;
		mMaskOject.renderer.receiveShadows = false;
	}
	
	void Update () {
		if(!SOLMEZA_GlobalProcess.g_UseAvater)
		{
			return;
		}
		
		// Up and Down step through parts 0 to 5 with wraparound and load that part's stored index.
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			debugPart--;
			if(debugPart < 0)
			{
				debugPart = 5;
			}
			debugIndex = mAvatarArray[debugPart];
			
			// Number of choices: 6 for hair, 28 for masks and 4 for the other parts.
			if(debugPart == (int)SOLMEZA_AvatarPart.Hair)
			{
				debugLength = 6;
			}
			else if(debugPart == (int)SOLMEZA_AvatarPart.Mask)
			{
				debugLength = 28;
			}
			else
			{
				debugLength = 4;
			}
		}
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			debugPart++;
			if(debugPart > 5)
			{
				debugPart = 0;
			}
			debugIndex = mAvatarArray[debugPart];
			
			if(debugPart == (int)SOLMEZA_AvatarPart.Hair)
			{
				debugLength = 6;
			}
			else if(debugPart == (int)SOLMEZA_AvatarPart.Mask)
			{
				debugLength = 28;
			}
			else
			{
				debugLength = 4;
			}			
		}
		
		// Left and Right wrap within the choice count; for a mask at 0, Left gives 27 and loads
		// "_Eobj_027".
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			debugIndex--;
			if(debugIndex < 0)
			{
				debugIndex = debugLength - 1;
			}
			changePart((SOLMEZA_AvatarPart)debugPart,debugIndex);
		}
		
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			debugIndex++;
			if(debugIndex > (debugLength-1))
			{
				debugIndex = 0;
			}
			changePart((SOLMEZA_AvatarPart)debugPart,debugIndex);
		}
	}
}
