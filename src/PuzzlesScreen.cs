/*
 * Lists puzzle fragments and shows each one's localized description when it is tapped. Tapping the
 * same fragment repeatedly is counted, and reaching PuzzlesSystem.PuzzlePartHereCount consecutive
 * taps on the PuzzlePartHere fragment completes that puzzle.
 */
using UnityEngine;

public class PuzzlesScreen : BaseScreen {
    [SerializeField]
    private PuzzleGroup _puzzleGroup;

    [SerializeField]
    private UILabel _description;

    private string _lastItemId;

    private int _itemClickCounter;

    public override void Show() {
        base.Show();
        // Click tracking restarts on each visit, so taps from an earlier visit don't count.
        _lastItemId = string.Empty;
        _itemClickCounter = 0;
        _description.text = Localization.Get("UnlockBonusGame");
        _puzzleGroup.Init();

        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TapTheFragment)) {
            TutorialTooltipWindow.Open(GameTutorial.TapTheFragment, 516,-335,TutorialTooltipWindow.CornerDirection.Top);
        }
    }

    protected void OnEnable() {
        _puzzleGroup.ClickEvent += _puzzleGroup_ClickEvent;
    }

    protected void OnDisable() {
        _puzzleGroup.ClickEvent -= _puzzleGroup_ClickEvent;
    }

    /// <summary>
    /// Counts consecutive taps on one id; tapping a different id resets the count to 0 and then
    /// counts that tap as 1. The check uses equality, so if the required count were 3, only the
    /// third tap completes the puzzle and later taps do not.
    /// </summary>
    private void CheckPuzzlePartHere(string id) {
        if (_lastItemId != id) {
            _lastItemId = id;
            _itemClickCounter = 0;
        }

        _itemClickCounter++;

        if (_lastItemId == "Puzzle_" + (int)GamePuzzle.PuzzlePartHere &&
            _itemClickCounter == PuzzlesSystem.PuzzlePartHereCount) {
            PuzzlesSystem.CompletePuzzle(GamePuzzle.PuzzlePartHere);
        }
    }

    #region UI events

    private void _puzzleGroup_ClickEvent(UIIconButton item) {
        CheckPuzzlePartHere(item.Id);
        // Any fragment tap completes the tap tutorial, after the puzzle check has run.
        TutorialSystem.CompleteTutorial(GameTutorial.TapTheFragment);
        SelectItem(item);
    }

    #endregion

    private void SelectItem(UIIconButton item) {
        _description.text = Localization.Get(item.Id + "_Desc");
        ActiveAnimation.Play(_description.GetComponent<Animation>(), "show");
    }
}
