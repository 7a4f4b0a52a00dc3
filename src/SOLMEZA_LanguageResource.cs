/*
 * In Awake, indexes the TextureList textures by asset name, so getTextureByName returns the
 * texture for a name, or null when none matches.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_LanguageResource : MonoBehaviour {

	public static GameObject g_LanguageResourceObj = null;

	public Texture2D[] TextureList;

	private Hashtable TextureTable = new Hashtable();

	void Awake()
	{
		TextureTable.Clear();
		foreach ( Texture2D texture in TextureList )
		{
			// Two textures with the same name make Hashtable.Add throw, which stops the indexing.
			TextureTable.Add( texture.name, texture );
		}
	}

	public Texture2D getTextureByName( string name )
	{
		if ( TextureTable.Contains( name ) )
		{
			return ( Texture2D )TextureTable[name];
		}
		return null;
	}
}
