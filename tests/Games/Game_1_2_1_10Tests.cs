using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_1_10Tests
{
    /// <summary>Opens the boxes one by one, never one opened since the last coin nor one whose coin
    /// was found, until the score moves (or opens the first box twice, to fail); returns the
    /// screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, bool right)
    {
        var boxes = GameTest.Items(screen, "Gameboard/Pool/Box").Select(b => b.Key)
            .Where(b => Regex.IsMatch(b, "Box\\(Clone\\)(#\\d+)?$")).ToList();
        if (!right)
        {
            run.Send("tap " + boxes[0]);
            return run.Send("tap " + boxes[0]);
        }
        var score = GameTest.Text(screen, "Info/Score");
        var found = new List<string>();
        while (true)
        {
            foreach (var box in boxes.Where(b => !found.Contains(b)))
            {
                screen = run.Send("tap " + box);
                if (GameTest.Text(screen, "Info/Score") != score)
                    return screen;
                if (screen.Contains(box + "/Coin  <coin>"))
                {
                    found.Add(box);
                    break;
                }
            }
        }
    }

    [Fact]
    public void FindTheCoinInEveryBox()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_10"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_10");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        screen = PlayStage(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = PlayStage(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_10", 40, 120);
    }
}
