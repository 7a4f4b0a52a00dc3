/*
 * Tests the message download and popup. DYMsgDownload fetches a message entry and its picture from
 * the message server and caches the picture. DYMsgManager shows the message and reacts to Enter
 * and X. NewRun resets the per-run state and the log, and Show starts one display and waits for
 * the download to finish or report. PictureRequests counts picture fetches, so a cached run can be
 * told apart from a fresh one.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MessageTests
{
    /// <summary>
    /// The 100/CHS entry is the one the downloads read; the tests change its Status and Version.
    /// </summary>
    static StandIns.MessageServer.Message Entry() { return Stage.Messages.Table["100/CHS"]; }

    /// <summary>A new run of the game: the download's per-run state is back to its start.</summary>
    static void NewRun()
    {
        // mNewVersion is private and static, so reflection sets it back to -1.
        typeof(DYMsgDownload).GetField("mNewVersion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        DYMsgDownload.IsFinish = false;
        DYMsgDownload.MsgTexture = null;
        DYMsgManager.IsEnable = false;
        // The log is cleared under its lock, so later Logged checks see only this run's lines.
        lock (Debug.Lines) Debug.Lines.Clear();
    }

    static void Show()
    {
        NewRun();
        DYMsgManager.Show();
        // The wait ends at the first of three events: a finished download, a check line or a
        // request error, with a limit of 2000.
        Stage.Until(() => DYMsgDownload.IsFinish || Stage.Logged("Message Check") || Stage.Logged("WWW Error"), 2000);
    }

    static int PictureRequests() { lock (Stage.Messages.Requests) return Stage.Messages.Requests.FindAll(r => r.StartsWith("/message/data/")).Count; }

    [Fact]
    public void FirstDownloadCachesThePictureAndSecondRunReadsTheCache()
    {
        Stage.Reset();
        Stage.Messages.Failing = false;
        Entry().Status = 1;
        Entry().Version = 7;
        Show();
        Assert.True(DYMsgDownload.IsFinish);
        Assert.True(File.Exists(Application.persistentDataPath + "/download/msg100_chs.png"));
        // The entry's version 7, the cached file name and the switch command are all kept in
        // PlayerPrefs.
        Assert.Equal((7, "msg100_chs.png", "SwitchGame\t160"), (PlayerPrefs.GetInt("Version", 0), PlayerPrefs.GetString("FileName", ""), PlayerPrefs.GetString("Command", "")));
        Assert.True(Stage.Until(() => DYMsgManager.IsEnable, 120));
        int fetched = PictureRequests();

        Show();
        Assert.True(DYMsgDownload.IsFinish);
        Assert.True(Stage.Logged("Read Cache Image"));
        // The second run reads the cached image and makes no new picture request.
        Assert.Equal(fetched, PictureRequests());
    }

    [Fact]
    public void NoMessageOrAFailedRequestShowsNothing()
    {
        Stage.Reset();
        Stage.Messages.Failing = false;
        // With Status 0 the check logs that there is no message. The finally block restores Status
        // 1 and a working server.
        Entry().Status = 0;
        try
        {
            Show();
            Assert.True(Stage.Logged("Message Check : No Message!"));
            // 90 frames give any late display time to appear before it is ruled out.
            Stage.Frames(90);
            Assert.False(DYMsgDownload.IsFinish || DYMsgManager.IsEnable);

            Entry().Status = 1;
            Stage.Messages.Failing = true;
            Show();
            Assert.True(Stage.Logged("WWW Error!"));
            Stage.Frames(90);
            Assert.False(DYMsgDownload.IsFinish || DYMsgManager.IsEnable);
        }
        finally { Entry().Status = 1; Stage.Messages.Failing = false; }
    }

    [Fact]
    public void KeyXSwitchesGameThroughTheLauncherAndEnterCloses()
    {
        Stage.Reset();
        StandIns.GameZoneLauncher zone = Stage.Launcher();
        SOLMEZA_GlobalProcess.InitGlobal();
        Show();
        Assert.True(Stage.Until(() => DYMsgManager.IsEnable, 120));
        DYMsgManager.Me.DYMsgUpdate("Key:Enter");
        Assert.True(Stage.Until(() => !DYMsgManager.IsEnable, 120));

        Show();
        Assert.True(Stage.Until(() => DYMsgManager.IsEnable, 120));
        // X sends the stored switch command to the launcher, then the game sends CloseGame and
        // quits.
        DYMsgManager.Me.DYMsgUpdate("Key:X");
        Assert.True(Stage.Until(() => Engine.QuitRequested));
        Assert.True(Stage.Sent(zone, "SwitchGame\t160"));
        Assert.True(Stage.Sent(zone, "CloseGame"));
    }

    [Fact]
    public void AFailedOrMissingSwitchAnswerKeepsTheGameAndEnterStillCloses()
    {
        Stage.Reset();
        StandIns.GameZoneLauncher zone = Stage.Launcher();
        SOLMEZA_GlobalProcess.InitGlobal();
        SOLMEZA_GameProcess.GameMode = SOLMEZA_GameProcess.VERSUS_PLAY;
        // A busy answer, a 5 or no answer at all must keep the game running, and Enter must still
        // close the popup each time.
        foreach (string answer in new[] { "busy", "5", null })
        {
            zone.SwitchGameResult = answer;
            Show();
            Assert.True(Stage.Until(() => DYMsgManager.IsEnable, 120));
            DYMsgManager.Me.DYMsgUpdate("Key:X");
            // 150 frames leave time for any quit before the check rules it out.
            Stage.Frames(150);
            Assert.False(Engine.QuitRequested, answer);
            DYMsgManager.Me.DYMsgUpdate("Key:Enter");
            Assert.True(Stage.Until(() => !DYMsgManager.IsEnable, 120), answer);
        }
    }
}
