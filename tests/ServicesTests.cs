using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The progress sync of DB with the server stand-in, the rewarded video and the store.
/// </summary>
public class ServicesTests
{
    [Fact]
    public void ANewPlayerGetsASidAndKeepsTheProgressMadeBeforeIt()
    {
        TestData.Fresh();
        TestData.SeedProgress(m => m.Dalitons = 123);
        TestData.StartMain();

        // A fresh folder has no saved sid, so this start is given sid 1. The guest progress seeded
        // under GameProgress_0 is then kept under user id "1" and uploaded with that sid.
        Assert.Equal(1, User.SID.value);
        Assert.Equal("1", DB.GameProgress.UserId);
        Assert.Equal(123, DB.GameProgress.Model.Dalitons);
        Assert.Equal(123, TestData.ServerRecord(1).daliton);
    }

    [Fact]
    public void ASaveIsSentOnceAfterTheDelayWithTheTokenRaised()
    {
        TestData.Fresh();
        TestData.StartMain();
        Host.Advance(5f);
        var token = User.Token.value;

        // Five seconds have passed, so the token read above is the one left after start-up.
        DB.GameProgress.Model.Dalitons = 77;
        DB.GameProgress.Save();
        Host.Advance(1f);
        DB.GameProgress.Save();
        Host.Advance(2.5f);
        // Two Saves one second apart must lead to one upload. The record still holds 0 at 3.5 s
        // after the first Save and holds 77 by 4.5 s.
        Assert.Equal(0, TestData.ServerRecord(1).daliton);
        Host.Advance(1f);

        var record = TestData.ServerRecord(1);
        Assert.Equal(77, record.daliton);
        // One upload raises the token by exactly one, on the server record and locally alike.
        Assert.Equal(token + 1, record.token);
        Assert.Equal(token + 1, User.Token.value);
    }

    [Fact]
    public void AnAchievementWhoseReportFailedIsReportedAgainLater()
    {
        TestData.Fresh();
        TestData.SeedProgress(m => m.Achievements["Achievement_2"] = new AchievementModel { Level = 1 });
        // While reports fail at start, R1 stays false. A later CheckAchievements with reports
        // working sets it and reports the achievement's key.
        Social.ReportFails = true;
        TestData.StartMain();
        Assert.False(DB.GameProgress.Model.Achievements["Achievement_2"].R1);

        Social.ReportFails = false;
        AchievementsSystem.CheckAchievements();
        Assert.True(DB.GameProgress.Model.Achievements["Achievement_2"].R1);
        Assert.Contains("YOUR_ACHIEVEMENT_ID_ATTENTION_1", Social.Reported.ConvertAll(r => r.Key));
    }

    [Fact]
    public void ANewerServerRecordReplacesTheLocalTables()
    {
        TestData.Fresh();
        // The saved sid 1 ties this start to the seeded record. That record's token 10 is above
        // the missing local token, so its Games, money and token replace the local ones.
        PlayerPrefs.SetInt("user_sid", 1);
        TestData.SeedProgress(m => m.Dalitons = 30);
        var server = new GameProgressModel { Dalitons = 500 };
        server.Games["Game_1_2_1_1"] = new GameModel { Completions = 4 };
        TestData.SeedServer(new Game.Remote.ExtendedPlayerData
        {
            sid = 1, uid = "local-player", token = 10, daliton = 500, progress = Newtonsoft.Json.JsonConvert.SerializeObject(server)
        });
        TestData.StartMain();

        Assert.Equal(4, DB.GameProgress.Model.Games["Game_1_2_1_1"].Completions);
        Assert.Equal(500, User.Money.value);
        Assert.Equal(10, User.Token.value);
    }

    [Fact]
    public void ASecondDeviceSignedInAsTheSamePlayerGetsItsProgress()
    {
        var first = ScreenRun.Player(m => { m.Dalitons = 500; ScreenRun.Played(m, 0.5f, "Game_1_2_1_1"); });
        // The first device stays past the delayed upload, which raises the record's token above a new
        // device's.
        var shown = ScreenRun.Launch(first, "wait 4");
        first.Quit();
        var second = new PlayerRun();
        // The second device has no local progress, only the copied server.json. Its balance, PQ
        // and completions can come only from the record.
        System.IO.File.Copy(System.IO.Path.Combine(first.DataDir, "server.json"), System.IO.Path.Combine(second.DataDir, "server.json"));

        var screen = ScreenRun.Launch(second);
        second.Quit();
        Assert.Equal("500 [D]", GameTest.Text(screen, "MainScreen/Balance/Daliton"));
        Assert.Equal(GameTest.Text(shown, "MainScreen/PQ/Value"), GameTest.Text(screen, "MainScreen/PQ/Value"));
        Assert.Equal(1, second.Progress().Games["Game_1_2_1_1"].Completions);
    }

    [Fact]
    public void CurrenciesKeepTheLargerOfLocalAndServer()
    {
        TestData.Fresh();
        PlayerPrefs.SetInt("user_sid", 1);
        // The local token 5 is above the server's 2, yet gold still comes from the server. Each
        // currency keeps the larger value: dalitons 300 from local, gold 50 from the server. The
        // upload afterwards writes 300.
        PlayerPrefs.SetInt("user_token", 5);
        TestData.SeedProgress(m => { m.Dalitons = 300; m.Gold = 5; });
        TestData.SeedServer(new Game.Remote.ExtendedPlayerData { sid = 1, token = 2, daliton = 100, gold = 50 });
        TestData.StartMain();

        Assert.Equal(300, User.Money.value);
        Assert.Equal(50, User.PremMoney.value);
        Assert.Equal(300, TestData.ServerRecord(1).daliton);
    }

    [Fact]
    public void TheRewardedVideoPaysOnlyWhenItFinishes()
    {
        TestData.Fresh();
        TestData.StartMain();
        var paid = 0;

        // The reward callback is not run inside ShowVideoAds; it runs once on the next frame.
        Engine.ShowVideoAds(() => paid++);
        Assert.Equal(0, paid);
        Host.Frame();

        Assert.Equal(1, paid);
    }

    [Fact]
    public void TheStoreAnswersUnpaidSoABuyLeavesTheBalance()
    {
        TestData.Fresh();
        TestData.StartMain();
        var item = new GameObject("Pack");
        item.AddComponent<BoxCollider>();
        var shopItem = item.AddComponent<UIShopItem>();
        shopItem.Data = new ShopItemData { key = "daliton_1000", type = ShopItemType.money, value = 1000 };
        var before = User.Money.value;

        // By default the store answers unpaid: the tap returns null and the balance is unchanged.
        // Turning purchase reports on makes the same tap credit 1000, and finally turns them off
        // again for later tests.
        Assert.Null(Host.Tap("Pack"));
        Assert.Equal(before, User.Money.value);

        Billing.ReportPurchasesInTest(true);
        try { Host.Tap("Pack"); }
        finally { Billing.ReportPurchasesInTest(false); }
        Assert.Equal(before + 1000, User.Money.value);
    }
}
