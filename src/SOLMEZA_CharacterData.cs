using UnityEngine;

public class SOLMEZA_CharacterData : MonoBehaviour
{
	public int EXP;
	public string Name = string.Empty;	               // 玩家名字
	public string PrefabName = string.Empty;            // 使用的角色prefab名
	public bool NPC = true;                 // 是否為NPC
	/// <summary>
	/// Stat defaults come from SOLMEZA_GameData when the component is created; values set in the
	/// Inspector replace them.
	/// </summary>
	public int HP = SOLMEZA_GameData.DefaultHP;             // 生命
	public int SP = SOLMEZA_GameData.DefaultSP;                  // 防禦 or 集氣的上限
	public int ATT = SOLMEZA_GameData.DefaultATT;                 // 攻擊
	public int DEF = SOLMEZA_GameData.DefaultDEF;                // 防禦
	public int SPD = SOLMEZA_GameData.DefaultSPD;                 // 速度
	public int DOD = SOLMEZA_GameData.DefaultDOD;                // 閃避
	public int LIF = SOLMEZA_GameData.DefaultLIF;                 // 生命
	public int REC = SOLMEZA_GameData.DefaultREC;                // 恢復
	public int YUN = SOLMEZA_GameData.DefaultYUN;                     // 運用
	public int DAO = SOLMEZA_GameData.DefaultDAO;                // 導
	public int LVL = 1;
	public int[] MASTER = new int[3];          // 武學練習位置
	/// <summary>
	/// Three slots, each holding one comma-separated pair, all starting as "0,0".
	/// </summary>
	public string[] ITEM = new string[] {"0,0", "0,0", "0,0"};    // 道具, item id , item level
	public int[] SKILL = new int[3];           // 技能學習(可當裝備) 第一項為太極技能
}
