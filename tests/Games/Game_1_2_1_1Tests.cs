using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_1_1Tests
{
    /// <summary>The kinds of the items on the memorise screen, in the order they stand.</summary>
    static List<string> Row(string screen)
    {
        return Regex.Matches(screen, "Gameboard/Items/\\S+  <(\\w+)>.*\\((-?\\d+),(-?\\d+)\\)")
            .OrderByDescending(m => int.Parse(m.Groups[3].Value)).ThenBy(m => int.Parse(m.Groups[2].Value))
            .Select(m => m.Groups[1].Value).ToList();
    }

    /// <summary>The value of a question such as "[E53935]20[-]+([43A047]11[-]x[1E88E5]2[-])".</summary>
    static string Evaluate(string question)
    {
        var expression = Regex.Replace(question, "\\[[0-9A-F]{6}\\]|\\[-\\]", "").Replace("x", "*");
        return Convert.ToInt32(new System.Data.DataTable().Compute(expression, null)).ToString();
    }

    /// <summary>Answers the question on the screen, then picks the kinds of the row in order (or a
    /// wrong kind first, to fail); returns the screen after the stage.</summary>
    static string Recall(PlayerRun run, List<string> row, string question, bool right)
    {
        var answer = Evaluate(GameTest.Text(question, "Question/Text"));
        var screen = run.Send("tap " + GameTest.Items(question, "Question/Answer").First(a => a.Value == answer).Key);
        if (!right)
            return run.Send("tap " + PlayerRun.PathOf(screen, "<" + new[] { "bottle_red", "bottle_green" }.First(k => k != row[0]) + "> [tap]"));
        foreach (var kind in row)
            screen = run.Send("tap " + PlayerRun.PathOf(screen, "<" + kind + "> [tap]"));
        return screen;
    }

    [Fact]
    public void RememberTheRowAnswerTheQuestionAndRecallTheRowInOrder()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_1");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Recall(run, Row(screen), run.Send("tap Memorize/Next"), true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(4, Row(screen).Count);
        screen = Recall(run, Row(screen), run.Send("tap Memorize/Next"), false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        // The memorise time runs out with the run's; the question waits for its answer.
        var row = Row(screen);
        screen = Recall(run, row, run.Send("wait 60"), true);
        GameTest.GameOver(run, screen, "Game_1_2_1_1", 40, 100);
    }
}
