/*
 * Keeps every debug message in g_Logs, a list that only grows, and echoes each one to the Unity
 * console.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 遊戲的除錯記錄。AddLog 保留訊息，並交給引擎的 Debug.Log。
/// </summary>
public class SOLMEZA_DebugProcess : MonoBehaviour
{
	public static List<string> g_Logs = new List<string>();

	public static void AddLog(string log)
	{
		g_Logs.Add(log);
		Debug.Log(log);
	}
}
