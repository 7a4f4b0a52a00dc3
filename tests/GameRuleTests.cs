/*
 * Covers game rules that need no launcher. These are name lookups in the effect and language
 * resources, clamped menu clips ending, play-log totals and their record file, and the action
 * table. They also include saving and loading options, data files under Application.dataPath, and
 * parsing network player records. Every test starts with Stage.Reset. The data-file test restores
 * the two globals it changes in a finally block.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameRuleTests
{
    [Fact]
    public void ResourcesAreFoundByNameOrNull()
    {
        Stage.Reset();
        var go = new GameObject("Res");
        // The object stays inactive while the lists are set, so the components wake with them
        // filled. A name that is not in a list gives null.
        go.active = false;
        var effects = go.AddComponent<SOLMEZA_EffectResource>();
        var language = go.AddComponent<SOLMEZA_LanguageResource>();
        var hit = new GameObject("Hit");
        var text = new Texture2D(1, 1) { name = "AK_text_GameStart" };
        effects.EffectList = new[] { hit };
        language.TextureList = new[] { text };
        go.active = true;
        Assert.Same(hit, effects.getEffectByName("Hit"));
        Assert.Null(effects.getEffectByName("Miss"));
        Assert.Same(text, language.getTextureByName("AK_text_GameStart"));
        Assert.Null(language.getTextureByName("AK_text_Other"));
    }

    [Fact]
    public void ClampedMenuClipsEndAfterTheirLength()
    {
        Stage.Reset();
        SOLMEZA_GlobalProcess.InitGlobal();
        // playMenuAnim, updateUIAnim and curAnimName are non-public instance members, so
        // reflection reaches them with these flags.
        System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var intro = new GameObject("Intro");
        // The clip is given a length of 0.5. Under ClampForever it holds its last frame, so the
        // intro must notice that the length has passed.
        intro.AddComponent<Animation>()["Ak_GameplayIntro"].length = 0.5f;
        var introProcess = intro.AddComponent<SOLMEZA_IntroProcess>();
        SOLMEZA_IntroProcess.g_IntroObject = intro;
        typeof(SOLMEZA_IntroProcess).GetMethod("playMenuAnim", any).Invoke(introProcess, new object[] { intro.transform, "Ak_GameplayIntro", 1f, false, WrapMode.ClampForever });
        // The intro is expected to report its end within 60 and then deactivate its object.
        Assert.True(Stage.Until(() => introProcess.isIntroAnimEnd(), 60));
        Assert.False(intro.active);

        var menu = new GameObject("Menu");
        menu.active = false;
        menu.AddComponent<Animation>()["Ak_MainMenu"].length = 0.5f;
        var menuProcess = menu.AddComponent<SOLMEZA_MainMenuProcess>();
        typeof(SOLMEZA_MainMenuProcess).GetMethod("playMenuAnim", any).Invoke(menuProcess, new object[] { menu.transform, "Ak_MainMenu", 1f, false, WrapMode.ClampForever });
        // The menu's end is only seen by calling updateUIAnim on each step until curAnimName
        // becomes empty.
        Assert.True(Stage.Until(() =>
        {
            typeof(SOLMEZA_MainMenuProcess).GetMethod("updateUIAnim", any).Invoke(menuProcess, null);
            return (string)typeof(SOLMEZA_MainMenuProcess).GetField("curAnimName", any).GetValue(menuProcess) == string.Empty;
        }, 60));
    }

    [Fact]
    public void PlayLogTotalsAndWritesItsRecord()
    {
        Stage.Reset();
        var log = DYGameLog.g_GameLog;
        log.lstPlayedTime.Clear(); log.lstMultiPlayedTime.Clear();
        log.lstPlayedTime.Add(30); log.lstPlayedTime.Add(45); log.lstMultiPlayedTime.Add(60);
        // 30 + 45 gives 75 over two plays; the single multiplayer entry gives 60 over one.
        Assert.Equal((75, 2, 60, 1), (log.GetPlayedTime(), log.GetPlayedCount(), log.GetMultiPlayedTime(), log.GetMultiPlayedCount()));

        // The Data folder is created first, because AddLog writes SOLMEZA_Log.txt inside it.
        Directory.CreateDirectory(Application.dataPath + "/Data");
        var host = new GameObject("host").AddComponent<SOLMEZA_DebugProcess>();
        // The file is read straight after StartCoroutine, so AddLog must write the record before
        // its first yield.
        host.StartCoroutine(DYGameLog.AddLog());
        Assert.Contains("PlayedTime=75 PlayedCount=2", File.ReadAllText(Application.dataPath + "/Data/SOLMEZA_Log.txt"));
    }

    [Fact]
    public void ActionTableMapsReservedCodesAndItsOwnEntries()
    {
        Stage.Reset();
        SOLMEZA_GlobalProcess.InitGlobal();
        // Reserved actions sit at fixed indexes such as 98 and 87, while a table entry's index is
        // looked up and mapped back.
        Assert.Equal(98, SOLMEZA_GlobalProcess.GetActionIndex("Parry:On"));
        Assert.Equal("Parry:On", SOLMEZA_GlobalProcess.GetActionString(98));
        Assert.Equal("Special_4", SOLMEZA_GlobalProcess.GetActionString(87));
        int jab = SOLMEZA_GlobalProcess.GetActionIndex("RightJab");
        Assert.Equal("RightJab", SOLMEZA_GlobalProcess.GetActionString(jab));
        // An unknown name gives 0 from GetActionIndex but null from GetAction.
        Assert.Equal(0, SOLMEZA_GlobalProcess.GetActionIndex("NoSuchMove"));
        Assert.Equal((int)eActionStatus.ATTACK, SOLMEZA_GlobalProcess.GetAction("RightJab").ActionType);
        Assert.Equal((int)eActionStatus.FALL, SOLMEZA_GlobalProcess.GetAction("HitDeckA").ActionType);
        Assert.Null(SOLMEZA_GlobalProcess.GetAction("NoSuchMove"));
        // InitGlobal is expected to load six characters and six items.
        Assert.Equal(6, SOLMEZA_GlobalProcess.g_Characters.Count);
        Assert.Equal(6, SOLMEZA_GlobalProcess.g_ItemTable.Count);
    }

    [Fact]
    public void OptionsAndRecordsLastToTheNextRun()
    {
        Stage.Reset();
        SOLMEZA_GlobalProcess.g_GameRecord = new[] { 1, 2, 3 };
        SOLMEZA_SoundProcess.m_fMusicVolume = 0.25f;
        SOLMEZA_OptionMenuProcess.curQuality = 1;
        // The values are saved, overwritten and then loaded, so only a real round trip brings back
        // 1,2,3, 0.25 and 1.
        SOLMEZA_GlobalProcess.SavePlayerData();
        SOLMEZA_GlobalProcess.g_GameRecord = new int[3];
        SOLMEZA_SoundProcess.m_fMusicVolume = 1f;
        SOLMEZA_OptionMenuProcess.curQuality = 0;
        SOLMEZA_GlobalProcess.LoadPlayerData();
        Assert.Equal(new[] { 1, 2, 3 }, SOLMEZA_GlobalProcess.g_GameRecord);
        Assert.Equal(0.25f, SOLMEZA_SoundProcess.m_fMusicVolume);
        Assert.Equal(1, SOLMEZA_OptionMenuProcess.curQuality);
    }

    [Fact]
    public void GameDataFilesRoundTripUnderDataPath()
    {
        Stage.Reset();
        bool readFile = SOLMEZA_GlobalProcess.g_IsReadFile;
        int hp = SOLMEZA_GameData.DefaultHP;
        try
        {
            // g_IsReadFile is switched on around the write and read; the finally block restores it
            // and DefaultHP.
            SOLMEZA_GlobalProcess.g_IsReadFile = true;
            SOLMEZA_GameData.DefaultHP = 1234;
            SOLMEZA_GameData.WriteCharacterData();
            SOLMEZA_GameData.DefaultHP = 1;
            SOLMEZA_GameData.ReadCharacterData();
            Assert.Equal(1234, SOLMEZA_GameData.DefaultHP);
            Assert.True(File.Exists(Application.dataPath + "/Data/SOLMEZA_CharacterData.txt"));

            // The ini is read with spaces around '=' trimmed, so a gives "1". Only the first '='
            // splits, so b keeps "x=y". An absent key gives the string "null".
            SOLMEZA_FileManager.WriteTextToFile("Data/test.ini", "a = 1\nb=x=y\nnoequals\n");
            SOLMEZA_FileManager.ReadIniFile("Data/test.ini");
            Assert.Equal(("1", "x=y", "null"), (SOLMEZA_FileManager.GetIniVal("a"), SOLMEZA_FileManager.GetIniVal("b"), SOLMEZA_FileManager.GetIniVal("c")));
            Assert.Equal(string.Empty, SOLMEZA_FileManager.GetTextFromFile("Data/missing.txt"));
            // A missing file reads as an empty string, and EncryptString followed by DecryptString
            // with the same first argument gives back the text.
            Assert.Equal("secret", SOLMEZA_FileManager.DecryptString(1682, SOLMEZA_FileManager.EncryptString(1682, "secret")));
        }
        finally { SOLMEZA_GlobalProcess.g_IsReadFile = readFile; SOLMEZA_GameData.DefaultHP = hp; }
    }

    [Fact]
    public void PlayerRecordsAreParsedAndShortOnesSkipped()
    {
        Stage.Reset();
        SOLMEZA_NetProcess.g_PlayerList.Clear();
        var host = new NetworkPlayer(0);
        // Records are comma separated: the name comes first, the fifth field is the character and
        // the last six fields form the avatar. "short,1" has too few fields and is skipped.
        SOLMEZA_NetProcess.g_PlayerList[host] = "Tom,0,x,y,2,1,2,3,4,5,6";
        SOLMEZA_NetProcess.g_PlayerList[new NetworkPlayer(1)] = "short,1";
        SOLMEZA_NetProcess.ParsePlayerList();
        Assert.Equal(new object[] { "Tom" }, SOLMEZA_NetProcess.g_NameList.ToArray());
        Assert.Equal("1,2,3,4,5,6", SOLMEZA_NetProcess.g_AvatarList[0]);
        Assert.Equal("2", SOLMEZA_NetProcess.g_CharacterList[0]);
        // An unknown peer gives the string "null".
        Assert.Equal("null", SOLMEZA_NetProcess.GetNetPlayerName(new NetworkPlayer(7)));
    }
}
