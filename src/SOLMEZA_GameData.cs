/*
 * Holds the fighting game's tuning values as static fields and loads them from, and saves them to,
 * line-based text. InitGameData runs the readers in turn: character, action, item and system data,
 * then the forge table. Each reader except ReadSystemData takes its text from a file when
 * SOLMEZA_GlobalProcess.g_IsReadFile is set, and otherwise from an embedded string in
 * SOLMEZA_DataFile. g_MasterLevelTable must be seeded with defaults before ReadMasterLevelData
 * runs, because that reader only overwrites keys that already exist. The Get functions then parse
 * the table's string values on every call.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 游戏数据
/// </summary>
public class SOLMEZA_GameData : MonoBehaviour
{
	//角色数据初始化
    public static int DefaultHP = 8000; //初始生命值
    /// <summary>
    /// Each Default field here is overwritten by ReadCharacterData when the data text has its key.
    /// A value that int.TryParse rejects sets the field to 0, not back to its initializer, because
    /// TryParse writes its out argument even on failure.
    /// </summary>
    public static int DefaultSP = 8000; //初始体力值
    public static int DefaultATT = 100; //初始攻击力
    public static int DefaultDEF = 0; //初始防御力
    public static int DefaultSPD = 100; //初始行动速度
    public static int DefaultDOD = 50; //初始闪避值
    public static int DefaultLIF = 0; //初始生命恢复
    public static int DefaultREC = 20; //初始体力恢复
    public static int DefaultYUN = 2000; //初始运动值
    public static int DefaultDAO = 5000; //初始刀学值

    //系统数据初始化
    public static float SpecialTime = 6;  //绝招特殊状态的持续时间
    /// <summary>
    /// ReadSystemData and WriteSystemData cover SpecialTime through ApPer. A value that doesn't
    /// parse leaves that field at 0.
    /// </summary>
    public static float SpeedDownPer = 0.65f; //绝招特殊状态的缓速的百分比
    public static int SpecialHP = 15;  //绝招特殊状态的连续扣血值
    public static int SpecialSP = 10;  //绝招特殊状态的连续扣体力值
    public static float RoundHpRec = 0.25f; //每回合开始之后恢复的生命最大值
    public static float KoSpRecPer = 0.8f; //击倒站起后,回复的体力百分比
    public static float PantSpPer = 0.25f; //低于体力的多少百分比就开始喘气
    public static float PantSpRecPer = 0.4f; //喘气结束后,回复的体力百分比
    public static float CounterAttack = 1.4f; //反击的攻击力倍数
    public static float BaoAttack = 1.5f; //暴击的攻击力倍数
    public static float ApPer = 0.65f; //AP值增加相对于HP损伤的基础倍率

    /// <summary>
    /// No method in this class loads or saves the fields from here through InjuredDelayTime, so
    /// only their initializers apply within this class.
    /// </summary>
    public static float UniqueSkilPer0 = 0.8f; //获得武功点数的百分比
    public static float UniqueSkilPer1 = 1.1f; //获得武功点数的百分比
    public static float UniqueSkilPer2 = 0.6f; //获得武功点数的百分比
        
    public static float RestoreDelayTime = 0.2f; //特殊状态后恢复到站立状态的间隔时间
    public static float DodgePer = 0.8f; //如果闪躲，为原来的伤害的多少倍

    public static float DodgeAttackPer = 0.9f; //空击停止时间百分比
    public static float BeDodgeAttackPer = 1.2f; //闪到对方停止时间百分比

    public static float AttackDelayTime = 0.05f; //攻击动作延长时间
    public static float DodgeDelayTime = 0.08f; //闪避动作延长时间
    public static float InjuredDelayTime = 0.1f; //受伤停顿延长时间

    //锻造台数据
    public static int g_MaxMasterLevel = 5; //当前能达到的最大级别
    /// <summary>
    /// Keys are action name + stat + level, for example "JabSpeedLevel3", and values are strings
    /// parsed at lookup. With g_MaxMasterLevel 5 it holds 3 actions × 10 stats × 6 levels = 180
    /// entries.
    /// </summary>
    public static Hashtable g_MasterLevelTable = new Hashtable();

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public static void InitGameData()
    {
        //读取角色数据
        ReadCharacterData();

        //读取动作数据
        ReadActionData();

        //读取武装数据
        ReadItemData();

        //读取系统数据
        ReadSystemData();

        //载入锻造台数据
        InitMasterLevelData();
    }

    /// <summary>
    /// 载入锻造台数据
    /// </summary>
    private static void InitMasterLevelData()
    {
        //清空锻造台数据
        g_MasterLevelTable.Clear();
        //添加初始数据
        AddMasterLevelDate("Jab");
        AddMasterLevelDate("Uppercut");
        AddMasterLevelDate("Hook");

        //载入锻造台数据
        ReadMasterLevelData();
    }
    /// <summary>
    /// 添加初始数据
    /// </summary>
    /// <param name="action"></param>
    private static void AddMasterLevelDate(string action)
    {
        // The bound is inclusive, so level g_MaxMasterLevel gets an entry: levels 0 through 5 when
        // the maximum is 5. Hashtable.Add throws on a duplicate key, which is why
        // InitMasterLevelData clears the table before seeding it.
        for (int i = 0; i <= g_MaxMasterLevel; i++)
        {
            // Multiplier stats (speed, SP cost, attack) default to "1.0". Additive stats default
            // to "0.0".
            g_MasterLevelTable.Add(action + "SpeedLevel" + i, "1.0");
            g_MasterLevelTable.Add(action + "ConsumeSPLevel" + i, "1.0");
            g_MasterLevelTable.Add(action + "AttackLevel" + i, "1.0");
            g_MasterLevelTable.Add(action + "DefLevel" + i, "0.0");
            g_MasterLevelTable.Add(action + "MissLevel" + i, "0.0");
            g_MasterLevelTable.Add(action + "PoLevel" + i, "0.0");
            g_MasterLevelTable.Add(action + "BaoLevel" + i, "0.0");
            // Stored as an integer string because GetAttackSP reads it with int.TryParse, which
            // would reject "0.0".
            g_MasterLevelTable.Add(action + "HitSpLevel" + i, "0");
            g_MasterLevelTable.Add(action + "HitYunLevel" + i, "0.0");
            g_MasterLevelTable.Add(action + "HitPoLevel" + i, "0.0");
        }
    }

    /// <summary>
    /// 读取角色数据
    /// </summary>
    public static void ReadCharacterData()
    {
        // The same relative path is used for both reading and writing, so WriteCharacterData
        // produces exactly what this method reads back.
        string FilePath = "Data/SOLMEZA_CharacterData.txt";
        string text = string.Empty;

		// g_IsReadFile picks the file on disk; otherwise the text embedded in SOLMEZA_DataFile is
		// used.
		if (SOLMEZA_GlobalProcess.g_IsReadFile)
			text = SOLMEZA_FileManager.GetTextFromFile (FilePath);
		else
			text = SOLMEZA_DataFile.g_CharacterDataTxt;

        // With no text, every Default field keeps its current value.
        if (text == string.Empty)
            return;

        string[] lines = SOLMEZA_FileManager.GetLines(text);

        for (int i = 0; i < lines.Length; i++)
        {
            // Lines follow the key=value form WriteCharacterData produces. "DefaultHP=9000" gives
            // ss[0] "DefaultHP" and ss[1] "9000". Lines with unknown keys match no branch and are
            // ignored.
            string[] ss = SOLMEZA_FileManager.GetFields(lines[i]);

            if (ss[0] == "DefaultHP")
                int.TryParse(ss[1], out DefaultHP);
            else if (ss[0] == "DefaultSP")
                int.TryParse(ss[1], out DefaultSP);
            else if (ss[0] == "DefaultATT")
                int.TryParse(ss[1], out DefaultATT);
            else if (ss[0] == "DefaultDEF")
                int.TryParse(ss[1], out DefaultDEF);
            else if (ss[0] == "DefaultSPD")
                int.TryParse(ss[1], out DefaultSPD);
            else if (ss[0] == "DefaultDOD")
                int.TryParse(ss[1], out DefaultDOD);
            else if (ss[0] == "DefaultLIF")
                int.TryParse(ss[1], out DefaultLIF);
            else if (ss[0] == "DefaultREC")
                int.TryParse(ss[1], out DefaultREC);
            else if (ss[0] == "DefaultYUN")
                int.TryParse(ss[1], out DefaultYUN);
            else if (ss[0] == "DefaultDAO")
                int.TryParse(ss[1], out DefaultDAO);
        }

    }

    /// <summary>
    /// 保存角色数据
    /// </summary>
    public static void WriteCharacterData()
    {
        // Writes one key=value line per field, using the same key names ReadCharacterData matches,
        // so a saved file reads back to the same values.
        string FilePath = "Data/SOLMEZA_CharacterData.txt";
        string text = string.Empty;

        text +="DefaultHP=" + DefaultHP + "\n";
        text +="DefaultSP=" + DefaultSP + "\n";
        text +="DefaultATT=" + DefaultATT + "\n";
        text +="DefaultDEF=" + DefaultDEF + "\n";
        text +="DefaultSPD=" + DefaultSPD + "\n";
        text +="DefaultDOD=" + DefaultDOD + "\n";
        text +="DefaultLIF=" + DefaultLIF + "\n";
        text +="DefaultREC=" + DefaultREC + "\n";
        text +="DefaultYUN=" + DefaultYUN + "\n";
        text +="DefaultDAO=" + DefaultDAO + "\n";

        SOLMEZA_FileManager.WriteTextToFile(FilePath, text);
    }

    /// <summary>
    /// 读取动作数据
    /// </summary>
    public static void ReadActionData()
    {
        // Blocks have the form: a line with only an animation name, then eight key=value lines for
        // that action.
        string FilePath = "Data/SOLMEZA_ActionData.txt";
        string text = string.Empty;

		if (SOLMEZA_GlobalProcess.g_IsReadFile)
			text = SOLMEZA_FileManager.GetTextFromFile (FilePath);
		else
			text = SOLMEZA_DataFile.g_ActionDataTxt;

        // Empty text leaves every action's values as they were.
        if (text == string.Empty)
            return;

        string[] lines = SOLMEZA_FileManager.GetLines(text);

        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = SOLMEZA_FileManager.GetFields(lines[i]);

            // A line that splits into a single field is treated as a block header. Value lines
            // have two fields and never take this branch.
            if (ss.Length == 1)
            {//动作名称

                string AnimName = ss[0].Trim();

                // A blank header is skipped. The loop then steps through the following lines one
                // at a time, and since they are two-field lines none of them is taken as a header.
                if (AnimName == string.Empty)
                    continue;

				SOLMEZA_PlayerAction action = SOLMEZA_GlobalProcess.GetAction(AnimName);

                // Reads exactly the eight lines after the header. Each line is matched by its key,
                // so their order within the block doesn't matter.
                for (int ii = i + 1; ii < i + 1 + 8; ii++)
                {
                    string[] vv = SOLMEZA_FileManager.GetFields(lines[ii]);

                    if (vv[0] == "PlaySpeed")
                        float.TryParse(vv[1], out action.PlaySpeed);
                    else if (vv[0] == "ConsumeSP")
                        int.TryParse(vv[1], out action.ConsumeSP);
                    else if (vv[0] == "AttPer")
                        float.TryParse(vv[1], out action.AttPer);
                    else if (vv[0] == "DefPer")
                        float.TryParse(vv[1], out action.DefPer);
                    else if (vv[0] == "MissPer")
                        float.TryParse(vv[1], out action.MissPer);
                    else if (vv[0] == "PoPer")
                        float.TryParse(vv[1], out action.PoPer);
                    else if (vv[0] == "BaoPer")
                        float.TryParse(vv[1], out action.BaoPer);
                    else if (vv[0] == "Special")
                        int.TryParse(vv[1], out action.Special);

					// Because this call sits inside the loop, it runs after each value line, eight
					// times per action.
					if(SOLMEZA_GlobalProcess.g_IsEditDevMode)
						action.initEidtValue();
                }

                // Together with the loop's i++, this moves past the block. A header at 0 has
                // values on 1 through 8; i becomes 8 and then 9, the next header.
                i = i + 8;
            }
        }
    }

    /// <summary>
    /// 保存动作数据
    /// </summary>
    public static void WriteActionData()
    {
        // Writes the header-plus-eight-lines layout that ReadActionData expects, one block per
        // saved action.
        string FilePath = "Data/SOLMEZA_ActionData.txt";
        string text = string.Empty;

		foreach (SOLMEZA_PlayerAction action in SOLMEZA_GlobalProcess.g_Actions)
		{
			// Only attack and dodge actions are saved. applyEditValue runs first, so the
			// edited values are what get written.
			if (action.ActionType == (int)eActionStatus.ATTACK || action.ActionType == (int)eActionStatus.DODGE) {

				action.applyEditValue();

				// The header is the bare AnimName. ReadActionData recognises it by its single
				// field and passes it to SOLMEZA_GlobalProcess.GetAction.
				text += action.AnimName + "\n";
				// float.ToString and float.TryParse both use the current culture, so values
				// round-trip when writing and reading happen under the same culture.
				text += "PlaySpeed=" + action.PlaySpeed.ToString() + "\n";
				text += "ConsumeSP=" + action.ConsumeSP.ToString() + "\n";
				text += "AttPer=" + action.AttPer.ToString() + "\n";
				text += "DefPer=" + action.DefPer.ToString() + "\n";
				text += "MissPer=" + action.MissPer.ToString() + "\n";
				text += "PoPer=" + action.PoPer.ToString() + "\n";
				text += "BaoPer=" + action.BaoPer.ToString() + "\n";
				text += "Special=" + action.Special.ToString() + "\n";
			}
		}

        SOLMEZA_FileManager.WriteTextToFile(FilePath, text);
    }

    /// <summary>
    /// 读取武装数据
    /// </summary>
    public static void ReadItemData()
    {
        // Same block scheme as action data, but the header is a numeric item ID followed by seven
        // value lines.
        string FilePath = "Data/SOLMEZA_ItemData.txt";
        string text = string.Empty;

		if (SOLMEZA_GlobalProcess.g_IsReadFile)
			text = SOLMEZA_FileManager.GetTextFromFile (FilePath);
		else
			text = SOLMEZA_DataFile.g_ItemDataTxt;

        if (text == string.Empty)
            return;

        string[] lines = SOLMEZA_FileManager.GetLines(text);

        for (int i = 0; i < lines.Length; i++)
        {
            string[] ss = SOLMEZA_FileManager.GetFields(lines[i]);

            // A single-field line is the item ID header.
            if (ss.Length == 1)
            {//武装编号

                string ItemName = ss[0].Trim();

                if (ItemName == string.Empty)
                    continue;

                int ItemID = 0;

                // A header that isn't an integer leaves ItemID at 0.
                int.TryParse(ItemName, out ItemID);

                // Unknown IDs are skipped without advancing i. Their seven two-field value lines
                // are then passed over one by one, since none of them looks like a header.
                if (!SOLMEZA_GlobalProcess.g_ItemTable.Contains(ItemID))
                    continue;

                // The header ID is the table key, so the ID written by WriteItemData has to equal
                // the item's key in g_ItemTable for the block to be found again.
                SOLMEZA_ItemData item = (SOLMEZA_ItemData)SOLMEZA_GlobalProcess.g_ItemTable[ItemID];

                // Reads the seven lines after the header, each matched by key.
                for (int ii = i + 1; ii < i + 1 + 7; ii++)
                {
                    string[] vv = SOLMEZA_FileManager.GetFields(lines[ii]);

                    if (vv[0] == "HP")
                        int.TryParse(vv[1], out item.HP);
                    else if (vv[0] == "SP")
                        int.TryParse(vv[1], out item.SP);
                    else if (vv[0] == "AP")
                        int.TryParse(vv[1], out item.AP);
                    else if (vv[0] == "ATT")
                        int.TryParse(vv[1], out item.ATT);
                    else if (vv[0] == "SPD")
                        int.TryParse(vv[1], out item.SPD);
                    else if (vv[0] == "DOD")
                        int.TryParse(vv[1], out item.DOD);
                    else if (vv[0] == "TIME")
                        int.TryParse(vv[1], out item.TIME);
                }

                // Skips the seven value lines; with i++ the loop lands on the next header.
                i = i + 7;
            }
        }
    }

    /// <summary>
    /// 保存武装数据
    /// </summary>
    public static void WriteItemData()
    {
        // Writes one eight-line block per item: the ID, then seven key=value lines in the layout
        // ReadItemData reads.
        string FilePath = "Data/SOLMEZA_ItemData.txt";
        string text = string.Empty;

        // Hashtable enumeration order is not fixed, so blocks may come out in any order.
        // ReadItemData finds each item by ID and doesn't depend on that order.
        IDictionaryEnumerator item = SOLMEZA_GlobalProcess.g_ItemTable.GetEnumerator();

        while (item.MoveNext())
        {
            SOLMEZA_ItemData data = (SOLMEZA_ItemData)item.Value;

            text += data.ID.ToString() + "\n";
            text += "HP=" + data.HP.ToString() + "\n";
            text += "SP=" + data.SP.ToString() + "\n";
            text += "AP=" + data.AP.ToString() + "\n";
            text += "ATT=" + data.ATT.ToString() + "\n";
            text += "SPD=" + data.SPD.ToString() + "\n";
            text += "DOD=" + data.DOD.ToString() + "\n";
            text += "TIME=" + data.TIME.ToString() + "\n";

        }

        SOLMEZA_FileManager.WriteTextToFile(FilePath, text);
    }

    /// <summary>
    /// 读取锻造台数据
    /// </summary>
    public static void ReadMasterLevelData()
    {
        // Flat key=value lines, each naming a full table key such as "HookAttackLevel2".
        string FilePath = "Data/SOLMEZA_MasterLevel.txt";
        string text = string.Empty;

		if (SOLMEZA_GlobalProcess.g_IsReadFile)
			text = SOLMEZA_FileManager.GetTextFromFile (FilePath);
		else
			text = SOLMEZA_DataFile.g_MasterLevelTxt;

        // Empty text leaves the defaults seeded by AddMasterLevelDate in place.
        if (text == string.Empty)
            return;

        string[] lines = SOLMEZA_FileManager.GetLines(text);

        for (int ii = 0; ii < lines.Length; ii++)
        {
            string[] vv = SOLMEZA_FileManager.GetFields(lines[ii]);

            // Only keys already seeded are updated. Lines for other actions, or for levels above
            // g_MaxMasterLevel, are ignored, so the table's set of keys never changes here.
            if (vv[0] != string.Empty && g_MasterLevelTable.Contains(vv[0]))
            {
                // The raw string is stored without parsing. A bad value shows up later in the Get
                // functions as 0, or as 1 in the three functions that replace 0.
                g_MasterLevelTable[vv[0]] = vv[1];
            }
        }
    }

    /// <summary>
    /// 保存锻造台数据
    /// </summary>
    public static void WriteMasterLevelData()
    {
        // Dumps every table entry as key=value, in the format ReadMasterLevelData matches by key.
        // The Hashtable's unordered enumeration therefore doesn't matter.
        string FilePath = "Data/SOLMEZA_MasterLevel.txt";
        string text = string.Empty;

        IDictionaryEnumerator data = g_MasterLevelTable.GetEnumerator();

        while (data.MoveNext())
        {
            text += data.Key.ToString() + "=" + data.Value.ToString() + "\n";
        }

        SOLMEZA_FileManager.WriteTextToFile(FilePath, text);
    }

    /// <summary>
    /// 载入回合和比赛数据
    /// </summary>
    public static void ReadSystemData()
    {
        // System data is read only from disk. When g_IsReadFile is false, the fields keep their
        // current values.
        string FilePath = "Data/SOLMEZA_SystemData.txt";
		if (!SOLMEZA_GlobalProcess.g_IsReadFile)
			return;

        // When the file doesn't exist, edit dev mode writes the current values out to create it.
        // Otherwise nothing changes.
        if (!SOLMEZA_FileManager.IsFileExits(FilePath))
        {
			if(SOLMEZA_GlobalProcess.g_IsEditDevMode)
            	WriteSystemData();
        }
        else
        {
            // Must run before the GetIniVal lookups below, which read from what this call loaded.
            SOLMEZA_FileManager.ReadIniFile(FilePath);

            float.TryParse(SOLMEZA_FileManager.GetIniVal("SpecialTime"), out SpecialTime);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("SpeedDownPer"), out SpeedDownPer);
            int.TryParse(SOLMEZA_FileManager.GetIniVal("SpecialHP"), out SpecialHP);
            int.TryParse(SOLMEZA_FileManager.GetIniVal("SpecialSP"), out SpecialSP);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("RoundHpRec"), out RoundHpRec);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("KoSpRecPer"), out KoSpRecPer);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("PantSpPer"), out PantSpPer);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("PantSpRecPer"), out PantSpRecPer);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("CounterAttack"), out CounterAttack);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("BaoAttack"), out BaoAttack);
            float.TryParse(SOLMEZA_FileManager.GetIniVal("ApPer"), out ApPer);

        }
    }

    /// <summary>
    /// 保存回合和比赛数据
    /// </summary>
    public static void WriteSystemData()
    {
        // Each value line is preceded by a line holding its description, followed by a key=value
        // line for SpecialTime through ApPer.
        string FilePath = "Data/SOLMEZA_SystemData.txt";
        string text = string.Empty;

        text += "绝招特殊状态的持续时间.\n";
        text += "SpecialTime=" + SpecialTime + "\n";
        text += "绝招特殊状态的缓速的百分比.\n";
        text += "SpeedDownPer=" + SpeedDownPer + "\n";
        text += "绝招特殊状态的连续扣血值.\n";
        text += "SpecialHP=" + SpecialHP + "\n";
        text += "绝招特殊状态的连续扣体力值.\n";
        text += "SpecialSP=" + SpecialSP + "\n";
        text += "每回合开始之后恢复的生命最大值.\n";
        text += "RoundHpRec=" + RoundHpRec + "\n";
        text += "击倒站起后,回复的体力百分比.\n";
        text += "KoSpRecPer=" + KoSpRecPer + "\n";
        text += "低于体力的多少百分比就开始喘气.\n";
        text += "PantSpPer=" + PantSpPer + "\n";
        text += "喘气结束后,回复的体力百分比.\n";
        text += "PantSpRecPer=" + PantSpRecPer + "\n";
        text += "反击的攻击力倍数.\n";
        text += "CounterAttack=" + CounterAttack + "\n";
        text += "暴击的攻击力倍数.\n";
        text += "BaoAttack=" + BaoAttack + "\n";
        text += "AP值增加相对于HP损伤的基础倍率.\n";
        text += "ApPer=" + ApPer + "\n";

        SOLMEZA_FileManager.WriteTextToFile(FilePath, text);
    }

    /// <summary>
    /// 获取当前锻造台数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static float GetAttackSpeed(int type, int level)
    {
        // type 1 selects Jab, 2 selects Uppercut, and any other value selects Hook. level must lie
        // within 0 to g_MaxMasterLevel and the table must be filled first. A missing key returns
        // null from the Hashtable, and the ToString call then throws.
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabSpeedLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutSpeedLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookSpeedLevel" + level.ToString()].ToString(), out result);
        
        // A 0 from either a stored "0" or a failed parse becomes 1, so a stored "0.0" or "abc"
        // yields a neutral multiplier of 1 rather than 0.
        if (result == 0)
            result = 1;

        return result;
    }
    /// <summary>
    /// Same lookup as GetAttackSpeed, for the SP cost multiplier keys.
    /// </summary>
    public static float GetConsumeSPPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabConsumeSPLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutConsumeSPLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookConsumeSPLevel" + level.ToString()].ToString(), out result);

        // A 0 result is replaced by 1 here too.
        if (result == 0)
            result = 1;

        return result;
    }

    /// <summary>
    /// Same lookup, for the attack multiplier keys.
    /// </summary>
    public static float GetAttackHPPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabAttackLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutAttackLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookAttackLevel" + level.ToString()].ToString(), out result);

        // A 0 result is replaced by 1 here too.
        if (result == 0)
            result = 1;

        return result;
    }

    /// <summary>
    /// Additive stat: there is no fallback, so 0 from the "0.0" default or from a failed parse is
    /// returned as is.
    /// </summary>
    public static float GetDefPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabDefLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutDefLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookDefLevel" + level.ToString()].ToString(), out result);

        return result;
    }
    /// <summary>
    /// Same lookup and no fallback, for the Miss keys.
    /// </summary>
    public static float GetAttackMissPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabMissLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutMissLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookMissLevel" + level.ToString()].ToString(), out result);

        return result;
    }
    /// <summary>
    /// Same lookup and no fallback, for the Po keys.
    /// </summary>
    public static float GetPoPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabPoLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutPoLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookPoLevel" + level.ToString()].ToString(), out result);

        return result;
    }
    /// <summary>
    /// Same lookup and no fallback, for the Bao keys.
    /// </summary>
    public static float GetBaoPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabBaoLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutBaoLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookBaoLevel" + level.ToString()].ToString(), out result);

        return result;
    }
    /// <summary>
    /// Parsed as int, so a stored value such as "5.0" fails and returns 0.
    /// </summary>
    public static int GetAttackSP(int type, int level)
    {
        int result = 0;

        if (type == 1)
            int.TryParse(g_MasterLevelTable["JabHitSpLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            int.TryParse(g_MasterLevelTable["UppercutHitSpLevel" + level.ToString()].ToString(), out result);
        else
            int.TryParse(g_MasterLevelTable["HookHitSpLevel" + level.ToString()].ToString(), out result);

        return result;
    }

    /// <summary>
    /// Same lookup and no fallback, for the HitYun keys.
    /// </summary>
    public static float GetYunPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabHitYunLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutHitYunLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookHitYunLevel" + level.ToString()].ToString(), out result);

        return result;
    }

    /// <summary>
    /// Reads the HitPo keys, with no fallback.
    /// </summary>
    public static float GetDestroyPer(int type, int level)
    {
        float result = 0;

        if (type == 1)
            float.TryParse(g_MasterLevelTable["JabHitPoLevel" + level.ToString()].ToString(), out result);
        else if (type == 2)
            float.TryParse(g_MasterLevelTable["UppercutHitPoLevel" + level.ToString()].ToString(), out result);
        else
            float.TryParse(g_MasterLevelTable["HookHitPoLevel" + level.ToString()].ToString(), out result);

        return result;
    }

    /// <summary>
    /// 根据道具等级计算HP增加数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetAddHP(int level)
    {
        // Bonus rises by 100 every five levels: a four-level plateau, then one level worth 50
        // more. Level 6 gives 150, level 11 gives 250 and level 27 gives 600. Levels below 2 or
        // above 30 give 0.
        if (level >= 2 && level <= 5)
            return 100;

        if (level == 6)
            return 150;

        if (level >= 7 && level <= 10)
            return 200;

        if (level == 11)
            return 250;

        if (level >= 12 && level <= 15)
            return 300;

        if (level == 16)
            return 350;

        if (level >= 17 && level <= 20)
            return 400;

        if (level == 21)
            return 450;

        if (level >= 22 && level <= 25)
            return 500;

        if (level == 26)
            return 550;

        if (level >= 27 && level <= 30)
            return 600;

        // Covers level 1, levels 0 and below, and levels above 30.
        return 0;
    }

    /// <summary>
    /// 根据道具等级计算SP增加数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetAddSP(int level)
    {
        // Bonus rises by 50 every five levels from level 4. Level 12 falls in 9 to 13 and gives
        // 100. Levels 29 to 30 give 300, and anything below 4 or above 30 gives 0.
        if (level >= 4 && level <= 8)
            return 50;

        if (level >= 9 && level <= 13)
            return 100;

        if (level >= 14 && level <= 18)
            return 150;

        if (level >= 19 && level <= 23)
            return 200;

        if (level >= 24 && level <= 28)
            return 250;

        if (level >= 29 && level <= 30)
            return 300;

        return 0;
    }

    /// <summary>
    /// 根据道具等级计算ATT增加数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetAddATT(int level)
    {
        // Bonus rises by 10 every five levels from level 3. Level 17 falls in 13 to 17 and gives
        // 30. Levels 28 to 30 give 60, and levels below 3 or above 30 give 0.
        if (level >= 3 && level <= 7)
            return 10;

        if (level >= 8 && level <= 12)
            return 20;

        if (level >= 13 && level <= 17)
            return 30;

        if (level >= 18 && level <= 22)
            return 40;

        if (level >= 23 && level <= 27)
            return 50;

        if (level >= 28 && level <= 30)
            return 60;

        return 0;
    }

    /// <summary>
    /// 根据道具等级计算AP比例
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static float GetAddApPer(int level)
    {
        // Three bands of 0.1 each: levels 5 to 10 give 0.1, 11 to 20 give 0.2 and 21 to 30 give
        // 0.3. Levels below 5 or above 30 give 0.
        if (level >= 5 && level <= 10)
            return 0.1f;

        if (level >= 11 && level <= 20)
            return 0.2f;

        if (level >= 21 && level <= 30)
            return 0.3f;

        return 0;
    }

}
