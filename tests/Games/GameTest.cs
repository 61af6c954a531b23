using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Steps shared by the games' tests: open a game from the trainers screen, read its board, end
/// the run and read the game-over panel.
/// </summary>
public static class GameTest
{
    /// <summary>Main screen, Play, Trainers, the game's kind, its icon, then Next on its
    /// description; returns the first screen of the run.</summary>
    public static string Open(PlayerRun run, string kind, string game)
    {
        run.Start();
        run.Send("tap Logo/Start");
        run.Send("tap MainScreen/Play");
        run.Send("tap Play/Trainers");
        var trainers = run.Send("tap Trainers/Kinds/" + kind);
        var description = run.Send("tap " + PlayerRun.PathOf(trainers, "<" + game + ">"));
        Assert.Contains("Description/Title  \"" + game + "_Name\"", description);
        return run.Send("tap Description/Next");
    }

    /// <summary>Lines of the screen whose path contains the part, as path and text (the text in
    /// quotes, if any).</summary>
    public static List<KeyValuePair<string, string>> Items(string screen, string pathPart)
    {
        return screen.Split('\n').Where(l => l.Contains(pathPart) && !l.StartsWith("==="))
            .Select(l =>
            {
                var m = Regex.Match(l, "^(\\S+)(?:\\s+\"([^\"]*)\")?");
                return new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value);
            }).ToList();
    }

    /// <summary>The text of the first line whose path ends with the tail.</summary>
    public static string Text(string screen, string tail)
    {
        return Items(screen, tail).First(i => i.Key.EndsWith(tail)).Value;
    }

    /// <summary>Checks the game-over panel shows the run's score as points and first result,
    /// leaves the game, quits, and checks the saved progress: one completion, PQ = score over
    /// the reference score.</summary>
    public static void GameOver(PlayerRun run, string screen, string game, int score, int reference)
    {
        Assert.Equal("Points: " + score, Text(screen, "GameOver/Score"));
        Assert.Equal(score.ToString(), Text(screen, "GameOver/Results/Score1"));
        run.Send("tap GameOver/Back");
        run.Quit();

        var model = run.Progress().Games[game];
        Assert.Equal(1, model.Completions);
        Assert.Equal((float)score / reference, model.PQ, 3);
    }
}
