/*
 * A singleton created on demand that shows newly reached achievements one at a time as a banner,
 * plus a paged list, all drawn in OnGUI. GetSingleAchievement moves
 * AchievementManager.g_NewReached into mInfoWait. The head of mInfoWait is drawn while mInfoUI
 * exists, and CleanOneInfoJob drops that head and opens the banner for the next one. mInfoUI and
 * mUI are empty child objects whose existence marks each panel as shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 成就畫面：達成時的提示 (mInfoUI) 與成就列表 (mUI)，顯示時才有物件。
/// </summary>
public class MAchivementUIManager : MonoBehaviour
{
	public const int PAGE_SIZE = 5;

	private static MAchivementUIManager Me = null;

	public GameObject mInfoUI = null;
	public GameObject mUI = null;
	public ArrayList mInfoWait = new ArrayList();
	public int mPage = 0;

	/// <summary>
	/// AddComponent runs Awake at once, which sets Me, so even the first call returns the new
	/// component.
	/// </summary>
	public static MAchivementUIManager Instance()
	{
		if (Me == null)
		{
			GameObject obj = new GameObject("MAchivementUIManager");
			// Keeps the manager and its queued banners across scene loads.
			DontDestroyOnLoad(obj);
			obj.AddComponent<MAchivementUIManager>();
		}
		return Me;
	}

	void Awake()
	{
		Me = this;
	}

	/// <summary>
	/// 把上次之後達成的成就排入 mInfoWait，並顯示第一個。
	/// </summary>
	public static void GetSingleAchievement()
	{
		MAchivementUIManager manager = Instance();
		manager.mInfoWait.AddRange(AchievementManager.g_NewReached);
		AchievementManager.g_NewReached.Clear();
		manager.ShowInfo();
	}

	private void ShowInfo()
	{
		// Only opens the banner when one is queued and none is already open.
		if (mInfoUI == null && mInfoWait.Count > 0)
		{
			mInfoUI = new GameObject("AchievementInfo");
			mInfoUI.transform.parent = transform;
		}
	}

	private void CloseInfo()
	{
		if (mInfoUI != null)
		{
			Destroy(mInfoUI);
			mInfoUI = null;
		}
	}

	public void CleanOneInfoJob()
	{
		if (mInfoWait.Count > 0)
		{
			mInfoWait.RemoveAt(0);
		}
		CloseInfo();
		ShowInfo();
	}

	public void CleanInfoJob()
	{
		mInfoWait.Clear();
		CloseInfo();
	}

	public void OpenListUI()
	{
		if (mUI == null)
		{
			mUI = new GameObject("AchievementList");
			mUI.transform.parent = transform;
		}
		// Opening the list always starts at the first page.
		mPage = 0;
	}

	public void CloseListUI()
	{
		if (mUI != null)
		{
			Destroy(mUI);
			mUI = null;
		}
	}

	public int PageCount()
	{
		// Ceiling division with a minimum of one page: 11 achievements give (11+4)/5 = 3 pages,
		// and 0 give 1.
		return System.Math.Max(1, (AchievementManager.g_Achievements.Count + PAGE_SIZE - 1) / PAGE_SIZE);
	}

	/// <summary>
	/// Clamps the page to the range 0 to PageCount()-1, so a step past either end stops at the
	/// first or last page.
	/// </summary>
	public void ToPageGO(int step)
	{
		mPage += step;
		if (mPage >= PageCount())
		{
			mPage = PageCount() - 1;
		}
		if (mPage < 0)
		{
			mPage = 0;
		}
	}

	void OnGUI()
	{
		GUI.depth = 1;
		// One unit is 1% of the screen height, so the layout scales with the height.
		float unit = Screen.height / 100f;
		if (mInfoUI != null && mInfoWait.Count > 0)
		{
			AchievementData data = (AchievementData)mInfoWait[0];
			GUI.Box(new Rect(Screen.width / 2 - unit * 30, unit * 5, unit * 60, unit * 10), data.Name);
		}
		if (mUI != null)
		{
			GUI.Box(new Rect(Screen.width / 2 - unit * 40, unit * 20, unit * 80, unit * 60), (mPage + 1) + "/" + PageCount());
			for (int i = mPage * PAGE_SIZE; i < AchievementManager.g_Achievements.Count && i < (mPage + 1) * PAGE_SIZE; i++)
			{
				AchievementData data = AchievementManager.g_Achievements[i];
				// i % PAGE_SIZE is the row within the page, placing the rows 28, 38, 48, 58 and 68
				// units down.
				GUI.Label(new Rect(Screen.width / 2 - unit * 35, unit * (28 + (i % PAGE_SIZE) * 10), unit * 70, unit * 8), data.Name + " : " + data.Count);
			}
		}
	}
}
