/*
 * Shows the main hub: an average-PQ wreath, radial progress for puzzles, achievements, PQ and
 * competitions, icons of the latest achievements, and a news button when news exists. Show then
 * walks a fixed list of tutorial tooltips and opens the first one that applies, with some hints
 * held back until enough game starts have passed. The public ClickExecuted methods mark the
 * matching hint done when its button is pressed, so a later Show moves on to another hint.
 */
using UnityEngine;

public class MainScreen : BaseScreen
{
    /// <summary>
    /// Sprites for the latest achievements, filled in order; any surplus ones are hidden.
    /// </summary>
    [SerializeField] private UISprite[] _achievements;
    [SerializeField] private UIWreath _wreath;
    [SerializeField] private UIProgressRadial _puzzlessProgress;
    [SerializeField] private UIProgressRadial _achievementsProgress;
    [SerializeField] private UIProgressRadial _pqProgress;
    [SerializeField] private UIProgressRadial _competitionsProgress;
    [SerializeField] private GameObject _newsButton;

    public override void Show()
    {
        base.Show();
        // One PQ value feeds both the wreath and the PQ ring.
        float pq = GamesSystem.GetTotalAveragePQ();
        _wreath.Value = pq;
        _puzzlessProgress.Value = PuzzlesSystem.GetPuzzlesProgress();
        _achievementsProgress.Value = AchievementsSystem.GetProgress();
        _pqProgress.Value = pq;
        // Training status is read in thirds: 2 gives about 0.67 and 3 fills the ring.
        _competitionsProgress.Value = (User.TrainingGameStatus.value/3f);
        _newsButton.SetActive(User.News.Count != 0);
        UpdateAchievements();

        // Each tooltip that opens sets this flag, so the checks below are skipped once one has
        // opened.
        bool showTutorial = false;

        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapPlayButton))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapPlayButton,
                162,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
        
        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapSettings))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapSettings,
                -110,
                242,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }

        // The shop and achievements hints wait until the second game start, and the statistics
        // hint until the third.
        if (!showTutorial && ProgressSystem.GetGameStarts() > 1 && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapShop))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapShop,
                -110,
                -276,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
        
        if (!showTutorial && ProgressSystem.GetGameStarts() > 1 && !TutorialSystem.IsCompleteTutorial(GameTutorial.AchievementsInThisSection))
        {
            TutorialTooltipWindow.Open(GameTutorial.AchievementsInThisSection,
                -440,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }

        if (!showTutorial && ProgressSystem.GetGameStarts() > 2 && !TutorialSystem.IsCompleteTutorial(GameTutorial.GoToStatistics))
        {
            TutorialTooltipWindow.Open(GameTutorial.GoToStatistics,
                472,
                18,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
            showTutorial = true;
        }

        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapPlayButton))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapPlayButton,
                162,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
        
        // Hints joined with CompleteTutorial open only if it returns true, so they are marked done
        // when shown rather than when their button is pressed.
        if (!showTutorial && AchievementsSystem.GetAchievementsLevel() > 0 &&
            !TutorialSystem.IsCompleteTutorial(GameTutorial.SeeLatestAchievements) &&
            TutorialSystem.CompleteTutorial(GameTutorial.SeeLatestAchievements))
        {
            TutorialTooltipWindow.Open(GameTutorial.SeeLatestAchievements,
                -470,
                -335,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
        
        // The character care hint needs more than four game starts and a depressed or very
        // depressed character.
        if (!showTutorial &&
            ProgressSystem.GetGameStarts() > 4 &&
            (Game.Characters.UserCharacter.Emotion == Game.Characters.CharacterAnimation.Depressed ||
             Game.Characters.UserCharacter.Emotion == Game.Characters.CharacterAnimation.Verydepressed))
        {
            if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TreatingYourCharacter) &&
                TutorialSystem.CompleteTutorial(GameTutorial.TreatingYourCharacter))
            {
                TutorialTooltipWindow.Open(GameTutorial.TreatingYourCharacter,
                    -110,
                    -276,
                    TutorialTooltipWindow.CornerDirection.Bottom,
                    false);
                showTutorial = true;
            }
        }

        if (!showTutorial && ProgressSystem.GetGameStarts() > 1 && !TutorialSystem.IsCompleteTutorial(GameTutorial.LearnToOpenBonusTrainer))
        {
            TutorialTooltipWindow.Open(GameTutorial.LearnToOpenBonusTrainer,
                356,
                -335,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
            showTutorial = true;
        }

        // The news hint depends on the same non-empty news list that shows the news button.
        if (!showTutorial &&
            !TutorialSystem.IsCompleteTutorial(GameTutorial.ReadTheNews) &&
            User.News.Count != 0 &&
            TutorialSystem.CompleteTutorial(GameTutorial.ReadTheNews))
        {
            TutorialTooltipWindow.Open(GameTutorial.ReadTheNews,
                554,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }


    }

    private void UpdateAchievements()
    {
        var achievementList = AchievementsSystem.GetAchievementModels();
        var lastTypes = AchievementsSystem.GetLastAchievements();
        // Slot i shows the i-th latest achievement as its id plus "_" plus its level, so an id X
        // at level 2 gives the sprite X_2.
        for (int i = 0; i < _achievements.Length; i++)
        {
            if (i < lastTypes.Count)
            {
                // Each id in the latest list must be a key of the model dictionary, or the indexer
                // throws.
                var achievement = achievementList[lastTypes[i]];
                _achievements[i].spriteName = lastTypes[i] + "_" + achievement.Level;
                // MakePixelPerfect resizes the widget to the new sprite's size.
                _achievements[i].MakePixelPerfect();
                _achievements[i].gameObject.SetActive(true);
            }
            else
            {
                _achievements[i].gameObject.SetActive(false);
            }
        }
    }

    public void PlayButtonClickExecuted()
    {
        // The guard skips the call once the hint is done; the other button handlers below work the
        // same way for their own hints.
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TapPlayButton))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.TapPlayButton);
        }
    }

    public void ShopButtonClickExecuted()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TapShop))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.TapShop);
        }
    }

    public void SettingsButtonClickExecuted()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TapSettings))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.TapSettings);
        }
    }

    public void AchievementsButtonClickExecuted()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.AchievementsInThisSection))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.AchievementsInThisSection);
        }
    }

    public void ProgressButtonClickExecuted()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.GoToStatistics))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.GoToStatistics);
        }
    }

    public void BonusButtonClickExecuted()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.LearnToOpenBonusTrainer))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.LearnToOpenBonusTrainer);
        }
    }
}
