/*
 * Tests that launch the game as a separate player process through PlayerRun. They seed progress
 * and PlayerPrefs.json in its data folder, send tap and back commands, and read the screen text
 * dump each command returns. Saved progress, prefs and log.txt are checked after Quit. ScreenRun
 * builds a returning player with tutorials 1 to 40 complete and the rate window put off with -1,
 * unless a test overrides that. Pref rewrites the prefs file, so it takes effect only on a later
 * Start. Launch starts the player, taps Logo/Start and then sends each command in order.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstStartOpensTheTutorialGame()
    {
        var run = new PlayerRun();
        // With no seeded progress the first screen is the logo. Tapping Start opens the tutorial
        // game Game_1_2_1_2, which is not the main screen.
        var screens = run.Run("tap Start");

        Assert.Contains("Logo/Start", screens[0]);
        // Each dump line is an object path, two spaces, then its text in quotes.
        Assert.Contains("Game_1_2_1_2(Clone)/Canvas/Description/Title  \"Game_1_2_1_2_Name\"", screens[1]);
    }

    [Fact]
    public void ALaterStartOnANewDayShowsTheDailyBonusCreditedElseTheMainScreen()
    {
        var run = ScreenRun.Player(m =>
        {
            // An initial timestamp 25 hours back, with one day in a row and one bonus taken, makes
            // this start fall on a new day.
            m.Progress.InitialTimestamp = DateTime.Now.AddHours(-25).ToUnixTimestamp();
            m.Progress.DaysInRow = m.Progress.DailyBonusCount = 1;
        });
        var screen = ScreenRun.Launch(run);
        Assert.Equal("20", GameTest.Text(screen, "DailyBonus/Reward"));
        Assert.Contains("MainScreen/Play", run.Send("tap DailyBonus/Continue"));
        run.Quit();
        // Day 2 pays 2 x 10, and two days in a row reach the first level of that achievement (100).
        Assert.Equal(120, run.Progress().Dalitons);

        // A second launch on the same day skips the bonus and goes straight to the main screen,
        // which shows the credited 120.
        screen = ScreenRun.Launch(run);
        Assert.Contains("MainScreen/Balance/Daliton  \"120 [D]\"", screen);
        run.Quit();
    }

    [Fact]
    public void TheMainScreenShowsPQPuzzleAchievementAndTrainingProgress()
    {
        var run = ScreenRun.Player(m =>
        {
            // Eight games played at PQ 0.5 and four of the puzzles complete.
            ScreenRun.Played(m, 0.5f, "Game_1_2_1_1", "Game_1_2_1_2", "Game_1_2_1_3", "Game_1_2_1_4", "Game_1_2_1_5", "Game_1_2_1_6", "Game_1_2_1_7", "Game_1_2_1_8");
            for (int n = 1; n <= 4; n++) m.Puzzles["Puzzle_" + n] = new PuzzleModel { Complete = true };
            m.Achievements["Achievement_5"] = new AchievementModel { Level = 2 };
            m.Achievements["Achievement_4"] = new AchievementModel { Level = 3 };
        });
        ScreenRun.Training(run, 1, "Game_1_2_1_2", "Game_1_2_1_1", "Game_1_2_2_1");
        var screen = ScreenRun.Launch(run);
        run.Quit();

        // Memory: (8 x 0.5 + 8 x 0.5) / 16 + 20 % = 0.6, a third of it in total.
        Assert.Equal("20", GameTest.Text(screen, "MainScreen/PQ/Value"));
        // Four complete puzzles show 25.
        Assert.Equal("25", GameTest.Text(screen, "MainScreen/Puzzles/Value"));
        Assert.Equal("25", GameTest.Text(screen, "MainScreen/Achievements/Value"));
        // The training value, read with today's three games at status 1 set below.
        Assert.Equal("33", GameTest.Text(screen, "MainScreen/Training/Value"));
    }

    [Fact]
    public void EveryScreenOpensFromItsButtonAndBackReturns()
    {
        var run = ScreenRun.Player();
        // launch_total is seeded at 2 for this run.
        ScreenRun.Pref(run, "launch_total", 2);
        ScreenRun.Launch(run);
        // Taps a button and checks the screen that opens, then sends back and checks the screen it
        // returns to. The return screen's element is the next button tapped, so the visits chain.
        Action<string, string, string> visit = (button, shown, back) =>
        {
            Assert.Contains(shown, run.Send("tap " + button));
            Assert.Contains(back, run.Send("back"));
        };
        Assert.Contains("Play/Trainers", run.Send("tap MainScreen/Play"));
        visit("Play/Trainers", "Trainers/Kinds/Memory", "Play/Training");
        visit("Play/Training", "Training/Slot1", "Play/League1");
        visit("Play/League1", "TournamentScreen/Info", "Play/Trainers");
        // Back from the Play screen returns to the main screen.
        Assert.Contains("MainScreen/Play", run.Send("back"));
        visit("MainScreen/Shop", "Shop/Tabs/Gold", "MainScreen/Play");
        visit("MainScreen/Character", "Characters/Sections/Tors", "MainScreen/Play");
        visit("MainScreen/AchievementsButton", "Achievements/List/A5", "MainScreen/Play");
        visit("MainScreen/Bonus", "Puzzles/Group/Pool/Piece", "MainScreen/Play");
        visit("MainScreen/ProgressButton", "Progress/Pages/Memory", "MainScreen/Play");
        visit("MainScreen/News", "News/List/Pages/N1/Text  \"news_1\"", "MainScreen/Play");
        Assert.Contains("Options/Music", run.Send("tap MainScreen/Settings"));
        // The language screen opens from Options, and back returns to Options.
        visit("Options/Language", "Language/Buttons/Russian", "Options/Music");
        Assert.Contains("MainScreen/Play", run.Send("tap Options/Back"));
        run.Quit();
    }

    [Fact]
    public void TheBackKeyOnTheMainScreenQuits()
    {
        var run = ScreenRun.Player();
        ScreenRun.Launch(run);
        // Back on the main screen quits the player, so the command returns an empty dump. The quit
        // is seen only in the log after Quit.
        Assert.Equal("", run.Send("back"));
        run.Quit();
        Assert.Contains("Application.Quit", ScreenRun.Log(run));
    }

    [Fact]
    public void TheOptionsSwitchesKeepTheirStateAcrossARestart()
    {
        var run = ScreenRun.Player();
        ScreenRun.Launch(run, "tap MainScreen/Settings");
        // The Music switch turns off. After a restart it is still off, Sounds is still on, and the
        // log shows the music playlist muted.
        Assert.Contains("Options/Music/Off  \"Music: off\"", run.Send("tap Options/Music"));
        run.Quit();

        var screen = ScreenRun.Launch(run, "tap MainScreen/Settings");
        run.Quit();
        Assert.Contains("Options/Music/Off  \"Music: off\"", screen);
        Assert.Contains("Options/Sounds/On  \"Sounds: on\"", screen);
        Assert.Contains("MasterAudio: playlist Music muted", ScreenRun.Log(run));
    }

    [Fact]
    public void TheLanguageScreenChangesAndKeepsTheLanguage()
    {
        var run = ScreenRun.Player();
        // The short language code shows on the Options screen.
        Assert.Equal("EN", GameTest.Text(ScreenRun.Launch(run, "tap MainScreen/Settings"), "Language/Short"));
        run.Send("tap Options/Language");
        Assert.Equal("RU", GameTest.Text(run.Send("tap Language/Buttons/Russian"), "Language/Short"));
        run.Quit();

        var screen = ScreenRun.Launch(run, "tap MainScreen/Play", "tap Play/Trainers");
        // After the restart, the trainer kind is shown in Russian.
        Assert.Equal("Внимание", GameTest.Text(screen, "Trainers/Kind"));
        run.Send("tap Trainers/Back");
        // Trainers/Back, then back, returns to the main screen, where Settings can be tapped.
        run.Send("back");
        Assert.Equal("RU", GameTest.Text(run.Send("tap MainScreen/Settings"), "Language/Short"));
        run.Quit();
    }

    [Fact]
    public void TheRateWindowShowsAtItsLaunchCountAndItsButtonsDoWhatTheEngineSays()
    {
        foreach (var button in new[] { "Later", "Never", "Rate" })
        {
            // Each button gets its own new run seeded by default, not through ScreenRun.Player, so
            // ratestimeout is unset. launch_total 1 makes the window show on this start.
            var run = new PlayerRun().Seed();
            ScreenRun.Pref(run, "launch_total", 1);
            Assert.Contains("Reateme/Later", run.Start());
            Assert.DoesNotContain("UI/Reateme", run.Send("tap Reateme/" + button));
            run.Quit();
            var timeout = run.Prefs()["Ints"]["ratestimeout"];
            if (button == "Later")
            {
                // Later stores 4 in ratestimeout. The next start has no window; the one after
                // shows it again.
                Assert.Equal(4, (int)timeout);
                Assert.DoesNotContain("UI/Reateme", run.Start());
                run.Quit();
                Assert.Contains("Reateme/Rate", run.Start());
                run.Quit();
            }
            else if (button == "Never")
                Assert.Equal(-1, (int)timeout);
            else
            {
                // Rate completes the RateTheGame puzzle and opens the store page, as seen in the
                // log.
                Assert.True(run.Progress().Puzzles["Puzzle_" + (int)GamePuzzle.RateTheGame].Complete);
                Assert.Contains("Application.OpenURL: market://details?id=", ScreenRun.Log(run));
            }
        }
    }
}

/// <summary>
/// Runs of a returning player for the screens' tests: the tutorial tips done and the rate window
/// put off, unless a test says otherwise.
/// </summary>
public static class ScreenRun
{
    public static PlayerRun Player(Action<GameProgressModel> edit = null)
    {
        // Tutorials are marked complete before edit runs, so a test's edit can undo them.
        var run = new PlayerRun().Seed(m =>
        {
            for (int n = 1; n <= 40; n++) m.Tutorials["Tutorial_" + n] = new TutorialModel { Complete = true };
            if (edit != null) edit(m);
        });
        // -1 in ratestimeout is the value the Never button stores, so the rate window stays away.
        return Pref(run, "ratestimeout", -1);
    }

    /// <summary>Sets a saved int or string, as an earlier launch would have.</summary>
    public static PlayerRun Pref(PlayerRun run, string key, object value)
    {
        var prefs = run.Prefs();
        // Int values go under "Ints" and any other value under "Strings". The whole prefs file is
        // rewritten, keeping the other keys.
        prefs[value is int ? "Ints" : "Strings"][key] = Newtonsoft.Json.Linq.JToken.FromObject(value);
        File.WriteAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"), prefs.ToString());
        return run;
    }

    /// <summary>Today's training games, at that status.</summary>
    public static void Training(PlayerRun run, int status, params string[] games)
    {
        Pref(run, "traininggameone", games[0]);
        Pref(run, "traininggametwo", games[1]);
        Pref(run, "traininggamethree", games[2]);
        Pref(run, "traininggamestatus", status);
        // The start is set to 07:00 today in invariant culture, so these three games count as
        // today's training.
        Pref(run, "traininggamestart", DateTime.Today.AddHours(7).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>Games played once each with that PQ.</summary>
    public static void Played(GameProgressModel m, float pq, params string[] games)
    {
        foreach (var game in games) m.Games[game] = new GameModel { Starts = 1, Completions = 1, PQ = pq };
    }

    /// <summary>Starts, taps Start on the logo, then the taps; returns the last screen.</summary>
    public static string Launch(PlayerRun run, params string[] commands)
    {
        // The start screen is not kept; the returned screen comes after the logo tap and each
        // command.
        run.Start();
        var screen = run.Send("tap Logo/Start");
        foreach (var command in commands) screen = run.Send(command);
        return screen;
    }

    public static void WriteFile(PlayerRun run, string name, string text) { File.WriteAllText(Path.Combine(run.DataDir, name), text); }

    /// <summary>The log of the last run, after Quit.</summary>
    public static string Log(PlayerRun run) { return File.ReadAllText(Path.Combine(run.DataDir, "log.txt")); }

    public static int Count(string screen, string pathPart) { return GameTest.Items(screen, pathPart).Count; }
}
