/*
 * Plays the Game_1_2_2_4 trainer by reading each item's Primary line to find the single pair that
 * shares a pattern. The test clears level 1, checks the board grows from 9 to 12 items, fails once
 * to drop back to level 1, and ends the run with a right answer after the minute.
 */
using System.Linq;
using Xunit;

public class Game_1_2_2_4Tests
{
    /// <summary>Finds the two items with the same pattern and taps one (or an item outside the
    /// pair, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, bool right)
    {
        // Each key ends in "/Primary", 8 characters, so cutting them gives the item's path; the
        // pattern is the text after the first '<' on that item's line.
        var items = GameTest.Items(screen, "Gameboard/Pool/Item").Where(i => i.Key.EndsWith("/Primary"))
            .Select(i => new { Item = i.Key.Substring(0, i.Key.Length - 8), Pattern = screen.Split('\n').First(l => l.StartsWith(i.Key + " ")).Split('<')[1] })
            .ToList();
        var pair = items.GroupBy(i => i.Pattern).Single(g => g.Count() == 2).Select(i => i.Item).ToList();
        // With n items and exactly one pair there are n - 1 distinct patterns, so a second pair or
        // a triple fails here.
        Assert.Equal(items.Count - 1, items.Select(i => i.Pattern).Distinct().Count());
        // A right answer taps the pair's second item; a wrong one taps the first item outside the
        // pair.
        return run.Send("tap " + (right ? pair[1] : items.First(i => !pair.Contains(i.Item)).Item));
    }

    [Fact]
    public void FindTheTwoItemsWithTheSamePattern()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_2_4"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_4");
        Assert.Equal(9, GameTest.Items(screen, "/Primary").Count);

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(12, GameTest.Items(screen, "/Primary").Count);
        screen = PlayStage(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = PlayStage(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_4", 40, 150);
    }
}
