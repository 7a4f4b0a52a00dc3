/*
 * Checks the achievement counters and the notice queue built on them. Each test calls Fresh,
 * changes counts through AchievementManager, and then reads the state on MAchivementUIManager:
 * mInfoWait, mInfoUI, mUI and mPage. Fresh must run first, because the tests inspect the manager
 * it returns.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// Runs Reset, then Load, then Instance, in that order, so the returned manager works on the
    /// achievements just loaded.
    /// </summary>
    static MAchivementUIManager Fresh()
    {
        Stage.Reset();
        AchievementManager.Load();
        return MAchivementUIManager.Instance();
    }

    [Fact]
    public void CountsAddUpAndLastAcrossAReload()
    {
        // ExitGame runs before the second Load, so the two increments must survive it; two
        // increments are expected to mark Defense5 reached.
        Fresh();
        AchievementManager.AddVarCount("Defense5", 1);
        AchievementManager.AddVarCount("Defense5", 1);
        AchievementManager.ExitGame();
        AchievementManager.Load();
        AchievementData data = AchievementManager.Find("Defense5");
        Assert.Equal(2, data.Count);
        Assert.True(data.Reached);
        Assert.True(AchievementManager.mINitOK);
    }

    [Fact]
    public void ReachedAchievementShowsOnceThenWaitsNoMore()
    {
        MAchivementUIManager ui = Fresh();
        AchievementManager.AddVarCount("KONO1", 1);
        MAchivementUIManager.GetSingleAchievement();
        Assert.Single(ui.mInfoWait);
        Assert.NotNull(ui.mInfoUI);

        // Once the first notice is cleaned, another increment of the already reached KONO1 is
        // expected to queue nothing and open no notice.
        ui.CleanOneInfoJob();
        AchievementManager.AddVarCount("KONO1", 1);
        MAchivementUIManager.GetSingleAchievement();
        Assert.Empty(ui.mInfoWait);
        Assert.True(ui.mInfoUI == null);
    }

    [Fact]
    public void CleaningOneInfoShowsTheNextAndCleaningAllClosesIt()
    {
        MAchivementUIManager ui = Fresh();
        AchievementManager.AddVarCount("KONO1", 1);
        AchievementManager.AddVarCount("KONO2", 1);
        MAchivementUIManager.GetSingleAchievement();
        Assert.Equal(2, ui.mInfoWait.Count);
        // Cleaning one notice moves KONO2 to the front and keeps the notice UI open; CleanInfoJob
        // then empties the queue and closes it.
        ui.CleanOneInfoJob();
        Assert.Equal("KONO2", ((AchievementData)ui.mInfoWait[0]).Name);
        Assert.NotNull(ui.mInfoUI);
        ui.CleanInfoJob();
        Assert.Empty(ui.mInfoWait);
        Assert.True(ui.mInfoUI == null);
    }

    [Fact]
    public void PagingStaysWithinTheList()
    {
        MAchivementUIManager ui = Fresh();
        // With twelve achievements, paging back from page 0 stays at 0, and five forward steps
        // stop at page 2.
        for (int i = 0; i < 12; i++) AchievementManager.AddVarCount("A" + i, 1);
        ui.OpenListUI();
        Assert.NotNull(ui.mUI);
        ui.ToPageGO(-1);
        Assert.Equal(0, ui.mPage);
        for (int i = 0; i < 5; i++) ui.ToPageGO(1);
        Assert.Equal(2, ui.mPage);
        ui.CloseListUI();
        Assert.True(ui.mUI == null);
    }
}
