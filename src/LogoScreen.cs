/*
 * Decides where the start button leads: the tutorial game on the first game start, the daily bonus
 * screen when a bonus is due, and the main screen otherwise.
 */
using UnityEngine;

public class LogoScreen : BaseScreen
{
    [SerializeField] private DailyBonusScreen _dailyBonusScreen;
    [SerializeField] private MainScreen _mainScreen;
    [SerializeField] private GameObject _startButton;

    public override void Show()
    {
        base.Show();
    }

    protected void OnEnable()
    {
        UIEventListener.Get(_startButton).onClick += StartButton_onClick;
    }

    protected void OnDisable()
    {
        UIEventListener.Get(_startButton).onClick -= StartButton_onClick;
    }

    private void StartButton_onClick(GameObject go)
    {
        // Only an exact count of 1 starts the tutorial game.
        if (ProgressSystem.GetGameStarts() == 1)
        {
            GameScreen.StartGame(GamesSystem.GamesConfig.TutorialGame, GameType.Tutorial);
        }
        else if (ProgressSystem.HasDailyBonus)
        {
            // The bonus screen's properties are filled before it is shown, because its Show reads
            // them.
            _dailyBonusScreen.DaysInRow = ProgressSystem.DaysInRow;
            _dailyBonusScreen.CurrencyValue = ProgressSystem.CurrencyConfig.DailyBonus;
            UI.ShowScreen(_dailyBonusScreen);
        }
        else
        {
            UI.ShowScreen(_mainScreen);
        }
    }
}
