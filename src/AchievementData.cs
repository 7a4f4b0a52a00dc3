/// <summary>
/// 一個成就：名稱、累計次數、是否已達成。
/// </summary>
public class AchievementData
{
	public string Name;
	public int Count;
	public bool Reached;

	/// <summary>
	/// Count starts at 0 and Reached at false; AchievementManager sets both.
	/// </summary>
	public AchievementData(string name)
	{
		Name = name;
	}
}
