using System.Linq;
using Xunit;

public class Game_1_2_2_2Tests
{
    /// <summary>Reads the ink of the word and taps the answer naming it, or the answer naming the
    /// word itself (never its ink); returns the screen after the tap.</summary>
    static string Answer(PlayerRun run, string screen, bool right)
    {
        var word = screen.Split('\n').First(l => l.Contains("Gameboard/Word"));
        var ink = word.Substring(word.IndexOf("text-color=") + 11, 7);
        var inkName = ink == "#FF0000" ? "RED" : ink == "#00FF00" ? "GREEN" : "BLUE";
        var text = GameTest.Text(screen, "Gameboard/Word");
        Assert.NotEqual(inkName, text);
        var name = right ? inkName : text;
        var button = GameTest.Items(screen, "Play/Buttons/Answer").Single(b => b.Value == name);
        return run.Send("tap " + button.Key);
    }

    [Fact]
    public void NameTheInkColourOfTheWord()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_2");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Answer(run, screen, true);
        Assert.Equal("50", GameTest.Text(screen, "Info/Score"));
        screen = Answer(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("50", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = Answer(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_2", 60, 600);
    }
}
