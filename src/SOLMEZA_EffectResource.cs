/*
 * In Awake, indexes the EffectList prefabs by object name, so getEffectByName returns the prefab
 * for a name, or null when none matches.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_EffectResource : MonoBehaviour {

	public static GameObject g_EffectResourceObj = null;

	public GameObject[] EffectList;

	private Hashtable EffectTable = new Hashtable();

	void Awake()
	{
		EffectTable.Clear();
		foreach ( GameObject effect in EffectList )
		{
			// Two effects with the same name make Hashtable.Add throw, which stops the indexing.
			EffectTable.Add( effect.name, effect );
		}
	}

	public GameObject getEffectByName( string name )
	{
		if ( EffectTable.Contains( name ) )
		{
			return ( GameObject )EffectTable[name];
		}
		return null;
	}
}
