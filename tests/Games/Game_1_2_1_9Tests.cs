/*
 * Drives the picture memory game through a scripted run: level 1 is played right, one stage fails
 * on purpose, then the timer is run out and the last stage ends the run. PlayStage keeps the
 * sprite names of the last board in a ref list that the test carries between calls, so stages must
 * be played in order. The first call must land on the memorise screen to fill that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_1_9Tests
{
    /// <summary>The pictures of the screen, as path and sprite.</summary>
    static List<KeyValuePair<string, string>> Pictures(string screen)
    {
        // Group 1 is the path ending in an Item segment; a child of an item has a slash before the
        // two spaces and does not match. Group 2 is the sprite name.
        return Regex.Matches(screen, "(\\S+Gameboard/Pool/Item[^/\\s]*)  <(\\w+)>").Cast<Match>()
            .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value)).ToList();
    }

    /// <summary>Remembers the first screen and goes on; then taps the pictures that were on the
    /// previous screen (or a new one, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, ref List<string> previous, bool right)
    {
        if (screen.Contains("Memorize/Next"))
        {
            previous = Pictures(screen).Select(p => p.Value).ToList();
            screen = run.Send("tap Memorize/Next");
        }
        var pictures = Pictures(screen);
        // Keep the old list before replacing it, so the next stage compares against this board.
        var seen = previous;
        previous = pictures.Select(p => p.Value).ToList();
        if (!right)
            return run.Send("tap " + pictures.First(p => !seen.Contains(p.Value)).Key);
        // Matching is by sprite name, so every picture with a remembered sprite is tapped.
        foreach (var picture in pictures.Where(p => seen.Contains(p.Value)))
            screen = run.Send("tap " + picture.Key);
        return screen;
    }

    [Fact]
    public void TapThePicturesOfThePreviousScreen()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_9"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_9");
        List<string> previous = null;

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, ref previous, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        screen = PlayStage(run, screen, ref previous, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = PlayStage(run, screen, ref previous, true);
        Assert.Equal("Points: 40", GameTest.Text(screen, "GameOver/Score"));
        Assert.Equal("40", GameTest.Text(screen, "GameOver/Results/Score1"));
        // A new run starts from a screen to remember again.
        screen = run.Send("tap GameOver/CommonButtons/Restart");
        Assert.Contains("Memorize/Next", screen);
        run.Send("tap Info/Close");
        run.Quit();

        var model = run.Progress().Games["Game_1_2_1_9"];
        Assert.Equal(1, model.Completions);
        // Checked to 3 decimal places: 40 points over 150.
        Assert.Equal(40f / 150f, model.PQ, 3);
    }
}
