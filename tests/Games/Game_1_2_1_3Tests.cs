/*
 * Plays Game_1_2_1_3: PlayStage reads which cells carry a Mark child on the memorise screen, goes
 * on, then taps those cells, or an unmarked cell to fail. The test clears level 1, fails level 2,
 * then ends the run after the time is waited out.
 */
using System.Linq;
using Xunit;

public class Game_1_2_1_3Tests
{
    /// <summary>Reads the marked cells from the memorise screen, then taps them (or an unmarked
    /// cell, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, bool right)
    {
        var cells = GameTest.Items(screen, "Gameboard/Pool/Cell").Select(c => c.Key).ToList();
        // Marks show as their own lines under the cell, so cutting the 5 characters of "/Mark"
        // gives the cell's path.
        var marked = cells.Where(c => c.EndsWith("/Mark")).Select(c => c.Substring(0, c.Length - 5)).ToList();
        run.Send("tap Memorize/Next");
        if (!right)
            return run.Send("tap " + cells.First(c => !c.EndsWith("/Mark") && !marked.Contains(c)));
        foreach (var cell in marked)
            screen = run.Send("tap " + cell);
        return screen;
    }

    [Fact]
    public void TapTheCellsThatWereMarked()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_3");

        // The board has 9 cells, and the Mark lines are left out of the count.
        Assert.Equal(9, GameTest.Items(screen, "Gameboard/Pool/Cell").Count(c => !c.Key.EndsWith("/Mark")));
        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(4, GameTest.Items(screen, "/Mark").Count);
        screen = PlayStage(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = PlayStage(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_3", 40, 120);
    }
}
