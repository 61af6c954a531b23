/*
 * Shows the game screen and starts the given game through its loader, logging the start to Google
 * Analytics.
 */
using Games;
using UnityEngine;

public class GameScreen : BaseScreen
{
    [SerializeField] private GameLoader _gameLoader;

    public override void Show()
    {
        base.Show();
    }

    public static void StartGame(string gameId, GameType gameType)
    {
        // The screen is shown before its loader is started.
        GameScreen screen = UI.ShowScreen("Game") as GameScreen;
        screen._gameLoader.StartGame(gameId, gameType);
        GoogleAnalyticsV4.instance.LogEvent("Game", "StartGame", gameId, 0);
    }
}
