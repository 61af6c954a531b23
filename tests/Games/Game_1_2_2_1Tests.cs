using System.Linq;
using Xunit;

public class Game_1_2_2_1Tests
{
    static readonly string[] Directions = { "Up", "Right", "Down", "Left" };

    /// <summary>Reads the aircraft (drawn facing left: turned -90 is up, turned 90 is down, flipped
    /// is right) and the task (Info_2 on the other background: the opposite way), then taps the
    /// right direction or the one after it; returns the screen after the tap.</summary>
    static string Answer(PlayerRun run, string screen, bool right)
    {
        var aircraft = screen.Split('\n').First(l => l.Contains("Gameboard/Aircraft"));
        var direction = aircraft.Contains("angle=-90") ? 0 : aircraft.Contains("angle=90") ? 2 : aircraft.Contains("flip=Horizontally") ? 1 : 3;
        if (GameTest.Text(screen, "Info/Task").EndsWith("_Info_2"))
            direction = (direction + 2) % 4;
        if (!right)
            direction = (direction + 1) % 4;
        return run.Send("tap Gameboard/Buttons/" + Directions[direction]);
    }

    [Fact]
    public void TapTheAircraftsDirectionOrItsOppositeOnTheOtherBackground()
    {
        var run = new PlayerRun().Seed();
        var screen = GameTest.Open(run, "Attention", "Game_1_2_2_1");

        while (GameTest.Text(screen, "Info/Level") == "1")
            screen = Answer(run, screen, true);
        Assert.Equal("50", GameTest.Text(screen, "Info/Score"));
        screen = Answer(run, screen, false);
        Assert.Equal("1", GameTest.Text(screen, "Info/Level"));
        Assert.Equal("50", GameTest.Text(screen, "Info/Score"));

        run.Send("wait 60");
        screen = Answer(run, screen, true);
        GameTest.GameOver(run, screen, "Game_1_2_2_1", 60, 600);
    }
}
