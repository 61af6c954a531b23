/*
 * Drives the start program screen by screen through PlayerRun. Each test seeds a player's
 * progress, launches with a list of commands, checks the printed screens, quits, and then checks
 * the log and the progress the run saved. Each screen's job is followed by a test whose mistake,
 * such as too small a balance or a repeated or out-of-order tap, must leave balances and progress
 * unchanged. TapOn turns a text on the screen into a tap on the path of the line carrying it.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using static GameTest;
using static ScreenRun;

/// <summary>
/// Each screen's job through the start program, and one harmless mistake its code checks for.
/// </summary>
public class ScreensTests
{
    /// <summary>
    /// The eight memory trainers Game_1_2_1_1 to Game_1_2_1_8, used to seed a played history.
    /// </summary>
    static readonly string[] MemoryGames = Enumerable.Range(1, 8).Select(n => "Game_1_2_1_" + n).ToArray();

    /// <summary>
    /// PathOf cuts the first line containing the text at its double space, so the command names the
    /// object's path.
    /// </summary>
    static string TapOn(string screen, string text) { return "tap " + PlayerRun.PathOf(screen, text); }

    [Fact]
    public void TrainersShowTheKindsStartFreeGamesAndSellLockedOnes()
    {
        // 300 gold and four bought memory games; Game_1_2_1_9 stays locked and costs exactly the
        // 300 gold.
        var run = Player(m =>
        {
            m.Gold = 300;
            foreach (var game in new[] { "Game_1_2_1_4", "Game_1_2_1_6", "Game_1_2_1_7", "Game_1_2_1_8" })
                m.Games[game] = new GameModel { Purchased = true };
        });
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/Trainers", "tap Trainers/Kinds/Thinking");
        // The Thinking kind shows no pages for this player.
        Assert.Equal(0, Count(screen, "Categories/Thinking/Pages/"));
        screen = run.Send("tap Trainers/Kinds/Memory");
        // Twelve memory trainers, each with a frame.
        Assert.Equal(12, Items(screen, "Categories/Memory/Pages/").Count(i => i.Key.EndsWith("/Frame")));
        // The frame of a locked game is grey, of a free or bought one white.
        Assert.Contains(PlayerRun.PathOf(screen, "<Game_1_2_1_9>") + "/Frame  <icon_frame> sprite-color=#808080\n", screen + "\n");
        Assert.Contains(PlayerRun.PathOf(screen, "<Game_1_2_1_4>") + "/Frame  <icon_frame>\n", screen + "\n");
        Assert.Equal("Memory_Description", Text(run.Send("tap Memory/About"), "PopupWindow/Description"));
        run.Send("tap PopupWindow/OK");
        // A free game opens its description, and back returns to the kinds.
        Assert.Contains("Description/Title  \"Game_1_2_1_2_Name\"", run.Send(TapOn(screen, "<Game_1_2_1_2>")));
        Assert.Contains("Trainers/Kinds", run.Send("back"));

        screen = run.Send("tap Trainers/Kinds/Attention");
        // Game_1_2_2_12 opens the puzzles group instead of its description for this player, who
        // has completed no puzzles.
        Assert.Contains("Puzzles/Group", run.Send(TapOn(screen, "<Game_1_2_2_12>")));
        run.Send("back");
        screen = run.Send(TapOn(run.Send("tap Trainers/Kinds/Memory"), "<Game_1_2_1_9>"));
        Assert.Equal("Game_1_2_1_9_Name", Text(screen, "PurchaseGameWindow/Title"));
        // Buying spends all 300 gold; after Quit the log shows the bought game started as
        // training.
        Assert.Equal("[G] 300", Text(screen, "PurchaseGameWindow/Buy/Price"));
        run.Send("tap PurchaseGameWindow/Buy");
        run.Quit();

        Assert.Contains("StartGame: Game_1_2_1_9 as Training", Log(run));
        var model = run.Progress();
        Assert.True(model.Games["Game_1_2_1_9"].Purchased);
        Assert.Equal(0, model.Gold);
        // Opening the trainers completes OpenTrainers, and dalitons must equal 100 for each
        // completed puzzle.
        Assert.True(model.Puzzles["Puzzle_" + (int)GamePuzzle.OpenTrainers].Complete);
        Assert.Equal(100 * model.Puzzles.Values.Count(p => p.Complete), model.Dalitons);
    }

    [Fact]
    public void ALockedTrainerBeyondTheBalanceSendsToTheShop()
    {
        // 499 dalitons can't pay for Game_1_2_1_4: Buy opens the shop at its daliton packs, the
        // game stays unbought and the balance stays 499.
        var run = Player(m => m.Dalitons = 499);
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/Trainers", "tap Trainers/Kinds/Memory");
        run.Send(TapOn(screen, "<Game_1_2_1_4>"));
        screen = run.Send("tap PurchaseGameWindow/Buy");
        Assert.Contains("Shop/Items/Item1  \"[D] 1000\"", screen);
        run.Quit();
        Assert.DoesNotContain("Game_1_2_1_4", run.Progress().Games.Where(g => g.Value.Purchased).Select(g => g.Key));
        Assert.Equal(499, run.Progress().Dalitons);
    }

    /// <summary>Next on the description, then after the minute a wrong tile; returns the game-over panel.</summary>
    static string PlayAWrongRun(PlayerRun run)
    {
        // Tiles are ordered by the number each shows; after the minute the last one is tapped as
        // the wrong answer, which ends the run on the game-over panel.
        var tiles = Items(run.Send("tap Description/Next"), "Gameboard/Pool/Item").OrderBy(t => int.Parse(t.Value)).ToList();
        run.Send("wait 60");
        return run.Send("tap " + tiles.Last().Key);
    }

    [Fact]
    public void TrainingOfTheDayUnlocksItsGamesInTurnAndPaysEach()
    {
        var run = Player();
        // The day's training is seeded with Game_1_2_1_2 in each of the three slots.
        Training(run, 0, "Game_1_2_1_2", "Game_1_2_1_2", "Game_1_2_1_2");
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/Training");
        Assert.Equal("Reward  [D] 10", Text(screen, "Slot1/Status"));
        // Each slot is played to game over even with a wrong run; back on the training screen that
        // slot shows no status, and after slot 1 slot 2 offers its 50 reward.
        for (int slot = 1; slot <= 3; slot++)
        {
            run.Send("tap Training/Slot" + slot);
            Assert.Contains("GameOver/Back", PlayAWrongRun(run));
            screen = run.Send("tap GameOver/Back");
            Assert.DoesNotContain("Slot" + slot + "/Status", screen);
            if (slot == 1) Assert.Equal("Reward  [D] 50", Text(screen, "Slot2/Status"));
        }
        run.Quit();
        Assert.Contains("StartGame: Game_1_2_1_2 as Practice", Log(run));
        // 10 + 50 + 100, and the DoDailyTraining puzzle's 100.
        Assert.Equal(260, run.Progress().Dalitons);
    }

    [Fact]
    public void ALaterTrainingGameIsLockedUntilTheOneBefore()
    {
        var run = Player();
        // Slot 2 tapped before slot 1 is played shows the locked popup and starts no game.
        Training(run, 0, "Game_1_2_1_2", "Game_1_2_1_1", "Game_1_2_2_1");
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/Training", "tap Training/Slot2");
        Assert.Equal("lng_play_last_traing", Text(screen, "PopupWindow/Description"));
        run.Quit();
        Assert.DoesNotContain("StartGame", Log(run));
    }

    [Fact]
    public void TheShopShowsThePacksConvertsGoldAndPaysForAVideo()
    {
        // 30 gold and no dalitons to start.
        var run = Player(m => m.Gold = 30);
        var screen = Launch(run, "tap MainScreen/Shop");
        Assert.Contains("Shop/Items/Item3  \"[D] 25000\"", screen);
        // Buying the 25000 pack is not paid, as the log shows after Quit, so the balance stays 0.
        Assert.Equal("0 [D]", Text(run.Send("tap Shop/Items/Item3"), "Shop/Balance/Daliton"));
        // The gold tab prices the same pack in gold.
        Assert.Contains("Shop/Items/Item3  \"[G] 2550\"", run.Send("tap Shop/Tabs/Gold"));
        // Watching a video on the gold tab adds 1 gold: 30 → 31.
        Assert.Equal("31 [G]", Text(run.Send("tap Shop/AdsGold"), "Shop/Balance/Gold"));
        screen = run.Send("tap Shop/Tabs/Convert");
        Assert.Equal("[G] 25", Text(screen, "Items/Item1/Price"));
        // The first conversion costs 25 gold for 500 dalitons, leaving 31 − 25 = 6 gold.
        Assert.Equal("500[D]", Text(run.Send("tap Shop/Items/Item1"), "ConvertMoney/To"));
        screen = run.Send("tap ConvertMoney/Convert");
        Assert.Equal("6 [G]", Text(screen, "Shop/Balance/Gold"));
        run.Send("tap Shop/Tabs/Daliton");
        // A video on the daliton tab adds 20: 500 → 520, the balance saved at the end.
        Assert.Equal("520 [D]", Text(run.Send("tap Shop/AdsDaliton"), "Shop/Balance/Daliton"));
        run.Quit();
        Assert.Contains("Billing: com.callanex.game.boostmind.money.25000 not paid", Log(run));
        Assert.Equal(520, run.Progress().Dalitons);
    }

    [Fact]
    public void ConvertingMoreGoldThanTheBalanceOpensNothing()
    {
        // 24 gold is one below the first conversion's 25, so no ConvertMoney window opens and the
        // gold stays 24.
        var run = Player(m => m.Gold = 24);
        var screen = Launch(run, "tap MainScreen/Shop", "tap Shop/Tabs/Convert", "tap Shop/Items/Item1");
        Assert.DoesNotContain("ConvertMoney", screen);
        run.Quit();
        Assert.Equal(24, run.Progress().Gold);
    }

    [Fact]
    public void CharactersPreviewPartsAndSellThemForTheirCurrency()
    {
        // 5000 dalitons and 150 gold.
        var run = Player(m => { m.Dalitons = 5000; m.Gold = 150; });
        var screen = Launch(run, "tap MainScreen/Character");
        Assert.Contains("Characters/Body/Character(Clone)/Head  <m_head_01>", screen);
        Assert.Contains("Page3/Part3/Head(Clone)  <m_head_09>", screen);
        screen = run.Send("tap Page1/Part2");
        Assert.Contains("Characters/Body/Character(Clone)/Head  <m_head_02>", screen);
        // The second head costs 100 gold; buying it completes puzzle 3, whose window is picked for
        // 100 dalitons.
        Assert.Equal("100", Text(screen, "Characters/Buy/Price"));
        Assert.Contains("Characters/Buy/Gold  <gold_coin>", screen);
        Assert.Contains("PuzzleBonusWindow/Icon  <Puzzle_3>", run.Send("tap Characters/Buy"));
        run.Send("tap PuzzleBonusWindow/Pick");
        Assert.Contains("Page3/Part3/Tors(Clone)  <m_body_09>", run.Send("tap Sections/Tors"));
        // Swipes the parts list before the torso on page 3 is tapped; that part is priced in
        // dalitons.
        run.Send("drag Characters/Swipe -100 0");
        screen = run.Send("tap Page3/Part3");
        Assert.Contains("Characters/Body/Character(Clone)/Tors  <m_body_09>", screen);
        Assert.Contains("Characters/Buy/Daliton  <blue_coin>", screen);
        run.Send("tap Characters/Buy");
        Assert.Contains("Characters/Body/Character(Clone)/Head  <w_head_01>", run.Send("tap Sex/Woman"));
        run.Quit();

        var model = run.Progress();
        // Access lists the bought parts by sex, section and name.
        Assert.Equal(new[] { "m_Head_head_02", "m_Tors_body_09" }, model.Character.Access);
        Assert.Equal(50, model.Gold);
        // Gold is 150 − 100 = 50; dalitons are 5000 less the 4000 torso plus the puzzle's 100.
        Assert.Equal(5000 - 4000 + 100, model.Dalitons);
        // Switching to Woman shows the woman's head and saves IsMan as false.
        Assert.False(model.Character.IsMan);
        // Each new part lifts the mood a step: from the default to Happy, then Exultancy.
        Assert.Equal((int)Game.Characters.CharacterAnimation.Exultancy, (int)run.Prefs()["Ints"]["usercharacteremotion"]);
    }

    [Fact]
    public void APartBeyondTheBalanceSendsToTheShop()
    {
        // 3999 dalitons can't pay for the torso part tapped here: Buy opens the shop and no access
        // list is saved.
        var run = Player(m => m.Dalitons = 3999);
        var screen = Launch(run, "tap MainScreen/Character", "tap Sections/Tors", "tap Page1/Part2", "tap Characters/Buy");
        Assert.Contains("Shop/Items/Item1  \"[D] 1000\"", screen);
        run.Quit();
        Assert.Null(run.Progress().Character.Access);
    }

    /// <summary>
    /// Seeds a first start 25 hours back, with one day in a row and one daily bonus, so this launch
    /// shows the daily bonus; edit can add more progress.
    /// </summary>
    static PlayerRun SecondDayInARow(Action<GameProgressModel> edit = null)
    {
        return Player(m =>
        {
            m.Progress.InitialTimestamp = DateTime.Now.AddHours(-25).ToUnixTimestamp();
            m.Progress.DaysInRow = m.Progress.DailyBonusCount = 1;
            if (edit != null) edit(m);
        });
    }

    [Fact]
    public void ReachingAnAchievementLevelPaysAndShowsItsWindow()
    {
        // Achievement_2 is seeded at level 4; continuing past the daily bonus reaches level 1 of
        // Achievement_5, paying 100.
        var run = SecondDayInARow(m => m.Achievements["Achievement_2"] = new AchievementModel { Level = 4 });
        var screen = Launch(run, "tap DailyBonus/Continue");
        Assert.Contains("AchievementBonusWindow/Icon  <Achievement_5_1>", screen);
        Assert.Equal("100", Text(screen, "AchievementBonusWindow/Reward"));
        run.Send("tap AchievementBonusWindow/OK");
        screen = run.Send("tap MainScreen/AchievementsButton");
        // The list shows five achievements, with A2 at its stored level 4.
        Assert.Equal(5, Count(screen, "Achievements/List/A"));
        Assert.Contains("Achievements/List/A2  \"Achievement_2_4_Name\" <Achievement_2_4>", screen);
        Assert.Equal("Achievement_5_2_Desc", Text(run.Send("tap List/A5"), "Achievements/Info"));
        Assert.Equal("Achievement_1_1_Desc", Text(run.Send("tap List/A1"), "Achievements/Info"));
        Assert.Equal("Achievement_2_4_Desc", Text(run.Send("tap List/A2"), "Achievements/Info"));
        run.Quit();
        Assert.Equal(1, run.Progress().Achievements["Achievement_5"].Level);
        // The 20 and the achievement's 100 are the whole balance.
        Assert.Equal(20 + 100, run.Progress().Dalitons);
        // Signed in, each level of the stored achievement is reported under its own key.
        for (int level = 1; level <= 4; level++)
            Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_ATTENTION_" + level + " at 100", Log(run));
    }

    [Fact]
    public void AnotherStartTheSameDayReachesNoNewLevel()
    {
        // After the first launch pays its 120, a second launch the same day shows no achievement
        // window and the balance stays 120.
        var run = SecondDayInARow();
        Launch(run, "tap DailyBonus/Continue", "tap AchievementBonusWindow/OK");
        run.Quit();
        Assert.DoesNotContain("AchievementBonusWindow", Launch(run));
        run.Quit();
        Assert.Equal(120, run.Progress().Dalitons);
    }

    [Fact]
    public void PuzzlesShowTheFragmentsAndPayForFoundOnes()
    {
        // Sixteen fragments start locked with "?".
        var run = Player();
        var screen = Launch(run, "tap MainScreen/Bonus");
        Assert.Equal(16, Count(screen, "/Lock  \"?\""));
        Assert.Equal("Puzzle_7_Desc", Text(run.Send("tap Pool/Piece(Clone)#7"), "Puzzles/Description"));
        // Three taps in a row on fragment 4 find it; its window pays 100 and one lock goes.
        run.Send("tap Pool/Piece(Clone)#4");
        run.Send("tap Pool/Piece(Clone)#4");
        screen = run.Send("tap Pool/Piece(Clone)#4");
        Assert.Contains("PuzzleBonusWindow/Icon  <Puzzle_4>", screen);
        Assert.Equal("100", Text(screen, "PuzzleBonusWindow/Reward"));
        screen = run.Send("tap PuzzleBonusWindow/Pick");
        Assert.Equal("100 [D]", Text(screen, "Puzzles/Balance/Daliton"));
        Assert.Equal(15, Count(screen, "/Lock"));
        Assert.DoesNotContain("Piece(Clone)#4/Lock", screen);

        run.Send("back");
        run.Send("tap MainScreen/Settings");
        // Tapping the version in settings finds Puzzle_10; Look opens the puzzles with 14 locks,
        // and the two finds make 200.
        Assert.Contains("PuzzleBonusWindow/Icon  <Puzzle_10>", run.Send("tap Options/Version"));
        Assert.Equal(14, Count(run.Send("tap PuzzleBonusWindow/Look"), "/Lock"));
        run.Quit();
        Assert.Equal(200, run.Progress().Dalitons);
    }

    [Fact]
    public void TapsOnTheHiddenFragmentNotInARowFindNothing()
    {
        var run = Player();
        // The tap on fragment 3 breaks the row, so the fourth tap on 4 finds nothing and the
        // balance stays 0.
        var screen = Launch(run, "tap MainScreen/Bonus", "tap Pool/Piece(Clone)#4", "tap Pool/Piece(Clone)#4",
                          "tap Pool/Piece(Clone)#3", "tap Pool/Piece(Clone)#4");
        Assert.DoesNotContain("PuzzleBonusWindow", screen);
        run.Quit();
        Assert.Equal(0, run.Progress().Dalitons);
    }

    [Fact]
    public void ProgressShowsTodayAgainstYesterdayAndAChartPerKind()
    {
        // All eight memory games played at 0.5, with a PQ timestamp of today and a previous total
        // of 0.15.
        var run = Player(m =>
        {
            Played(m, 0.5f, MemoryGames);
            m.Progress.PQTimestamp = DateTime.Today.ToUnixTimestamp();
            m.Progress.PreviousTotalPQ = 0.15f;
        });
        var pq = new GamePQModel();
        // Five days of PQ history, from 0.6 today down by 0.1 a day to 0.2.
        for (int day = 0; day < 5; day++) pq.Data[DateTime.Today.AddDays(-day).ToYYYYMMDD()] = new PQModel(0.6f - 0.1f * day, 0, 0);
        Pref(run, "GamePQ_0", JsonConvert.SerializeObject(pq));

        var screen = Launch(run, "tap MainScreen/ProgressButton");
        // Yesterday's 15 is the previous total of 0.15 as a percentage; today must read 20 and the
        // target 25.
        Assert.Equal("15", Text(screen, "Yesterday/Indicator/Value"));
        Assert.Equal("20", Text(screen, "Today/Indicator/Value"));
        Assert.Equal("25", Text(screen, "Index/Target/Value"));
        // Memory's 0.6 is better than 90 % on the curve; nothing played in Attention.
        Assert.Equal("Better than 90% of players", Text(screen, "Pages/Memory/Better"));
        Assert.Equal("Better than 0% of players", Text(screen, "Pages/Attention/Better"));
        // The newest date sits in D5 and is today's day of the month; the chart draws four lines
        // for the range.
        Assert.Equal(DateTime.Today.Day.ToString(), Text(screen, "Memory/Dates/D5"));
        Assert.Equal(4, Count(screen, "Memory/Chart/Lines/Line"));
        Assert.Contains("Memory/Range  <range_week>", run.Send("tap Memory/Range"));
        run.Send("drag Progress/Swipe -100 0");
        run.Send("drag Progress/Swipe 100 0");
        Assert.Contains("PuzzleBonusWindow/Icon  <Puzzle_12>", run.Send("tap Index/Share"));
        run.Quit();
        // The swipe forward and the swipe back each play the swipe sound once; splitting the log
        // on it gives one piece more than its count.
        Assert.Equal(2, Log(run).Split("MasterAudio: play swipe").Length - 1);
        // Share saves a screenshot into the run's data folder.
        Assert.True(File.Exists(Path.Combine(run.DataDir, "Screenshot.png")));
    }

    [Fact]
    public void SwipingBackOnTheFirstProgressPageMovesNothing()
    {
        // On the first page a swipe to the right goes nowhere, so no swipe sound is logged.
        var run = Player();
        Launch(run, "tap MainScreen/ProgressButton", "drag Progress/Swipe 100 0");
        run.Quit();
        Assert.DoesNotContain("play swipe", Log(run));
    }

    /// <summary>
    /// Seeds a player whose Share puzzle is complete, sets launch_total to 9 and writes news.json
    /// with a link item and a game item.
    /// </summary>
    static PlayerRun WithNews()
    {
        var run = Player(m => m.Puzzles["Puzzle_" + (int)GamePuzzle.Share] = new PuzzleModel { Complete = true });
        Pref(run, "launch_total", 9);
        WriteFile(run, "news.json", "{\"News\":[{\"id\":1,\"caption\":\"Site\",\"text\":\"Our site\",\"event\":\"OpenUrl\",\"param\":\"https://example.com/news\"}," +
                                         "{\"id\":2,\"caption\":\"Try it\",\"text\":\"A game\",\"event\":\"OpenGame\",\"param\":\"Game_1_2_1_2\"}]}");
        return run;
    }

    [Fact]
    public void NewsOpensGamesAndLinksAndPaysForSharing()
    {
        var run = WithNews();
        var screen = Launch(run, "tap MainScreen/News");
        // The list shows news_2 and news_1 before the two items from the file.
        Assert.Equal(new[] { "news_2", "news_1", "Our site", "A game" }, Items(screen, "List/Pages/N").Where(i => i.Key.EndsWith("/Text")).Select(i => i.Value));
        // Forward and back returns to the first page, which has no Open button; sharing it pays
        // 250.
        run.Send("drag List/Swipe -100 0");
        screen = run.Send("drag List/Swipe 100 0");
        Assert.DoesNotContain("List/Open", screen);
        screen = run.Send("tap List/Share");
        Assert.Equal("250 [D]", Text(screen, "News/Balance/Daliton"));
        // Two more swipes reach the link item, whose Open logs the URL; one more reaches the game
        // item, whose Open shows Game_1_2_1_2's description.
        run.Send("drag List/Swipe -100 0");
        run.Send("drag List/Swipe -100 0");
        run.Send("tap List/Open");
        run.Send("drag List/Swipe -100 0");
        Assert.Contains("Description/Title  \"Game_1_2_1_2_Name\"", run.Send("tap List/Open"));
        run.Quit();
        var log = Log(run);
        Assert.Contains("Application.OpenURL: https://example.com/news", log);
        Assert.Contains("StartGame: Game_1_2_1_2 as Training", log);
        // Sharing goes through the Android chooser intent, as the log shows.
        Assert.Contains("android.content.Intent.createChooser", log);
        Assert.Equal(250, run.Progress().Dalitons);
    }

    [Fact]
    public void ANewsItemIsCompletedOnce()
    {
        var run = WithNews();
        Launch(run, "tap MainScreen/News", "drag List/Swipe -100 0", "drag List/Swipe 100 0", "tap List/Share");
        // A second share of the same item is refused with a screen starting with "!".
        Assert.StartsWith("!", run.Send("tap List/Share"));
        run.Quit();
        // A new launch no longer lists news_2, and the balance stays 250.
        var screen = Launch(run, "tap MainScreen/News");
        run.Quit();
        Assert.DoesNotContain("news_2", screen);
        Assert.Equal(250, run.Progress().Dalitons);
    }

    /// <summary>
    /// Three server players as written to server.json: two with tournament scores and one without.
    /// </summary>
    const string Rivals = "[{\"sid\":1,\"name\":\"Ann\",\"pm\":10,\"glike\":5,\"ava_sex\":0,\"ava_head\":\"head_03\",\"tournament\":{\"score\":120}}," +
                          "{\"sid\":2,\"name\":\"Bob\",\"pm\":20,\"glike\":9,\"blike\":3,\"tournament\":{\"score\":80}},{\"sid\":3,\"name\":\"Cid\",\"pm\":50,\"glike\":1}]";

    [Fact]
    public void TheTournamentShowsItsLeagueAndStartsItsGameForTheFee()
    {
        // 15 dalitons against the league's fee of 10.
        var run = Player(m => m.Dalitons = 15);
        WriteFile(run, "server.json", Rivals);
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/League1");
        // The league's winner and top are ordered by tournament score, 120 first.
        Assert.Equal("Ann", Text(screen, "Winner/Name"));
        Assert.Contains("Winner/League  <ico_league_1>", screen);
        Assert.Equal("Ann", Text(screen, "Top/T1/Name"));
        Assert.Equal("120", Text(screen, "Top/T1/Gold"));
        Assert.Equal("Bob", Text(screen, "Top/T2/Name"));
        // The local player has no tournament score yet, so the result is 0%.
        Assert.Equal("Better than 0% of players", Text(screen, "Player/Result"));
        Assert.Equal("10 [D]", Text(screen, "Player/Price"));
        Assert.Equal("Bob", Text(screen, "League1/R1/Name"));
        Assert.Equal("3", Text(screen, "League1/R1/Bronze"));
        Assert.Equal("Cid", Text(screen, "League2/R1/Name"));
        Assert.Equal("0", Text(screen, "Likes/Gold"));
        run.Send("tap Player/Participate");
        run.Quit();
        // The game the tournament started is taken from the log line.
        var game = System.Text.RegularExpressions.Regex.Match(Log(run), "StartGame: (\\S+) as Tournament").Groups[1].Value;
        Assert.StartsWith("Game_", game);
        // The started game must not be any of these five.
        Assert.DoesNotContain(game, new[] { "Game_1_2_1_4", "Game_1_2_1_7", "Game_1_2_2_12", "Game_1_2_3_11", "Game_1_2_2_5" });
        // The fee leaves 15 − 10 = 5.
        Assert.Equal(5, run.Progress().Dalitons);
    }

    [Fact]
    public void AHigherLeagueAndAFeeBeyondTheBalanceAreRefused()
    {
        // 9 dalitons, one below the fee of 10.
        var run = Player(m => m.Dalitons = 9);
        var screen = Launch(run, "tap MainScreen/Play", "tap Play/League2");
        // League2 is refused with the access popup and the tournament screen never opens.
        Assert.Equal("lng_league_access", Text(screen, "PopupWindow/Description"));
        Assert.DoesNotContain("TournamentScreen", screen);
        run.Send("tap PopupWindow/OK");
        run.Send("tap Play/League1");
        // In League1, Participate stays on the tournament screen, no tournament game starts and
        // the balance stays 9.
        Assert.Contains("TournamentScreen/Info", run.Send("tap Player/Participate"));
        run.Quit();
        Assert.DoesNotContain(" as Tournament", Log(run));
        Assert.Equal(9, run.Progress().Dalitons);
    }
}
