using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_1_8Tests
{
    /// <summary>The number of each picture on the memorise screen: the number that stands on the
    /// picture's row nearest to its left.</summary>
    static Dictionary<string, string> Numbers(string screen)
    {
        var numbers = Regex.Matches(screen, "Numbers/\\S+  \"(\\d+)\" <\\w+> \\((-?\\d+),(-?\\d+)\\)").Cast<Match>()
            .Select(m => new { Text = m.Groups[1].Value, X = int.Parse(m.Groups[2].Value), Y = m.Groups[3].Value }).ToList();
        return Regex.Matches(screen, "Gameboard/Items/\\S+  <(\\w+)> \\((-?\\d+),(-?\\d+)\\)").Cast<Match>()
            .ToDictionary(m => m.Groups[1].Value, m => numbers.Where(n => n.Y == m.Groups[3].Value && n.X < int.Parse(m.Groups[2].Value))
                .OrderBy(n => n.X).Last().Text);
    }

    /// <summary>Reads the pairs when the memorise screen shows and goes on, then presses the number
    /// of the one picture shown (or another, to fail); returns the screen after the answer.</summary>
    static string Answer(PlayerRun run, string screen, ref Dictionary<string, string> numbers, bool right)
    {
        if (screen.Contains("Memorize/Next"))
        {
            numbers = Numbers(screen);
            Assert.Equal(int.Parse(GameTest.Text(screen, "Info/Level")) + 1, numbers.Count);
            screen = run.Send("tap Memorize/Next");
        }
        var picture = Assert.Single(Regex.Matches(screen, "Gameboard/Items/\\S+  <(\\w+)>").Cast<Match>()).Groups[1].Value;
        var number = numbers[picture];
        var button = GameTest.Items(screen, "Gameboard/Buttons/").First(b => (b.Value == number) == right);
        return run.Send("tap " + button.Key);
    }

    [Fact]
    public void PressTheNumberOfThePictureShown()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_8"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_8");
        Dictionary<string, string> numbers = null;

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Answer(run, screen, ref numbers, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        screen = Answer(run, screen, ref numbers, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = Answer(run, screen, ref numbers, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_8", 40, 150);
    }
}
