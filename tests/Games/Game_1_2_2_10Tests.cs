using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_2_10Tests
{
    /// <summary>The colour and the place (x, y in pixels) of each line whose path contains the
    /// part.</summary>
    static List<(string Colour, int X, int Y)> Looks(string screen, string pathPart)
    {
        return screen.Split('\n').Where(l => l.Contains(pathPart)).Select(l =>
        {
            var at = Regex.Match(l, "\\((-?\\d+),(-?\\d+)\\)");
            return at.Success ? (Regex.Match(l, "#[0-9A-F]{6}").Value, int.Parse(at.Groups[1].Value), int.Parse(at.Groups[2].Value))
                : (Regex.Match(l, "#[0-9A-F]{6}").Value, 0, 0);
        }).ToList();
    }

    /// <summary>Memorises the tiles of the board (a screen before Next), answers the arrows
    /// right or, once, wrong, and returns the screen after the last answer: a new board or the
    /// game-over panel.</summary>
    static string PlayBoard(PlayerRun run, string board, string screen, bool right)
    {
        var cells = Looks(board, "Gameboard/Cells/").Select(c => (c.X, c.Y)).ToList();
        var columns = cells.Select(c => c.X).Distinct().OrderBy(x => x).ToList();
        var step = columns[1] - columns[0];
        var tiles = Looks(board, "Gameboard/Tiles/").ToDictionary(t => t.Colour, t => (t.X, t.Y));
        if (screen.Contains("Memorize/Next"))
            screen = run.Send("tap Memorize/Next");
        while (screen.Contains("Play/Arrow"))
        {
            var arrow = screen.Split('\n').First(l => l.Contains("Play/Arrow"));
            var colour = Regex.Match(arrow, "#[0-9A-F]{6}").Value;
            var turn = Regex.Match(arrow, "angle=(-?\\d+)");
            // Unturned the arrow points up (North); the turn is counter-clockwise.
            var dir = ((turn.Success ? int.Parse(turn.Groups[1].Value) : 0) + 360) % 360 / 90;
            var tile = tiles[colour];
            var to = (X: tile.X + new[] { 0, -step, 0, step }[dir], Y: tile.Y + new[] { step, 0, -step, 0 }[dir]);
            var yes = cells.Contains(to);
            screen = run.Send(yes == right ? "tap Play/Yes" : "tap Play/No");
            if (!right)
                return screen;
            if (yes)
                tiles[colour] = to;
        }
        return screen;
    }

    [Fact]
    public void AnswerWhetherTheTileCanStepWhereTheArrowPoints()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_2_10"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_10");
        Assert.Equal(2, Looks(screen, "Gameboard/Tiles/").Count);
        Assert.Equal(9, Looks(screen, "Gameboard/Cells/").Count);

        // Level 1: three right answers on one board; level 2 brings a new board of three tiles.
        screen = PlayBoard(run, screen, screen, true);
        Assert.Equal("2", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(3, Looks(screen, "Gameboard/Tiles/").Count);

        // A wrong answer at the start of level 2 takes the level back and ends the board.
        screen = PlayBoard(run, screen, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Contains("Memorize/Next", screen);

        // The time runs out while the tiles are shown; the next answer ends the run.
        var board = screen;
        screen = run.Send("wait 60");
        Assert.Equal("00:00", GameTest.Text(screen, "Info/Timer"));
        screen = PlayBoard(run, board, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_10", 40, 400);
    }
}
