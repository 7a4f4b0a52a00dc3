/*
 * Provides an in-game editing overlay for tuning data, drawn with Unity's immediate-mode GUI.
 * Update watches the F5 to F8 keys and sets EditPage. OnGUI draws the page that EditPage selects
 * over a full-screen background: character defaults and player levels, action parameters,
 * per-level mastery values, or item stats. Every text field reads its value from static data in
 * SOLMEZA_GameData, SOLMEZA_GameProcess or SOLMEZA_GlobalProcess and writes the edited text back
 * on the same pass, so edits change the in-memory values at once. On each page only the write and
 * read buttons act when clicked; the other buttons serve as labels.
 */
using UnityEngine;

public class SOLMEZA_DataEditor : MonoBehaviour {

    /// <summary>
    /// Selects the page OnGUI draws: 0 draws nothing and 1 to 4 are the four editor pages. Only
    /// Update changes it.
    /// </summary>
    private int EditPage;

    /// <summary>
    /// Unity calls this once for each GUI event, often several times a frame, so every field is
    /// redrawn and its edit written back on each call. Positions are fixed pixel offsets, and
    /// weight is used as the control width throughout.
    /// </summary>
    void OnGUI()
    {
        GUI.depth = 0;

        // With page 0 nothing is drawn, not even the background, so the game view stays uncovered.
        if (EditPage == 0) return;

        // The background fills the whole screen so the game underneath is hidden behind the editor
        // controls.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SOLMEZA_GUIProcess.GetPicture("AK_Loading_Background"));

        int left = 200;
        int top = 100;

        int weight = 120;
        int height = 30;

        // Page 1 has three columns: default character stats at x 200, player one at x 440 and
        // player two at x 680, because each new column moves left on by weight * 2 = 240. Every
        // row is a label button followed by a 60-pixel text field (weight / 2).
        if (EditPage == 1)
        {
            left = 200; top = 100; weight = 120; height = 30;
            GUI.Button(new Rect(left, top, weight, height), "血量");
            // The field shows the current value and returns the edited text, and int.TryParse
            // writes straight into the static field. Text that does not parse, such as an empty
            // box or a lone minus sign, sets the field to 0, and the next pass shows 0. The box
            // therefore never keeps non-numeric text, and the length limit of 5 caps input at
            // 99999.
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultHP.ToString(), 5), out SOLMEZA_GameData.DefaultHP);

            top += height; GUI.Button(new Rect(left, top, weight, height), "体力");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultSP.ToString(), 5), out SOLMEZA_GameData.DefaultSP);

            top += height; GUI.Button(new Rect(left, top, weight, height), "攻击力");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultATT.ToString(), 5), out SOLMEZA_GameData.DefaultATT);

            top += height; GUI.Button(new Rect(left, top, weight, height), "防御力");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultDEF.ToString(), 5), out SOLMEZA_GameData.DefaultDEF);

            top += height; GUI.Button(new Rect(left, top, weight, height), "速度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultSPD.ToString(), 5), out SOLMEZA_GameData.DefaultSPD);

            top += height; GUI.Button(new Rect(left, top, weight, height), "回避率");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultDOD.ToString(), 5), out SOLMEZA_GameData.DefaultDOD);

            top += height; GUI.Button(new Rect(left, top, weight, height), "每秒血量回复值");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultLIF.ToString(), 5), out SOLMEZA_GameData.DefaultLIF);

            top += height; GUI.Button(new Rect(left, top, weight, height), "每秒体力回复值");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultREC.ToString(), 5), out SOLMEZA_GameData.DefaultREC);

            top += height; GUI.Button(new Rect(left, top, weight, height), "暈眩容忍值");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultYUN.ToString(), 5), out SOLMEZA_GameData.DefaultYUN);

            top += height; GUI.Button(new Rect(left, top, weight, height), "击倒容忍值");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameData.DefaultDAO.ToString(), 5), out SOLMEZA_GameData.DefaultDAO);

            // These two buttons are the only ones on the page that act on a click. Whatever
            // ReadCharacterData loads into the static fields appears on the next pass, because
            // every field is redrawn from them.
            top += height; if (GUI.Button(new Rect(left, top, weight, height), "写入档案")) SOLMEZA_GameData.WriteCharacterData();
            top += height; if (GUI.Button(new Rect(left, top, weight, height), "读取档案")) SOLMEZA_GameData.ReadCharacterData();

            // The player one column starts again at the top row, level first.
            left += weight * 2; top = 100;
            GUI.Button(new Rect(left, top, weight, height), "1P等级");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.LVL_1P.ToString(), 5), out SOLMEZA_GameProcess.LVL_1P);

            top += height; GUI.Button(new Rect(left, top, weight, height), "1P刺拳熟练度");
            // MASTER_1P entries 0, 1 and 2 follow the three punch labels in order. The same parse
            // rule applies, so bad text sets an entry to 0.
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_1P[0].ToString(), 5), out SOLMEZA_GameProcess.MASTER_1P[0]);

            top += height; GUI.Button(new Rect(left, top, weight, height), "1P重拳熟练度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_1P[1].ToString(), 5), out SOLMEZA_GameProcess.MASTER_1P[1]);

            top += height; GUI.Button(new Rect(left, top, weight, height), "1P勾拳熟练度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_1P[2].ToString(), 5), out SOLMEZA_GameProcess.MASTER_1P[2]);

            top += height;

            // The player two column repeats the player one layout one column further right, using
            // LVL_2P and MASTER_2P.
            left += weight * 2; top = 100;
            GUI.Button(new Rect(left, top, weight, height), "2P等级");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.LVL_2P.ToString(), 5), out SOLMEZA_GameProcess.LVL_2P);

            top += height; GUI.Button(new Rect(left, top, weight, height), "2P刺拳熟练度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_2P[0].ToString(), 5), out SOLMEZA_GameProcess.MASTER_2P[0]);

            top += height; GUI.Button(new Rect(left, top, weight, height), "2P重拳熟练度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_2P[1].ToString(), 5), out SOLMEZA_GameProcess.MASTER_2P[1]);

            top += height; GUI.Button(new Rect(left, top, weight, height), "2P勾拳熟练度");
            int.TryParse(GUI.TextField(new Rect(left + weight, top, weight / 2, height), SOLMEZA_GameProcess.MASTER_2P[2].ToString(), 5), out SOLMEZA_GameProcess.MASTER_2P[2]);

            top += height;
        }

        // Page 2 is a grid. Column headers run across the top in 60-pixel steps, row labels sit at
        // x 240, and below each header one drawAction column shows that action's values. A legend
        // for the special-state codes sits at x 100.
        if (EditPage == 2)
        {
            left = 240; top = 100; weight = 120; height = 30;

            // Headers start at 240 + 120 = 360 and step by 60, so the ninth header lands at 840.
            left += weight;
            GUI.Button(new Rect(left, top, weight / 2, height), "直拳"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "重拳"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "勾拳"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "躲闪"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "绝招01"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "绝招02"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "绝招03"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "小绝01"); left += weight / 2;
            GUI.Button(new Rect(left, top, weight / 2, height), "大绝01"); 

            left = 100; top = 100 + height;

            // This legend only describes the numeric codes typed into the special-state row, which
            // is the last row of each action column. It changes nothing.
            GUI.Button(new Rect(left, top, weight, height), "绝招状态说明"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "1无法防御"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "2缓速"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "3连续扣血"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "4连续扣体力"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "5无法回体力");

            // The eight row labels run from y 130 to y 340, one for each of the eight fields
            // drawAction stacks in a column.
            left = 240; top = 100 + height;
            GUI.Button(new Rect(left, top, weight, height), "速度"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "消耗体力"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "伤害倍率"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "防御减伤倍率"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "挥空缓慢倍率"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "破防率"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "暴击率"); top += height;
            GUI.Button(new Rect(left, top, weight, height), "特殊状态");


            // left becomes 300, so column k is drawn at 300 + 60 * k: k = 1 gives 360, under the
            // first header, and k = 9 gives 840. The order of the names here has to follow the
            // header order above.
            left += weight / 2;
            drawAction(left + weight / 2 * 1, 100 + height, weight / 2, height, "LeftJab");
            drawAction(left + weight / 2 * 2, 100 + height, weight / 2, height, "LeftUppercut");
            drawAction(left + weight / 2 * 3, 100 + height, weight / 2, height, "LeftHook");
            drawAction(left + weight / 2 * 4, 100 + height, weight / 2, height, "LeftDrawAway");
            drawAction(left + weight / 2 * 5, 100 + height, weight / 2, height, "UniqueSkill_B_01");
            drawAction(left + weight / 2 * 6, 100 + height, weight / 2, height, "UniqueSkill_B_02");
            drawAction(left + weight / 2 * 7, 100 + height, weight / 2, height, "UniqueSkill_B_03");
            drawAction(left + weight / 2 * 8, 100 + height, weight / 2, height, "UniqueSkill_S_01");
            drawAction(left + weight / 2 * 9, 100 + height, weight / 2, height, "UniqueSkill_L_01");

            // The buttons sit at y 400, below the eight grid rows.
            left = 240; top = 100 + height * 10;

            if (GUI.Button(new Rect(left, top, weight, height), "写入档案")) SOLMEZA_GameData.WriteActionData();
            top += height;
            if (GUI.Button(new Rect(left, top, weight, height), "读取档案")) SOLMEZA_GameData.ReadActionData();
        }
        // Page 3 edits per-level mastery values for three punch types. Headers run along y 10 from
        // x 155 in steps of 95, and row labels run down x 60 from y 40. The write and read buttons
        // end the header row at x 155 + 10 * 95 = 1105.
        if(EditPage == 3)
        {
            
            left = 60; top = 40; weight = 95; height = 30;

            left += weight;

            top = 10;
            GUI.Button(new Rect(left, top, weight, height), "速度值"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "消耗体力"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "攻击力倍率"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "防御减伤倍率"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "挥空缓慢倍率"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "破防几率"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "暴击几率"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "反-体力伤害"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "反-眩晕%"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "反-无法防御%");left += weight;
            if (GUI.Button(new Rect(left, top, weight/2, height), "写入"))
                SOLMEZA_GameData.WriteMasterLevelData();
            top += height;
            if (GUI.Button(new Rect(left, top, weight/2, height), "读取"))
                SOLMEZA_GameData.ReadMasterLevelData();


            // There are 18 row labels, six levels from 0 to 5 for each punch, 30 pixels apart.
            left = 60; top = 40;
            GUI.Button(new Rect(left, top, weight, height), "直拳-0");
            top += height; GUI.Button(new Rect(left, top, weight, height), "直拳-1");
            top += height; GUI.Button(new Rect(left, top, weight, height), "直拳-2");
            top += height; GUI.Button(new Rect(left, top, weight, height), "直拳-3");
            top += height; GUI.Button(new Rect(left, top, weight, height), "直拳-4");
            top += height; GUI.Button(new Rect(left, top, weight, height), "直拳-5");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-0");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-1");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-2");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-3");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-4");
            top += height; GUI.Button(new Rect(left, top, weight, height), "重拳-5");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-0");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-1");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-2");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-3");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-4");
            top += height; GUI.Button(new Rect(left, top, weight, height), "勾拳-5");

            // The three blocks start six rows apart, matching the six labels per punch. drawMaster
            // draws one row per level from 0 to g_MaxMasterLevel inclusive, so its rows line up
            // with the labels when that range gives six rows; more levels would run into the next
            // block. Inside drawMaster the columns are 95 / 2 = 47 wide, giving roughly two under
            // each header.
            left = 60 + weight; top = 10 + height;
            drawMaster(left, top + height * 0, weight/2, height, "Jab");
            drawMaster(left, top + height * 6, weight/2, height, "Uppercut");
            drawMaster(left, top + height * 12, weight/2, height, "Hook");

        }

        // Page 4 edits item stats for ids 1 to 6. Headers are at y 40 from x 90 in steps of 80.
        // Item row id is drawn at y 40 + 30 * id, so id 1 lands at y 70, just under the headers.
        if (EditPage == 4)
        {
            left = 90;
            top = 40;
            weight = 80;
            height = 30;

           
            GUI.Button(new Rect(left, top, weight, height), "道具ID"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "道具名称"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "图标名称"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "血量增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "体力增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "怒气增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "攻击力增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "速度增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "回避率增加"); left += weight;
            GUI.Button(new Rect(left, top, weight, height), "持续时间"); left += weight;

            left = 90; top = 10+height; 
            drawItem(left, top + height * 1, weight, height, 1); 
            drawItem(left, top + height * 2, weight, height, 2); 
            drawItem(left, top + height * 3, weight, height, 3); 
            drawItem(left, top + height * 4, weight, height, 4); 
            drawItem(left, top + height * 5, weight, height, 5); 
            drawItem(left, top + height * 6, weight, height, 6); 


            left = 90; top = 10;
            // The buttons go to y 10 + 450 = 460, well below the sixth item row at y 220.
            top += height * 15;
            if (GUI.Button(new Rect(left, top, weight, height), "写入"))
                SOLMEZA_GameData.WriteItemData();
            top += height;
            if (GUI.Button(new Rect(left, top, weight, height), "读取"))
                SOLMEZA_GameData.ReadItemData();


        }

    }

    void drawItem(int left, int top, int weight, int height, int id)
    {
        // The table is indexed directly with ids 1 to 6 and cast to SOLMEZA_ItemData, so entries for
        // those ids have to exist. ID, name and icon are drawn as buttons and cannot be edited
        // here.
        SOLMEZA_ItemData item = (SOLMEZA_ItemData)SOLMEZA_GlobalProcess.g_ItemTable[id];

        GUI.Button(new Rect(left, top, weight, height), item.ID.ToString());
        GUI.Button(new Rect(left + weight * 1, top, weight, height), item.NAME);
        GUI.Button(new Rect(left + weight * 2, top, weight, height), item.ICON);
        // The same rule as on page 1 applies: text that is not an integer sets the stat to 0. The
        // seven editable stats fill columns 3 to 9, each weight * n to the right of left.
        int.TryParse(GUI.TextField(new Rect(left + weight * 3, top, weight, height), item.HP.ToString(), 5), out item.HP);
        int.TryParse(GUI.TextField(new Rect(left + weight * 4, top, weight, height), item.SP.ToString(), 5), out item.SP);
        int.TryParse(GUI.TextField(new Rect(left + weight * 5, top, weight, height), item.AP.ToString(), 5), out item.AP);
        int.TryParse(GUI.TextField(new Rect(left + weight * 6, top, weight, height), item.ATT.ToString(), 5), out item.ATT);
        int.TryParse(GUI.TextField(new Rect(left + weight * 7, top, weight, height), item.SPD.ToString(), 5), out item.SPD);
        int.TryParse(GUI.TextField(new Rect(left + weight * 8, top, weight, height), item.DOD.ToString(), 5), out item.DOD);
        int.TryParse(GUI.TextField(new Rect(left + weight * 9, top, weight, height), item.TIME.ToString(), 5), out item.TIME);
    }

    void drawAction(int left, int top, int weight, int height, string name)
    {
        
        // The eight _E fields are strings, kept exactly as typed with no parsing here. Each is
        // limited to 5 characters, and they are stacked one row apart starting at top.
        SOLMEZA_PlayerAction action = SOLMEZA_GlobalProcess.GetAction(name);

        action.PlaySpeed_E = GUI.TextField(new Rect(left, top, weight, height), action.PlaySpeed_E, 5);
        top += height;
        action.ConsumeSP_E = GUI.TextField(new Rect(left, top, weight, height), action.ConsumeSP_E, 5);
        top += height;
        action.AttPer_E = GUI.TextField(new Rect(left, top, weight, height), action.AttPer_E, 5);
        top += height;
        action.DefPer_E = GUI.TextField(new Rect(left, top, weight, height), action.DefPer_E, 5);
        top += height;
        action.MissPer_E = GUI.TextField(new Rect(left, top, weight, height), action.MissPer_E, 5);
        top += height;
        action.PoPer_E = GUI.TextField(new Rect(left, top, weight, height), action.PoPer_E, 5);
        top += height;
        action.BaoPer_E = GUI.TextField(new Rect(left, top, weight, height), action.BaoPer_E, 5);
        top += height;
        action.Special_E = GUI.TextField(new Rect(left, top, weight, height), action.Special_E,5);

        // An action with Left in its name has a Right twin, for instance LeftJab and RightJab. The
        // twin receives a copy of every edited value on each pass, so both sides stay equal while
        // page 2 is open, and any separate change to the twin's _E fields is overwritten. The
        // UniqueSkill names contain no Left and are edited alone.
        if (name.IndexOf("Left") >= 0)
        {
            // Replace swaps every occurrence of Left in the name, not only the first.
            name = name.Replace("Left", "Right");
            SOLMEZA_PlayerAction action_1 = SOLMEZA_GlobalProcess.GetAction(name);

            action_1.PlaySpeed_E = action.PlaySpeed_E;  
            action_1.ConsumeSP_E = action.ConsumeSP_E;
            action_1.AttPer_E = action.AttPer_E;
            action_1.DefPer_E = action.DefPer_E;
            action_1.MissPer_E = action.MissPer_E;
            action_1.PoPer_E = action.PoPer_E;
            action_1.BaoPer_E = action.BaoPer_E;
            action_1.Special_E = action.Special_E;
        }
    }

    void drawMaster(int left, int top, int weight, int height, string name)
    {
        // This maps the name to the type index passed to the SOLMEZA_GameData getters: Jab gives 1,
        // Uppercut gives 2, Hook gives 3. Any other name falls back to 1.
        int type = 1;

        if (name == "Uppercut")
            type = 2;
        if (name == "Hook")
            type = 3;
        // Each level i gives one row of ten pairs. The first cell of a pair edits a table entry
        // keyed by punch name, field name and level, such as "JabSpeedLevel3"; the second is a
        // button showing a value computed through a SOLMEZA_GameData getter. Edited cells sit at
        // even multiples of weight and results at odd ones.
        for (int i = 0; i <= SOLMEZA_GameData.g_MaxMasterLevel; i++)
        {
           
            // The entry is read with ToString and replaced by the returned string on every pass,
            // so once the row has been drawn the entry holds a string, whatever it held before.
            SOLMEZA_GameData.g_MasterLevelTable[name+"SpeedLevel"+i.ToString()] = GUI.TextField(new Rect(left, top + height * i, weight, height), 
                SOLMEZA_GameData.g_MasterLevelTable[name + "SpeedLevel" + i.ToString()].ToString(), 5);
            // The speed result multiplies the base PlaySpeed of the LeftJab, LeftUppercut or
            // LeftHook action by the level factor. For example, a base of 1.2 and a factor of 0.5
            // show 0.6. Only the Left action is read for base values.
            GUI.Button(new Rect(left + weight * 1, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).PlaySpeed *
                SOLMEZA_GameData.GetAttackSpeed(type, i)).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "ConsumeSPLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 2, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "ConsumeSPLevel" + i.ToString()].ToString(), 5);
            GUI.Button(new Rect(left + weight * 3, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).ConsumeSP *
                SOLMEZA_GameData.GetConsumeSPPer(type, i)).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "AttackLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 4, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "AttackLevel" + i.ToString()].ToString(), 5);
            // The attack result is base AttPer times the level factor times DefaultATT from page
            // 1, so editing DefaultATT there changes this column too.
            GUI.Button(new Rect(left + weight * 5, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).AttPer *
                SOLMEZA_GameData.GetAttackHPPer(type, i)*SOLMEZA_GameData.DefaultATT).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "DefLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 6, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "DefLevel" + i.ToString()].ToString(), 5);
            // The defence result takes the attack result above and scales it by the sum of the
            // action's DefPer and the level's defence value. An attack result of 50 with a sum of
            // 0.4 shows 20.
            GUI.Button(new Rect(left + weight * 7, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).AttPer *
                SOLMEZA_GameData.GetAttackHPPer(type, i) * SOLMEZA_GameData.DefaultATT * (SOLMEZA_GlobalProcess.GetAction("Left" + name).DefPer+ SOLMEZA_GameData.GetDefPer(type, i))).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "MissLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 8, top + height * i, weight, height),
               SOLMEZA_GameData.g_MasterLevelTable[name + "MissLevel" + i.ToString()].ToString(), 5);
            // The miss result multiplies the speed result of the first pair by the sum of the
            // action's MissPer and the level's miss value.
            GUI.Button(new Rect(left + weight * 9, top + height * i, weight, height), ((SOLMEZA_GlobalProcess.GetAction("Left" + name).PlaySpeed *
                SOLMEZA_GameData.GetAttackSpeed(type, i))*(SOLMEZA_GlobalProcess.GetAction("Left" + name).MissPer + SOLMEZA_GameData.GetAttackMissPer(type, i))).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "PoLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 10, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "PoLevel" + i.ToString()].ToString(), 5);
            // The break and critical columns add the level value to the action's base rate instead
            // of multiplying it.
            GUI.Button(new Rect(left + weight * 11, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).PoPer
                + SOLMEZA_GameData.GetPoPer(type, i)).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "BaoLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 12, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "BaoLevel" + i.ToString()].ToString(), 5);
            GUI.Button(new Rect(left + weight * 13, top + height * i, weight, height), (SOLMEZA_GlobalProcess.GetAction("Left" + name).BaoPer +
                SOLMEZA_GameData.GetBaoPer(type, i)).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "HitSpLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 14, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "HitSpLevel" + i.ToString()].ToString(), 5);
            // The last three pairs show only the getter's result for the type and level, with no
            // action base value involved.
            GUI.Button(new Rect(left + weight * 15, top + height * i, weight, height), SOLMEZA_GameData.GetAttackSP(type, i).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "HitYunLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 16, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "HitYunLevel" + i.ToString()].ToString(), 5);
            GUI.Button(new Rect(left + weight * 17, top + height * i, weight, height), SOLMEZA_GameData.GetYunPer(type, i).ToString());

            SOLMEZA_GameData.g_MasterLevelTable[name + "HitPoLevel" + i.ToString()] = GUI.TextField(new Rect(left + weight * 18, top + height * i, weight, height),
                SOLMEZA_GameData.g_MasterLevelTable[name + "HitPoLevel" + i.ToString()].ToString(), 5);
            GUI.Button(new Rect(left + weight * 19, top + height * i, weight, height), SOLMEZA_GameData.GetDestroyPer(type, i).ToString());

        }
    }
	// Update is called once per frame
	void Update () {
        // GetKeyUp is true only on the frame the key is released. Each key opens its page, or
        // closes the editor when that page is already open. The checks run in order on the same
        // field, so if F5 and F6 are released in the same frame on page 0, F5 sets 1 and F6 then
        // sees 1 and sets 2.
        if (Input.GetKeyUp(KeyCode.F5))
        {
            EditPage = EditPage != 1 ? 1 : 0;
        }
        if (Input.GetKeyUp(KeyCode.F6))
        {
            EditPage = EditPage != 2 ? 2 : 0;
        }
        if (Input.GetKeyUp(KeyCode.F7))
        {
            EditPage = EditPage != 3 ? 3 : 0;
        }
        if (Input.GetKeyUp(KeyCode.F8))
        {
            EditPage = EditPage != 4 ? 4 : 0;
        }

    }
}
