using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstStartOpensTheTutorialGame()
    {
        var run = new PlayerRun();
        var screens = run.Run("tap Start");

        Assert.Contains("Logo/Start", screens[0]);
        Assert.Contains("Game_1_2_1_2(Clone)/Canvas/Description/Title  \"Game_1_2_1_2_Name\"", screens[1]);
    }
}
