/*
 * Plays the Game_1_2_2_3 trainer through the start program. Pictures reads the printed board into
 * path and sprite pairs, and Answer taps a sprite shown twice or one shown once. The test clears
 * level 1, fails once at level 2, then lets the minute pass before one last right answer ends the
 * run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_2_3Tests
{
    /// <summary>The pictures of the board as path and sprite.</summary>
    static (string Path, string Sprite)[] Pictures(string screen)
    {
        // The path is the first run of non-space characters containing Gameboard/Pool/Item, and
        // the sprite is the first angle-bracketed name after the spaces; lines that don't match
        // are dropped.
        return screen.Split('\n').Select(l => Regex.Match(l, "^(\\S*Gameboard/Pool/Item\\S*)\\s+<([^>]+)>"))
            .Where(m => m.Success).Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToArray();
    }

    /// <summary>Taps a picture shown twice, or one shown once; returns the screen after the tap.</summary>
    static string Answer(PlayerRun run, string screen, bool right)
    {
        var groups = Pictures(screen).GroupBy(p => p.Sprite).ToList();
        // Before tapping, exactly one sprite must be doubled and every other single, so the group
        // chosen below is the only right or a surely wrong answer.
        Assert.Single(groups, g => g.Count() == 2);
        Assert.All(groups, g => Assert.InRange(g.Count(), 1, 2));
        return run.Send("tap " + groups.First(g => g.Count() == (right ? 2 : 1)).First().Path);
    }

    [Fact]
    public void FindThePictureShownTwice()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_3");

        Assert.Equal(9, Pictures(screen).Length);
        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Answer(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        // Level 2 grows the board from 9 to 12 pictures, and the failure below takes it back to 9.
        Assert.Equal(12, Pictures(screen).Length);
        screen = Answer(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(9, Pictures(screen).Length);

        // The screen after the wait is not read; the next right answer is the one that ends the
        // run, and GameOver checks it.
        run.Send("wait 60");
        screen = Answer(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_3", 40, 250);
    }
}
