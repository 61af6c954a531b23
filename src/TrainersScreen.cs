/*
 * Shows training categories with one visible at a time, plus three radial averages for Memory,
 * Attention and Thinking. Selecting a category slides and recolours an indicator under its button,
 * relabels the screen and opens the category. Show reselects the remembered category and opens at
 * most one tutorial tooltip per visit.
 */
using UnityEngine;

public class TrainersScreen : BaseScreen {
    [SerializeField]
    private UILabel _categoryLabel;

    [SerializeField]
    private CategoryGroups[] _categories;

    [SerializeField]
    private Transform[] _progressButtons;

    [SerializeField]
    private UISprite _indicator;

    [SerializeField]
    private GameKindColors _kindColors;

    [SerializeField]
    private UIProgressRadial[] _progresses;

    [SerializeField]
    private float _indicatorMoveTime = 1;

    private CategoryGroups _selectedCategory;
    private int _categoryId;

    public override void Init() {
        base.Init();
        // The first Show therefore selects the category at index 1.
        _categoryId = 1;
    }

    protected void OnEnable() {
        foreach (var item in _categories) {
            item.SwitchGroupEvent += Category_SwitchGroupEvent;
        }
    }

    protected void OnDisable() {
        foreach (var item in _categories) {
            item.SwitchGroupEvent -= Category_SwitchGroupEvent;
        }
    }

    public override void Show() {
        base.Show();
        _progresses[0].Value = GamesSystem.GetAveragePQ(GameKind.Memory);
        _progresses[1].Value = GamesSystem.GetAveragePQ(GameKind.Attention);
        _progresses[2].Value = GamesSystem.GetAveragePQ(GameKind.Thinking);
        // Forcing the selection reruns the indicator, label and Open steps even when the category
        // is already selected.
        SelectCategory(_categories[_categoryId], true);


        bool firstTutorialActivated = false;

        // The else-if chain opens at most one tooltip per Show, in this order. The first and last
        // steps need CompleteTutorial to return true; the last also needs more than one game
        // start.
        if (!firstTutorialActivated && !TutorialSystem.IsCompleteTutorial(GameTutorial.GameAvailableHasLightFrame) && TutorialSystem.CompleteTutorial(GameTutorial.GameAvailableHasLightFrame)) {
            TutorialTooltipWindow.Open(GameTutorial.GameAvailableHasLightFrame, 88, -335, TutorialTooltipWindow.CornerDirection.Top);
            firstTutorialActivated = true;
        }
        else if (!firstTutorialActivated && !TutorialSystem.IsCompleteTutorial(GameTutorial.SwitchBetweenSections)) {
            TutorialTooltipWindow.Open(GameTutorial.SwitchBetweenSections, 418, -335 ,TutorialTooltipWindow.CornerDirection.Top);
            firstTutorialActivated = true;
        }
        else if (!firstTutorialActivated && !TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToSeeMoreGames)) {
            TutorialTooltipWindow.Open(GameTutorial.SwipeLeftToSeeMoreGames, 12, -18, TutorialTooltipWindow.CornerDirection.Bottom);
            firstTutorialActivated = true;
        }
        else if (!firstTutorialActivated && ProgressSystem.GetGameStarts() > 1 && !TutorialSystem.IsCompleteTutorial(GameTutorial.TrackYourProgress) && TutorialSystem.CompleteTutorial(GameTutorial.TrackYourProgress)) {
            TutorialTooltipWindow.Open(GameTutorial.TrackYourProgress,418,0,TutorialTooltipWindow.CornerDirection.Top);
            firstTutorialActivated = true;
        }
    }

    /// <summary>
    /// Only the matching category stays active. If category is not in _categories, all of them are
    /// deactivated and _categoryId keeps its old value, so the indicator moves to the old button.
    /// </summary>
    public void SelectCategory(CategoryGroups category, bool force = false) {
        var modified = category != _selectedCategory || force;

        for (int i = 0; i < _categories.Length; i++) {
            if (_categories[i] == category) {
                _selectedCategory = category;
                _categoryId = i;
                _categories[i].gameObject.SetActive(true);
            } else {
                _categories[i].gameObject.SetActive(false);
            }
        }

        if (modified) {
            var progress = _progressButtons[_categoryId];

            var currentPos = _indicator.transform.localPosition;
            // Only x follows the button; the indicator keeps its y and z.
            currentPos.x = progress.localPosition.x;
            LeanTween.moveLocal(_indicator.gameObject, currentPos, _indicatorMoveTime);

            // Tweens the indicator colour toward the category kind's secondary colour over the
            // same time as the move.
            LeanTween.value(_indicator.gameObject, _indicator.color, _kindColors.GetColor(category.Kind, GameKindColors.Type.Secondary), _indicatorMoveTime)
                .setOnUpdate((Color v) => {
                    _indicator.color = v;
                });

            // The enum name is used as the localization key.
            _categoryLabel.text = Localization.Get(category.Kind.ToString());

            category.Open(true);
        }
    }

    private void Category_SwitchGroupEvent() {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToSeeMoreGames)) {
            TutorialSystem.CompleteTutorial(GameTutorial.SwipeLeftToSeeMoreGames);
        }
    }

    #region ui

    public void OpenCategoryExecute(CategoryGroups category) {
        if(!TutorialSystem.IsCompleteTutorial(GameTutorial.SwitchBetweenSections)) {
            TutorialSystem.CompleteTutorial(GameTutorial.SwitchBetweenSections);
        }

        // The page is reset only when switching categories, and before SelectCategory calls Open,
        // so the new category opens on its reset page.
        if (category != _selectedCategory) {
            category.ResetPage();
        }
        SelectCategory(category);
    }

    #endregion
}
