using System.Collections.Generic;
using System.Linq;
using Xunit;

public class Game_1_2_1_6Tests
{
    /// <summary>Watches the memorise screen until it closes, noting each tile as it lights up;
    /// returns the tiles in the order shown.</summary>
    static List<string> Watch(PlayerRun run, string screen)
    {
        var sequence = new List<string>();
        var lit = new List<string>();
        while (screen.Contains("Canvas/Memorize/Next"))
        {
            var now = GameTest.Items(screen, "/Primary").Select(i => i.Key.Replace("/Primary", "")).ToList();
            sequence.AddRange(now.Except(lit));
            lit = now;
            screen = run.Send("wait 0.1");
        }
        return sequence;
    }

    /// <summary>Repeats the shown tiles (or taps a tile other than the first, to fail); returns the
    /// screen after the stage.</summary>
    static string Repeat(PlayerRun run, string screen, List<string> sequence, bool right)
    {
        if (!right)
            return run.Send("tap " + GameTest.Items(screen, "Gameboard/Pool/Item").First(t => t.Key != sequence[0] && t.Key.Split('/').Last().StartsWith("Item")).Key);
        foreach (var tile in sequence)
            screen = run.Send("tap " + tile);
        return screen;
    }

    [Fact]
    public void RepeatTheTilesInTheOrderShown()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_6"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_6");

        var lengths = new List<int>();
        while (GameTest.Text(screen, "Info/Level") == "1")
        {
            var sequence = Watch(run, screen);
            lengths.Add(sequence.Count);
            screen = Repeat(run, screen, sequence, true);
        }
        // One tile more after each success.
        Assert.Equal(new[] { 1, 2, 3 }, lengths);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        var four = Watch(run, screen);
        Assert.Equal(4, four.Count);
        screen = Repeat(run, screen, four, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        // A failure takes the last tile off; the rest is shown again.
        var three = Watch(run, screen);
        Assert.Equal(four.Take(3), three);
        run.Send("wait 60");
        screen = Repeat(run, screen, three, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_6", 40, 100);
    }
}
