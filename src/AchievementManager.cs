/*
 * Keeps a list of named achievement counters, saved in PlayerPrefs as one newline-joined name list
 * plus one integer key per name. The static constructor runs Load before any static member is
 * first used, so the list is filled from storage before the first AddVarCount or Find. AddVarCount
 * finds or creates an entry, adds to its count, marks it reached the first time the count turns
 * positive, queues it in g_NewReached for MAchivementUIManager, and then saves every entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 成就記錄。遊戲在條件達成時以成就名稱呼叫 AddVarCount (例如防禦五次時為 "Defense5")，
/// 第一次計數即達成。記錄存於 PlayerPrefs，下次執行時仍在。
/// </summary>
public class AchievementManager
{
	/// <summary>
	/// Becomes true only after Load has read every stored name.
	/// </summary>
	public static bool mINitOK = false;

	public static List<AchievementData> g_Achievements = new List<AchievementData>();
	public static List<AchievementData> g_NewReached = new List<AchievementData>();

	private const string NAMES_KEY = "Achievement_Names";
	private const string COUNT_KEY = "Achievement_Count_";

	static AchievementManager()
	{
		Load();
	}

	/// <summary>
	/// 從 PlayerPrefs 讀入記錄。
	/// </summary>
	public static void Load()
	{
		// Reloading also drops any reached entries not yet taken from g_NewReached.
		g_Achievements.Clear();
		g_NewReached.Clear();
		string names = PlayerPrefs.GetString(NAMES_KEY, string.Empty);
		// With nothing stored, the default splits into a single empty entry; empty entries, also
		// from doubled separators, are skipped.
		foreach (string name in names.Split('\n'))
		{
			if (name == string.Empty)
			{
				continue;
			}
			AchievementData data = new AchievementData(name);
			data.Count = PlayerPrefs.GetInt(COUNT_KEY + name, 0);
			// No reached flag is stored, so it is derived again: a saved count of 0 or less loads
			// as not reached.
			data.Reached = data.Count > 0;
			g_Achievements.Add(data);
		}
		mINitOK = true;
	}

	public static AchievementData Find(string name)
	{
		foreach (AchievementData data in g_Achievements)
		{
			if (data.Name == name)
			{
				return data;
			}
		}
		return null;
	}

	public static void AddVarCount(string name, int count)
	{
		AchievementData data = Find(name);
		if (data == null)
		{
			data = new AchievementData(name);
			g_Achievements.Add(data);
		}
		data.Count += count;
		// A negative step keeps it unreached; for example, -1 and then +2 gives a count of 1 and
		// reaches it on the second call.
		if (!data.Reached && data.Count > 0)
		{
			data.Reached = true;
			g_NewReached.Add(data);
		}
		Save();
	}

	/// <summary>
	/// 離開時保存記錄。
	/// </summary>
	public static void ExitGame()
	{
		Save();
	}

	/// <summary>
	/// Every call rewrites the count of every entry and the whole name list.
	/// </summary>
	private static void Save()
	{
		List<string> names = new List<string>();
		foreach (AchievementData data in g_Achievements)
		{
			names.Add(data.Name);
			PlayerPrefs.SetInt(COUNT_KEY + data.Name, data.Count);
		}
		PlayerPrefs.SetString(NAMES_KEY, string.Join("\n", names.ToArray()));
	}
}
