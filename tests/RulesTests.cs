/*
 * Checks rules without the start program: GameModel's best and last score lists and PQ,
 * IntSaveParam defaults, change events and PlayerPrefs storage, and the date helpers.
 */
using System;
using Game.ParamSystem;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void ScoresKeepThreeBestAndThreeLastAndThePQAveragesBoth()
    {
        var model = new GameModel();
        // Scores 70, 90, 100, 80 in that order.
        foreach (var score in new[] { 70, 90, 100, 80 })
            GamesSystem.UpdateGameModelScore(model, score);
        GamesSystem.UpdateGameModelPQ(model, 100);

        // Best keeps the top three, highest first: 100, 90, 80; last keeps the three newest,
        // newest first: 80, 100, 90.
        Assert.Equal(new[] { 100, 90, 80 }, model.BestScores.ConvertAll(s => s.Score));
        Assert.Equal(new[] { 80, 100, 90 }, model.LastScores.ConvertAll(s => s.Score));
        // Both lists average 90, which over a reference of 100 gives 0.9.
        Assert.Equal(0.9f, model.PQ, 3);
    }

    [Fact]
    public void AnEqualBestScoreReplacesTheOlderOne()
    {
        var model = new GameModel();
        model.BestScores.AddRange(new[] { new GameScoreModel { Score = 50, Timestamp = 1 }, new GameScoreModel { Score = 40, Timestamp = 1 }, new GameScoreModel { Score = 40, Timestamp = 2 } });
        // An equal 40 pushes out the older 40 (timestamp 1), so the list stays at three.
        GamesSystem.UpdateGameModelScore(model, 40);

        Assert.Equal(new[] { 50, 40, 40 }, model.BestScores.ConvertAll(s => s.Score));
        Assert.DoesNotContain(model.BestScores, s => s.Timestamp == 1 && s.Score == 40);
    }

    [Fact]
    public void SavedParamsReadTheirDefaultKeepWhatIsSetAndTellOnlyChanges()
    {
        TestData.Fresh();
        var param = new IntSaveParam("test_param", 5);
        var changes = 0;
        param.OnChange += v => changes++;

        Assert.Equal(5, param.value);
        param.value = 7;
        // The same value set twice raises OnChange only once.
        param.value = 7;

        Assert.Equal(1, changes);
        Assert.Equal(7, PlayerPrefs.GetInt("test_param"));
        // A new param on the same key reads the stored 7, not its default of 5.
        Assert.Equal(7, new IntSaveParam("test_param", 5).value);
    }

    [Fact]
    public void DatesRoundTripThroughUnixTimestampsAndDayKeys()
    {
        var time = new DateTime(2026, 12, 14, 18, 30, 5, DateTimeKind.Local);

        // A local time survives a round trip through a Unix timestamp to the second.
        Assert.Equal(time, time.ToUnixTimestamp().FromUnixTimestamp());
        Assert.Equal(time.Date, DateTime.Parse(time.ToYYYYMMDD()));
        Assert.Equal(1, new DateTime(2027, 1, 4).GetWeekISO());
    }
}
