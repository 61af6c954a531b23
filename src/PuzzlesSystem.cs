/*
 * Tracks completion of the game's achievement-style puzzles in the saved progress model, keyed as
 * "Puzzle_" plus the enum value. Static helpers read or lazily create each puzzle's record, and
 * CompletePuzzle is the single place that marks a puzzle done, grants the puzzle currency reward,
 * saves progress and raises PuzzleCompleteEvent. The component instance handles puzzles driven by
 * runtime events: it completes the share puzzle when ShareIntent reports a share, and it runs a
 * timer coroutine for the marathon puzzle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzlesSystem : MonoBehaviour
{
    #region statics

    private static PuzzlesSystem _instance;
    public static event Action<GamePuzzle> PuzzleCompleteEvent;

    public const int TotalPuzzles = 16;


    public const int MessedArrowsCount = 15;
    public const int SorterWithoutTrisScore = 100;
    public const int PuzzlePartHereCount = 3;

    public const int OpenTrainersCount = 5;

    public const int PicsWithoutErrorLevel = 3;

    public const int FindBirdsCount = 15;
    public const string FindBirdsSpriteName = "bird";

    public const int WorthMoreThan300Points = 300;

    public const float MarathonTime = 1200;

    public const int PersistenceCount = 5;

    private static PuzzlesSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PuzzlesSystem>();
            }

            return _instance;
        }
    }

    #endregion

    protected void Awake()
    {
        _instance = this;
    }

    protected void Start()
    {
        StartMarathon();
    }

    protected void OnEnable()
    {
        ShareIntent.ShareGameEvent += OnShareGameEvent;
    }

    protected void OnDisable()
    {
        ShareIntent.ShareGameEvent -= OnShareGameEvent;
    }

    #region public

    public static PuzzleModel GetPuzzleModel(GamePuzzle puzzle)
    {
        // Missing entries are added on demand but not saved here; they reach storage on the next
        // DB.GameProgress.Save.
        var key = "Puzzle_" + (int) puzzle;

        if (!DB.GameProgress.Model.Puzzles.ContainsKey(key))
        {
            DB.GameProgress.Model.Puzzles.Add(key, new PuzzleModel());
        }

        return DB.GameProgress.Model.Puzzles[key];
    }

    public static bool IsPuzzleComplete(GamePuzzle puzzle)
    {
        // Unlike GetPuzzleModel, a missing key returns false without adding an entry.
        var key = "Puzzle_" + (int) puzzle;

        if (!DB.GameProgress.Model.Puzzles.ContainsKey(key))
        {
            return false;
        }

        return DB.GameProgress.Model.Puzzles[key].Complete;
    }

    public static Dictionary<string, PuzzleModel> GetPuzzleModels()
    {
        return DB.GameProgress.Model.Puzzles;
    }

    /// <summary>
    /// Counts completed entries and divides by TotalPuzzles, so 4 completed records give 4/16 =
    /// 0.25.
    /// </summary>
    public static float GetPuzzlesProgress()
    {
        var progress = 0f;
        foreach (var puzzle in DB.GameProgress.Model.Puzzles)
        {
            if (puzzle.Value.Complete) progress++;
        }

        return progress/TotalPuzzles;
    }

    /// <summary>
    /// True only when exactly TotalPuzzles records are complete.
    /// </summary>
    public static bool IsPuzzlesComplete()
    {
        return GetPuzzlesProgress() == 1;
    }

    /// <summary>
    /// Returns true only on the first completion, so the currency reward, save and event happen
    /// once per puzzle.
    /// </summary>
    public static bool CompletePuzzle(GamePuzzle puzzle)
    {
        var puzzleModel = GetPuzzleModel(puzzle);
        if (!puzzleModel.Complete)
        {
            puzzleModel.Complete = true;
            Debug.Log("PUZZLE: complete " + puzzle);

            ProgressSystem.AddCurrency(ProgressSystem.CurrencyConfig.Puzzle, false);

            DB.GameProgress.Save();

            // The event fires after the save, so listeners see the completed state already
            // persisted.
            if (PuzzleCompleteEvent != null) PuzzleCompleteEvent(puzzle);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Found counts add up across calls and are saved each time, e.g. 10 then 6 gives 16, which
    /// reaches FindBirdsCount and completes the puzzle.
    /// </summary>
    public static bool FindBirdsPuzzle(int found)
    {
        var puzzleModel = GetPuzzleModel(GamePuzzle.FindBirds);
        if (!puzzleModel.Complete)
        {
            puzzleModel.Counter += found;
            DB.GameProgress.Save();
            if (puzzleModel.Counter >= FindBirdsCount)
            {
                return CompletePuzzle(GamePuzzle.FindBirds);
            }
            return false;
        }
        return false;
    }

    #endregion

    #region share

    /// <summary>
    /// Completion is checked here as well as inside CompletePuzzle.
    /// </summary>
    private void OnShareGameEvent()
    {
        var puzzleModel = GetPuzzleModel(GamePuzzle.Share);
        if (!puzzleModel.Complete)
        {
            CompletePuzzle(GamePuzzle.Share);
        }
    }

    #endregion

    #region marathon

    private System.Collections.IEnumerator _marathonRoutine;

    /// <summary>
    /// The waiting time is not stored, so each time the component starts the marathon countdown
    /// begins again from zero.
    /// </summary>
    private void StartMarathon()
    {
        var puzzleModel = GetPuzzleModel(GamePuzzle.Marathon);
        if (!puzzleModel.Complete)
        {
            _marathonRoutine = MarathonAsync();
            StartCoroutine(_marathonRoutine);
        }
    }

    private System.Collections.IEnumerator MarathonAsync()
    {
        // WaitForSeconds counts scaled game time, so MarathonTime is 1200 seconds unless
        // Time.timeScale changes.
        yield return new WaitForSeconds(MarathonTime);
        CompletePuzzle(GamePuzzle.Marathon);
    }

    #endregion
}
