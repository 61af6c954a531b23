/*
 * Queues completed puzzles and shows one bonus window at a time, each paying the fixed puzzle
 * currency amount. Completion and screen-show events both call ProcessPuzzleWindow. It shows the
 * newest queued puzzle only when a screen is current, that screen isn't ignored (unless
 * ShowBonusWindow forces it) and the window is closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPuzzleBonus : MonoBehaviour
{
    private static UIPuzzleBonus _instance;

    [SerializeField]
    private PuzzleBonusWindow _puzzleBonusWindow;
    [SerializeField]
    private List<BaseScreen> _ignoredScreens;

    private List<GamePuzzle> _cachedPuzzles = new List<GamePuzzle>();

    private static UIPuzzleBonus Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIPuzzleBonus>();
            }

            return _instance;
        }
    }

    protected void OnEnable()
    {
        PuzzlesSystem.PuzzleCompleteEvent += PuzzlesSystem_PuzzleCompleteEvent;
        UISystem.ShowScreenEvent += UISystem_ShowScreenEvent;
    }

    protected void OnDisable()
    {
        PuzzlesSystem.PuzzleCompleteEvent -= PuzzlesSystem_PuzzleCompleteEvent;
        UISystem.ShowScreenEvent -= UISystem_ShowScreenEvent;
    }

    public static void ShowBonusWindow()
    {
        Instance.ProcessPuzzleWindow(true);
    }

    private void PuzzlesSystem_PuzzleCompleteEvent(GamePuzzle puzzle)
    {
        // A puzzle that is already queued is not added again, so it still gets only one window.
        if (!_cachedPuzzles.Contains(puzzle))
        {
            _cachedPuzzles.Add(puzzle);
        }

        ProcessPuzzleWindow();
    }

    private void UISystem_ShowScreenEvent(BaseScreen screen)
    {
        ProcessPuzzleWindow();
    }

    private void ProcessPuzzleWindow(bool force = false)
    {
        if (UISystem.Instance.CurrentScreen != null)
        {
            if (_ignoredScreens.Contains(UI.CurrentScreen) && !force)
            {
                return;
            }

            // Returning while the window is open stops a queued puzzle from replacing the one on
            // screen.
            if (_puzzleBonusWindow.gameObject.activeSelf)
            {
                return;
            }

            if (_cachedPuzzles.Count > 0)
            {
                _puzzleBonusWindow.CurrencyValue = ProgressSystem.CurrencyConfig.Puzzle;
                // Takes and removes the last list item, so the newest completion shows first and
                // older ones wait for later events.
                _puzzleBonusWindow.GamePuzzle = _cachedPuzzles[_cachedPuzzles.Count - 1];
                _cachedPuzzles.RemoveAt(_cachedPuzzles.Count - 1);

                UI.ShowWindow(_puzzleBonusWindow, false);
            }
        }
    }
}
