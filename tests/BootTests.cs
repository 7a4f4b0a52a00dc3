/*
 * Boots the game from a splash component to the main menu against the launcher, then checks what
 * the boot leaves behind. BootToMainMenu resets the stage and starts the launcher. It adds the
 * named splash type to a Logo object and pairs that object with SecondGuiEvent, so OnGUI arrives
 * twice per frame. It then waits, with a limit of 3000, for the main menu level. The tests check
 * the created objects, the lines sent to the launcher and the global fields.
 */
using UnityEngine;
using Xunit;

/// <summary>A second GUI event in each frame, as the engine sends Layout and then Repaint.</summary>
public class SecondGuiEvent : MonoBehaviour
{
    public GameObject target;
    void OnGUI() { if (target != null) target.SendMessage("OnGUI"); }
}

public class BootTests
{
    static StandIns.GameZoneLauncher BootToMainMenu(string splash)
    {
        Stage.Reset();
        StandIns.GameZoneLauncher zone = Stage.Launcher();
        // g_VersionType starts at 4 here; the licence test expects the boot to leave it at 3.
        SOLMEZA_GlobalProcess.g_VersionType = 4;
        var logo = new GameObject("Logo");
        // Type.GetType needs the assembly name after the type name, so the splash type must live
        // in the Game assembly.
        logo.AddComponent(System.Type.GetType(splash + ", Game"));
        new GameObject("GUI").AddComponent<SecondGuiEvent>().target = logo;
        Assert.True(Stage.Until(() => Application.loadedLevelName == "SOLMEZA_MainMenu", 3000));
        return zone;
    }

    [Fact]
    public void LogoMenuBootsThroughTheHandshakeToTheMainMenu()
    {
        StandIns.GameZoneLauncher zone = BootToMainMenu("SOLMEZA_LogoMenuProcess");
        Assert.NotNull(GameObject.Find("SOLMEZA_GameLogicClient").GetComponent<SOLMEZA_GameLogicClient>());
        Assert.NotNull(GameObject.Find("SOLMEZA_GameLogicServer"));
        Assert.NotNull(GameObject.Find("SOLMEZA_GlobalProcess").GetComponent<SOLMEZA_OffLine>());
        Assert.NotNull(GameObject.Find("SOLMEZA_GameLanguageResource"));
        // Each launcher line is passed as the assertion message, so a failure names the line that
        // was never sent; tabs separate a command from its arguments.
        foreach (string sent in new[] { "UnsetAllPlayDev", "UserInfo", "GetDevList", "CopyRight\t1", "SetScene\t1\t1" })
            Assert.True(Stage.Sent(zone, sent), sent);
        Assert.Equal("player.001", SOLMEZA_NetProcess.g_UserName);
        Assert.False(SOLMEZA_GlobalProcess.g_IsWaitInfo);
        // A count above 40 shows the action table was filled during boot.
        Assert.True(SOLMEZA_GlobalProcess.g_Actions.Count > 40);
    }

    [Fact]
    public void LogoProcessBootsAndTheLicenceKeepsTheTrial()
    {
        StandIns.GameZoneLauncher zone = BootToMainMenu("LogoProcess");
        // The LogoProcess path asks for License and UserInfo2 rather than UserInfo; a trial
        // licence answer is expected to set g_VersionType to 3.
        Assert.True(Stage.Sent(zone, "License") && Stage.Sent(zone, "UserInfo2") && Stage.Sent(zone, "GetDevList"));
        Assert.Equal(3, SOLMEZA_GlobalProcess.g_VersionType);
        Assert.NotNull(GameObject.Find("SOLMEZA_GlobalProcess").GetComponent<MAchivementUIManager>());
        // Single checks that SOLMEZA_OffLine ends up on the global object or its children exactly
        // once.
        Assert.Single(GameObject.Find("SOLMEZA_GlobalProcess").GetComponentsInChildren<SOLMEZA_OffLine>());
        Assert.True(GameObject.Find("Logo") == null);
    }

    [Fact]
    public void ExitSendsCloseGameAndQuitsHalfASecondLater()
    {
        StandIns.GameZoneLauncher zone = BootToMainMenu("SOLMEZA_LogoMenuProcess");
        // The count is read before exit, and ?? 0 treats an achievement not yet recorded as zero,
        // so the final check only needs one more logout.
        int logouts = AchievementManager.Find("logoutgame   1")?.Count ?? 0;
        SOLMEZA_GlobalProcess.ExitGame();
        // No quit after 25 frames but a quit after 35 frames brackets the half-second delay
        // between those frame counts.
        Stage.Frames(25);
        Assert.False(Engine.QuitRequested);
        Stage.Frames(10);
        Assert.True(Engine.QuitRequested);
        Assert.True(Stage.Until(() => Stage.Sent(zone, "CloseGame")));
        Assert.False(SOLMEZA_GameFifo.EnableFifo);
        Assert.Equal(logouts + 1, AchievementManager.Find("logoutgame   1").Count);
    }

    [Fact]
    public void WaitInfoTakesEachLauncherAnswer()
    {
        StandIns.GameZoneLauncher zone = BootToMainMenu("SOLMEZA_LogoMenuProcess");
        // g_IsWaitInfo is forced on. Each line is sent and then waited for in the offline log, so
        // the handler sees the lines in this order.
        SOLMEZA_GlobalProcess.g_IsWaitInfo = true;
        foreach (string line in new[] { "1P_DeviceType\tLenovoRC", "2P_DeviceType\tgamepad", "2P_DevStat:0", "1P_DevStat:1" })
        {
            zone.Send(line);
            Stage.Until(() => Stage.Logged("offLine fifoMsg:" + line));
        }
        // The four device fields are compared as one tuple; their expected values follow from the
        // two device-type lines and the two status lines sent above.
        Assert.Equal((3, 2, 2, 1), (SOLMEZA_GameFifo.ControlDevice1, SOLMEZA_GameFifo.ControlDevice2, SOLMEZA_GameFifo.DeviceStatus1, SOLMEZA_GameFifo.DeviceStatus2));
        // This answer ends the wait. The user name is the text before the tab, and the whole
        // payload is kept as the upload info.
        zone.Send("UserInfo:Ann\tinfo");
        Assert.True(Stage.Until(() => !SOLMEZA_GlobalProcess.g_IsWaitInfo));
        Assert.Equal("Ann", SOLMEZA_NetProcess.g_UserName);
        Assert.Equal("Ann\tinfo", SOLMEZA_UploadScore.g_UserInfo);
    }

    [Fact]
    public void StartGameCountsLoginCharacterAndDifficulty()
    {
        BootToMainMenu("SOLMEZA_LogoMenuProcess");
        AchievementManager.Load();
        SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.ONE_PLAY;
        SOLMEZA_GameProcess.Game1P = 2;
        SOLMEZA_GameProcess.GameLevel = 3;
        // Pending notices are cleared first, so the queue read below holds only what StartGame
        // added.
        MAchivementUIManager.Instance().CleanInfoJob();
        SOLMEZA_GameProcess.StartGame();
        Assert.Equal(1, AchievementManager.Find("CharacterB").Count);
        Assert.Equal(1, AchievementManager.Find("hard mode 1").Count);
        var waiting = new System.Collections.Generic.List<string>();
        foreach (AchievementData data in MAchivementUIManager.Instance().mInfoWait) waiting.Add(data.Name);
        Assert.Contains("logingame", waiting);
        Assert.Contains("CharacterB", waiting);
    }
}
