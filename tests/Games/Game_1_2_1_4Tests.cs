using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Game_1_2_1_4Tests
{
    /// <summary>The notes the program played (logged) since that length of its log.</summary>
    static List<string> Heard(PlayerRun run, int since)
    {
        return Regex.Matches(run.Log.Substring(since), "AudioSource: (\\w+) plays").Select(m => m.Groups[1].Value).ToList();
    }

    /// <summary>On the listen screen taps each bell not yet known to hear its note, then goes on;
    /// hears the tune again from the speaker once it has played, and taps its bells (or a wrong
    /// bell first, to fail); returns the screen after the stage.</summary>
    static string PlayStage(PlayerRun run, string screen, Dictionary<string, string> bells, bool right)
    {
        if (screen.Contains("Listen/Next"))
        {
            foreach (var bell in GameTest.Items(screen, "Gameboard/Bells/").Select(b => b.Key).Where(b => !bells.ContainsValue(b)))
            {
                var since = run.Log.Length;
                run.Send("tap " + bell);
                bells[Heard(run, since).Single()] = bell;
            }
            run.Send("tap Listen/Next");
        }
        run.Send("wait 2");
        var mark = run.Log.Length;
        run.Send("tap Play/Speaker");
        run.Send("wait 2");
        var tune = Heard(run, mark);
        if (!right)
            return run.Send("tap " + bells.First(b => b.Key != tune[0]).Value);
        foreach (var note in tune)
            screen = run.Send("tap " + bells[note]);
        return screen;
    }

    [Fact]
    public void ListenToTheTuneAndRepeatIt()
    {
        var run = new PlayerRun().Seed(m => m.Games["Game_1_2_1_4"] = new GameModel { Purchased = true });
        var screen = GameTest.Open(run, "Memory", "Game_1_2_1_4");
        var bells = new Dictionary<string, string>();

        Assert.Equal(3, GameTest.Items(screen, "Gameboard/Bells/").Count);
        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = PlayStage(run, screen, bells, true);
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));
        Assert.Equal(3, bells.Count);
        screen = PlayStage(run, screen, bells, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("30", GameTest.Text(screen, "Info/Score"));

        screen = run.Send("wait 60");
        screen = PlayStage(run, screen, bells, true);
        GameTest.GameOver(run, screen, "Game_1_2_1_4", 40, 100);
    }
}
