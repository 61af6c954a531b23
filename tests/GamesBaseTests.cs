/*
 * Exercises the shared game framework in-process, alongside a config parse. One test parses a
 * comma-separated grid with quoted cells and checks the cell named in a bad-value error. The
 * others start Game_1_2_1_2 through GameScreen, drive it with Host taps and simulated seconds, and
 * check the Game's level bookkeeping, the game-over panel, the saved GameModel, the tournament
 * screen and the daily practice reward. Each of those starts from TestData.Fresh and StartMain
 * before StartGame.
 */
using System;
using System.Linq;
using Games;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared game framework through a real game (the tutorial game, Game_1_2_1_2) in the real
/// Main prefab, and the config parser through a real game's config.
/// </summary>
public class GamesBaseTests
{
    /// <summary>
    /// Rows are the game name, Time, Reference, the stage header, then one row per level; the
    /// quoted Grid cell "4,3" keeps its comma inside one cell and reads as 4 columns by 3 rows.
    /// </summary>
    const string Grid = "Game_1_2_1_3,,,,,\nTime,60,,,,\nReference,100,,,,\nLevel,Passing,Points,ItemsCount,Grid,RememberTime\n" +
                        "1,3,10,3,\"3,3\",3\n2,3,10,4,\"4,3\",3\n";

    [Fact]
    public void TheParserReadsQuotedCellsAndStagesAndNamesABadCell()
    {
        var config = new Games.Game_1_2_1_3.GameConfig();
        config.Load(Grid);

        Assert.Equal(2, config.Stages.Length);
        Assert.Equal(4, config.Stages[1].Columns);
        Assert.Equal(3, config.Stages[1].Rows);
        Assert.Equal(60, config.Duration);
        Assert.Equal(3, config.SharedStages[0].Passing);

        // The sixth row is level 2, so a bad fourth cell there must be named D6, and a bad second
        // cell B6.
        var error = Assert.Throws<FormatException>(() => new Games.Game_1_2_1_3.GameConfig().Load(Grid.Replace("2,3,10,4", "2,3,10,x")));
        Assert.Contains("cell=D6", error.Message);
        error = Assert.Throws<FormatException>(() => new Games.Game_1_2_1_3.GameConfig().Load(Grid.Replace("2,3,10,4", "2,three,10,4")));
        Assert.Contains("cell=B6", error.Message);
    }

    /// <summary>
    /// Finds the Game the start created and taps Next on the description, so play has begun when it
    /// returns.
    /// </summary>
    static Games.Game StartGame(GameType type)
    {
        GameScreen.StartGame("Game_1_2_1_2", type);
        var game = UnityEngine.Object.FindObjectOfType<Games.Game>();
        Host.Tap("Description/Next");
        return game;
    }

    /// <summary>Taps the tiles of the stage in their order.</summary>
    static void WinStage(Games.Game game)
    {
        Host.Tap("Memorize/Next");
        // Taps every UIItem in Id order, the order this test treats as winning, then gives the
        // game a second of simulated time.
        foreach (var item in game.GetComponentsInChildren<UIItem>().OrderBy(i => i.Id))
            Host.Tap(Host.PathOf(item.gameObject));
        Host.Advance(1f);
    }

    [Fact]
    public void LevelGoesUpAfterPassingSuccessesDownAfterAFailureAtZeroAndOnlySeemsToAtLevelOne()
    {
        TestData.Fresh();
        TestData.StartMain();
        var game = StartGame(GameType.Training);

        // At level 1 a failure cannot lower the level, so only IsLastLevelFakeDown is set.
        game.StageFailed();
        Assert.True(game.IsLastLevelFakeDown);
        Assert.Equal(1, game.Level);
        // Three successes match the config's Passing of 3, so the level rises to 2 and progress
        // resets; at 10 points each the score is 30.
        for (int i = 0; i < 3; i++) game.StageSuccess();
        Assert.True(game.IsLastLevelUp);
        Assert.Equal(2, game.Level);
        Assert.Equal(0, game.Progress);
        Assert.Equal(30, game.Score);

        game.StageSuccess();
        // One success puts progress at 1; a failure then only resets progress to 0, and the second
        // failure at 0 drops to level 1, where progress stands at 2.
        game.StageFailed();
        Assert.False(game.IsLastLevelDown);
        Assert.Equal(0, game.Progress);
        game.StageFailed();
        Assert.True(game.IsLastLevelDown);
        Assert.Equal(1, game.Level);
        Assert.Equal(2, game.Progress);
    }

    [Fact]
    public void TheTimerEndsTheRunAtTheEndOfAStageNotInsideIt()
    {
        TestData.Fresh();
        TestData.StartMain();
        var game = StartGame(GameType.Training);
        // 61 seconds passes the 60-second limit mid-stage; the game stays in PlayState with the
        // panel hidden until the stage is won.
        Host.Advance(61f);

        Assert.True(game.IsTimerOver);
        Assert.IsType<Games.Game_1_2_1_2.PlayState>(game.StateMachine.CurrentState);
        Assert.False(game.Canvas.GetPanel<GameOverPanel>().gameObject.activeSelf);

        WinStage(game);
        Assert.True(game.Canvas.GetPanel<GameOverPanel>().gameObject.activeSelf);
        Assert.Contains("GameOver/Score  \"Points: 10\"", Host.View());
    }

    [Fact]
    public void ACompletedRunRecordsItsScoresAndTheKindsPQ()
    {
        TestData.Fresh();
        TestData.StartMain();
        var game = StartGame(GameType.Training);
        WinStage(game);
        WinStage(game);
        Host.Advance(61f);
        // Two stages won, then the minute passes and a third win ends the run: 3 × 10 = 30 points.
        WinStage(game);

        var model = GamesSystem.GetGameModel("Game_1_2_1_2");
        Assert.Equal(1, model.Starts);
        Assert.Equal(1, model.Completions);
        Assert.Equal(30, model.BestScores[0].Score);
        Assert.Equal(30, model.LastScores[0].Score);
        // PQ is 30 / 120 = 0.25, so the Memory average must be 2 × 0.25 / 16 × 1.2 = 0.0375.
        Assert.Equal(30f / 120f, model.PQ, 3);
        Assert.Equal(2 * model.PQ / 16 * 1.2f, GamesSystem.GetAveragePQ(GameKind.Memory), 3);
    }

    [Fact]
    public void ATournamentRunsScoreReachesTheServerAndTheTournamentScreen()
    {
        TestData.Fresh();
        // Two server players with tournament scores 120 and 10; with the run's 20 points the local
        // player is second of three, better than one of three, 33%.
        TestData.SeedServer(
            new Game.Remote.ExtendedPlayerData { sid = 1, name = "Ann", tournament = new Game.Remote.TournamentData { score = 120 } },
            new Game.Remote.ExtendedPlayerData { sid = 2, name = "Dan", tournament = new Game.Remote.TournamentData { score = 10 } });
        TestData.StartMain();
        UI.ShowScreen("TournamentScreen");
        var game = StartGame(GameType.Tournament);
        WinStage(game);
        Host.Advance(61f);
        WinStage(game);
        Host.Tap("GameOver/Back");

        var view = Host.View();
        Assert.Contains("Player/Score  \"20\"", view);
        Assert.Contains("Top/T2/Name  \"Local Player\"", view);
        Assert.Contains("Top/T2/Gold  \"20\"", view);
        Assert.Contains("Player/Result  \"Better than 33% of players\"", view);
        Assert.Contains("Player/Price  \"20 [D]\"", view);
        // One finished tournament run counts as one attempt in the server record of the local SID.
        Assert.Equal(1, TestData.ServerRecord(User.SID.value).tournament.attempts);
    }

    [Fact]
    public void APracticeRunInTheDailySlotPaysItsReward()
    {
        TestData.Fresh();
        TestData.StartMain();
        // Puts this game in the first daily slot with status 0, and completes the DoDailyTraining
        // puzzle first so its reward does not land in the money compared below.
        User.TrainingGameOne.value = "Game_1_2_1_2";
        User.TrainingGameStatus.value = 0;
        PuzzlesSystem.CompletePuzzle(GamePuzzle.DoDailyTraining);
        var money = User.Money.value;
        var game = StartGame(GameType.Practice);
        Host.Advance(61f);
        WinStage(game);

        Assert.Equal(1, User.TrainingGameStatus.value);
        // The stage won after the minute ends the practice run, which marks the slot status 1 and
        // adds 10 to the money.
        Assert.Equal(money + 10, User.Money.value);
    }
}
