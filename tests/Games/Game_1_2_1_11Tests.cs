using System.Collections.Generic;
using System.Linq;
using Xunit;

public class Game_1_2_1_11Tests
{
    /// <summary>The cell that the player or the enemy stands on.</summary>
    static string Cell(string screen, string who)
    {
        var path = GameTest.Items(screen, "/" + who).Single().Key;
        return path.Substring(0, path.Length - who.Length - 1);
    }

    /// <summary>Watches the enemy run ahead from the player's cell until the player may move;
    /// returns its trail.</summary>
    static List<string> Watch(PlayerRun run, string screen)
    {
        var trail = new List<string> { Cell(screen, "Player") };
        while (true)
        {
            var enemy = Cell(screen, "Enemy");
            if (enemy != trail.Last())
                trail.Add(enemy);
            if (GameTest.Text(screen, "Info/Task") == "Game_1_2_1_11_Info_2")
                return trail;
            screen = run.Send("wait 0.25");
        }
    }

    /// <summary>Follows the trail up to the enemy, which waits there (or taps a cell off it, to
    /// fail); returns the screen after the stage.</summary>
    static string Follow(PlayerRun run, string screen, List<string> trail, bool right)
    {
        if (!right)
            return run.Send("tap " + GameTest.Items(screen, "Gameboard/Pool/Item").First(c => c.Key != trail[1]).Key);
        for (var i = 1; ; i++)
        {
            screen = run.Send("tap " + trail[i]);
            // The enemy's cell catches it: the next stage runs ahead, or the run is over.
            if (i == trail.Count - 1)
                return screen;
            Assert.Equal(trail[i], Cell(screen, "Player"));
            Assert.Equal(trail.Last(), Cell(screen, "Enemy"));
        }
    }

    [Fact]
    public void FollowTheEnemysTrailUntilItIsCaught()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_11"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_11");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Follow(run, screen, Watch(run, screen), true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        screen = Follow(run, screen, Watch(run, screen), false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        var trail = Watch(run, screen);
        screen = run.Send("wait 60");
        Assert.Equal("00:00", GameTest.Text(screen, "Info/Timer"));
        screen = Follow(run, screen, trail, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_11", 40, 100);
    }
}
