/*
 * Plays Game_1_2_1_2: PlayStage reads each tile's number from the memorise screen, goes on, and
 * taps the tiles from smallest to largest, or the second tile first to fail. The test also checks
 * that level 1 shows more than one distinct board.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class Game_1_2_1_2Tests
{
    /// <summary>Reads the numbers from the memorise screen, then taps the tiles in order (or the
    /// second first, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, bool right)
    {
        // Parsing as int puts 10 after 9, where a text sort would put "10" before "2".
        var tiles = GameTest.Items(screen, "Gameboard/Pool/Item").OrderBy(t => int.Parse(t.Value)).ToList();
        run.Send("tap Memorize/Next");
        if (!right)
            return run.Send("tap " + tiles[1].Key);
        foreach (var tile in tiles)
            screen = run.Send("tap " + tile.Key);
        return screen;
    }

    [Fact]
    public void TapTheNumberedTilesInAscendingOrder()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_2");

        var boards = new HashSet<string>();
        while (GameTest.Text(screen, "Info/Level") == "1")
        {
            // The joined Item lines of each screen stand for its board, and the set must hold more
            // than one board by the end of level 1.
            boards.Add(string.Join(" ", screen.Split('\n').Where(l => l.Contains("Gameboard/Pool/Item") && !l.StartsWith("==="))));
            screen = PlayStage(run, screen, true);
        }
        Assert.True(boards.Count > 1, "every board the same:\n" + string.Join("\n", boards));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        screen = PlayStage(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = PlayStage(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_2", 40, 120);
    }
}
