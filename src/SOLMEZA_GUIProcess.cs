/*
 * Caches textures by key in one static table shared by all instances. Plain pictures come from the
 * language resource component; language pictures come from the "Language" resources folder with a
 * suffix for the current language. Awake empties the cache.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_GUIProcess : MonoBehaviour {
	
	private static Hashtable	Pictures	= new Hashtable();
	private static string		sprevKey	= string.Empty;
	// Use this for initialization
	void Awake () {
		Pictures.Clear();
	}
	public static Texture2D GetPicture(string key)
	{
		if(sprevKey != key)
		{
			sprevKey	= key;
		}
		// A texture is fetched only on the first request for a key; later calls return the cached
		// entry, even a null one.
		if(!Pictures.Contains(key))
		{
			Pictures[key]	= SOLMEZA_LanguageResource.g_LanguageResourceObj.GetComponent<SOLMEZA_LanguageResource>().getTextureByName(key);;
		}

		return (Texture2D)Pictures[key];
	}

	public static Texture2D GetLanguagePicture(string key)
	{
		if(SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.CN)
		{
			key	+= "_cn";
		}
		if(SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.TW)
		{
			key	+= "_tw";
		}
		// Each language adds one suffix at most, so in JP "title" loads "Language/title_ja";
		// unlisted languages keep the key unchanged.
		if(SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.EN)
		{
			key	+= "_en";
		}
		else if(SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.JP)
		{
			key	+= "_ja";
		}
		if(!Pictures.Contains(key))
		{
			Pictures[key] = (Texture2D)UnityEngine.Resources.Load("Language/"+key);
		}
		return (Texture2D)Pictures[key];
	}
}
