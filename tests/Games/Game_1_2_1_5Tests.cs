using System.Linq;
using Xunit;

public class Game_1_2_1_5Tests
{
    /// <summary>Counts the stars on the memorise screen, goes on to the buttons and taps the count
    /// (or one more, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, bool right)
    {
        var answer = GameTest.Items(screen, "Memorize/Stars/Item").Count + (right ? 0 : 1);
        screen = run.Send("tap Memorize/Next");
        return run.Send("tap " + GameTest.Items(screen, "Gameboard/Buttons/Item").First(b => b.Value == answer.ToString()).Key);
    }

    [Fact]
    public void TapTheNumberOfStarsInTime()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_5");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        // No answer in the stage's 10 s fails it: with no success yet at level 2, level 1 again.
        run.Send("tap Memorize/Next");
        screen = run.Send("wait 10");
        Assert.Equal("Game_1_2_1_5_Info_1", GameTest.Text(screen, "Info/Task"));
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        screen = PlayStage(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        // The stage under way runs out of its own time, and the run ends with it.
        screen = run.Send("wait 60");
        GameTest.GameOver(run, screen, "Game_1_2_1_5", 30, 120);
    }
}
