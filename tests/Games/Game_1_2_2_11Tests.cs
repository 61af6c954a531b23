using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_2_11Tests
{
    /// <summary>The shapes of the column, bottom first (the bottom one stands at 0,0).</summary>
    static string[] Column(string screen)
    {
        return screen.Split('\n').Where(l => l.Contains("Gameboard/Column/"))
            .OrderBy(l => { var at = Regex.Match(l, "\\(-?\\d+,(-?\\d+)\\)"); return at.Success ? int.Parse(at.Groups[1].Value) : 0; })
            .Select(l => Regex.Match(l, "<(\\w+)>").Groups[1].Value).ToArray();
    }

    /// <summary>Taps the bin of the bottom shape, or another bin.</summary>
    static string Sort(PlayerRun run, string screen, bool right)
    {
        var bin = "<bin_" + Column(screen)[0] + ">";
        var bins = screen.Split('\n').Where(l => l.Contains("Play/Bin") && !l.StartsWith("==="));
        return run.Send("tap " + bins.First(l => l.Contains(bin) == right).Split(' ')[0]);
    }

    [Fact]
    public void SendTheBottomShapeToItsBin()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_2_11"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_11");
        Assert.Equal(3, Column(screen).Length);
        Assert.Equal(2, GameTest.Items(screen, "Play/Bin").Count);

        // Level 1 sorts circles and squares; level 2 brings the triangles' bin, in the same stage.
        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Sort(run, screen, true);
        Assert.Equal("25", GameTest.Text(screen, "Info/Score"));
        Assert.Contains("<bin_triangle>", screen);
        Assert.Equal(3, Column(screen).Length);

        // A wrong bin at the start of level 2 takes the level back; the next stage has a new column.
        screen = Sort(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("25", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(3, Column(screen).Length);
        Assert.DoesNotContain("<bin_triangle>", screen);

        // The time runs out; the next right answer ends the run.
        screen = run.Send("wait 60");
        Assert.Equal("00:00", GameTest.Text(screen, "Info/Timer"));
        screen = Sort(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_11", 30, 400);
    }
}
