/*
 * Plays Game_1_2_1_12 through one run: Watch records the order in which items gain a Primary child
 * while the first task text shows, and Repeat taps that order back. Level 1 is cleared, a level 2
 * path is failed to drop back, and after the time runs out a last path ends the run.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class Game_1_2_1_12Tests
{
    /// <summary>Watches the path light up item by item until play starts; returns the items in
    /// the order they lit.</summary>
    static List<string> Watch(PlayerRun run, string screen)
    {
        var path = new List<string>();
        while (GameTest.Text(screen, "Info/Task") == "Game_1_2_1_12_Info_1")
        {
            // Cutting the 8 characters of "/Primary" gives the item's path, and Except keeps only
            // items not yet recorded, so an item still lit on a later screen is not counted twice.
            var lit = GameTest.Items(screen, "/Primary").Select(i => i.Key.Substring(0, i.Key.Length - 8)).Except(path).ToList();
            Assert.True(lit.Count <= 1, "two items lit between two screens");
            path.AddRange(lit);
            screen = run.Send("wait 0.25");
        }
        return path;
    }

    /// <summary>Taps the path in order (or its second item first, to fail); returns the screen
    /// after the stage.</summary>
    static string Repeat(PlayerRun run, List<string> path, bool right)
    {
        // The failing tap takes the second item, so the path needs at least two items.
        if (!right)
            return run.Send("tap " + path[1]);
        string screen = null;
        foreach (var item in path)
            screen = run.Send("tap " + item);
        return screen;
    }

    [Fact]
    public void RepeatTheRememberedPath()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_12"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_12");

        while (GameTest.Text(screen, "Info/Level") == "1")
        {
            var path = Watch(run, screen);
            Assert.Equal(3, path.Count);
            screen = Repeat(run, path, true);
        }
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        var longer = Watch(run, screen);
        Assert.Equal(4, longer.Count);
        screen = Repeat(run, longer, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        var last = Watch(run, screen);
        run.Send("wait 60");
        screen = Repeat(run, last, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_12", 40, 120);
    }
}
