/*
 * Holds four static text fields shared across the program, each starting as an empty string.
 */
using UnityEngine;

public class SOLMEZA_DataFile : MonoBehaviour {
	public static string		g_CharacterDataTxt		= string.Empty;
	public static string		g_MasterLevelTxt		= string.Empty;
	public static string		g_ActionDataTxt		= string.Empty;
	public static string		g_ItemDataTxt		= string.Empty;
	
}
