using System.Collections.Generic;
using System.Linq;
using Xunit;

public class Game_1_2_1_7Tests
{
    /// <summary>The pictures on the board, as path and sprite name.</summary>
    static Dictionary<string, string> Board(string screen)
    {
        return screen.Split('\n').Where(l => l.Contains("Gameboard/Pool/Item") && !l.StartsWith("==="))
            .ToDictionary(l => l.Substring(0, l.IndexOf("  ")), l => l.Substring(l.IndexOf('<') + 1, l.IndexOf('>') - l.IndexOf('<') - 1));
    }

    /// <summary>Taps the one picture that was not on the board before (or one that was, to fail);
    /// returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, Dictionary<string, string> before, string screen, bool right)
    {
        var board = Board(screen);
        var fresh = board.Where(p => !before.Values.Contains(p.Value)).ToList();
        Assert.Single(fresh);
        return run.Send("tap " + (right ? fresh[0].Key : board.Keys.First(k => k != fresh[0].Key)));
    }

    [Fact]
    public void TapThePictureThatIsNew()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_7"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_7");

        // Level 1 shows one picture to remember; then the board has one picture more each stage.
        var before = Board(screen);
        Assert.Single(before);
        screen = run.Send("tap Memorize/Next");
        while (GameTest.Text(screen, "Info/Level") == "1")
        {
            var board = Board(screen);
            screen = PlayStage(run, before, screen, true);
            before = board;
        }
        Assert.Equal(5, Board(screen).Count);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        var last = Board(screen);
        screen = PlayStage(run, before, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        // After a failure the oldest picture goes and a new one comes: as many as before.
        Assert.Equal(5, Board(screen).Count);

        run.Send("wait 60");
        screen = PlayStage(run, last, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_7", 40, 120);
    }
}
