using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_2_12Tests
{
    /// <summary>The owls on the screen as path and colour.</summary>
    static (string Path, string Colour)[] Owls(string screen)
    {
        return screen.Split('\n').Where(l => l.Contains("Gameboard/Owls/") && !l.StartsWith("==="))
            .Select(l => (l.Substring(0, l.IndexOf("  ")), Regex.Match(l, "#[0-9A-F]{6}").Value)).ToArray();
    }

    /// <summary>The colour most owls wear.</summary>
    static string Palette(string screen)
    {
        return Owls(screen).GroupBy(o => o.Colour).OrderByDescending(g => g.Count()).First().Key;
    }

    /// <summary>Taps the owl whose colour has shifted, or one that has kept the palette's.</summary>
    static string Spot(PlayerRun run, string screen, bool right)
    {
        var palette = Palette(screen);
        return run.Send("tap " + Owls(screen).First(o => (o.Colour != palette) == right).Path);
    }

    [Fact]
    public void TapTheOwlWhoseColourShifts()
    {
        var run = new PlayerRun().Seed(m =>
        {
            for (var n = 1; n <= 16; n++)
                m.Puzzles["Puzzle_" + n] = new PuzzleModel { Complete = true };
        });
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_12");
        Assert.Equal(20, Owls(screen).Length);
        Assert.Single(Owls(screen), o => o.Colour != Palette(screen));
        var palette = Palette(screen);

        // Level 1: only owls; level 2 rebuilds the board with two cats and the next palette.
        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Spot(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(18, Owls(screen).Length);
        Assert.Equal(2, GameTest.Items(screen, "Gameboard/Cats/").Count);
        Assert.NotEqual(palette, Palette(screen));

        // An owl that has not changed ends the stage and takes the level back.
        screen = Spot(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(20, Owls(screen).Length);

        // Rounds left alone cost nothing; the first round after the time is out ends the run.
        screen = run.Send("wait 60");
        GameTest.GameOver(run, screen, "Game_1_2_2_12", 30, 400);
    }
}
