/*
 * Holds timing for the session in one shared instance: ExecTime and two lists of per-play seconds,
 * one for single play and one for multiplayer. The getters sum or count those lists, and AddLog
 * writes them all as one line of key=value pairs through SOLMEZA_FileManager.WriteLog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 遊戲時間記錄：執行時間、單人與多人遊玩的每場秒數。AddLog 把記錄寫入遊戲的記錄檔。
/// </summary>
public class DYGameLog
{
	public static DYGameLog g_GameLog = new DYGameLog();

	private static string GameID = string.Empty;
	private static string User = string.Empty;

	public int ExecTime = 0;
	public List<int> lstPlayedTime = new List<int>();
	public List<int> lstMultiPlayedTime = new List<int>();

	public static void SetUserInfo(string gameId, string user, string password)
	{
		GameID = gameId;
		User = user;
	}

	/// <summary>
	/// Adds up the seconds in the list; an empty list gives 0.
	/// </summary>
	private static int Total(List<int> times)
	{
		int total = 0;
		foreach (int seconds in times)
		{
			total += seconds;
		}
		return total;
	}

	public int GetPlayedTime()
	{
		return Total(lstPlayedTime);
	}

	public int GetPlayedCount()
	{
		return lstPlayedTime.Count;
	}

	public int GetMultiPlayedTime()
	{
		return Total(lstMultiPlayedTime);
	}

	public int GetMultiPlayedCount()
	{
		return lstMultiPlayedTime.Count;
	}

	/// <summary>
	/// As an iterator, this writes nothing until it is enumerated, for example by StartCoroutine.
	/// The log line is written on the first step, before the single yield.
	/// </summary>
	public static IEnumerator AddLog()
	{
		SOLMEZA_FileManager.WriteLog(" GameID=" + GameID + " User=" + User + " ExecTime=" + g_GameLog.ExecTime
			+ " PlayedTime=" + g_GameLog.GetPlayedTime() + " PlayedCount=" + g_GameLog.GetPlayedCount()
			+ " MultiPlayedTime=" + g_GameLog.GetMultiPlayedTime() + " MultiPlayedCount=" + g_GameLog.GetMultiPlayedCount(), SOLMEZA_LogType.NORMAL);
		yield return null;
	}
}
