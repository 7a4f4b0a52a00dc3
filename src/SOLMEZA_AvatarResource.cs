/*
 * Builds name lookups for avatar materials and mask objects in Awake, which getMaterialByName and
 * getMaskByName then read, returning null for unknown names.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_AvatarResource : MonoBehaviour {

	public static GameObject g_AvatarResourceObj = null;

	public Material[] AvatarMaterialList;
	public GameObject[] AvatarMaskList;

	private Hashtable MaterialTable = new Hashtable();
	private Hashtable MaskTable = new Hashtable();

	void Awake()
	{
		MaterialTable.Clear();
		foreach ( Material texture in AvatarMaterialList )
		{
			// Add throws if two assets in a list share a name.
			MaterialTable.Add( texture.name, texture );
		}

		MaskTable.Clear();
		foreach ( GameObject texture in AvatarMaskList )
		{
			MaskTable.Add( texture.name, texture );
		}
	}

	public Material getMaterialByName( string name )
	{
		if ( MaterialTable.Contains( name ) )
		{
			return ( Material )MaterialTable[name];
		}
		return null;
	}

	public GameObject getMaskByName( string name )
	{
		if ( MaskTable.Contains( name ) )
		{
			return ( GameObject )MaskTable[name];
		}
		return null;
	}
}
