/*
 * Tracks per-game progress and derives a performance index (PQ) from recorded scores. Game results
 * flow through CompleteGame or CompleteTournamentGame into the best- and last-score lists on each
 * GameModel; only CompleteGame then recomputes that model's PQ. GetAveragePQ and GetTotalAveragePQ
 * combine per-game PQ into category and overall figures. Purchasing spends currency, marks the
 * game owned and may complete two puzzles. All state lives in GameProgress.Model, and a static
 * Instance supplies the inspector-assigned configs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static DB;

public class GamesSystem : MonoBehaviour
{
    /// <summary>
    /// How many games each of the two rankings in GetAveragePQ sums; the divisor stays 2 * 8 = 16
    /// even when fewer games have been played.
    /// </summary>
    public const int PQGamesCount = 8;
    /// <summary>
    /// Maximum length of both the best-score list and the last-score list on each GameModel.
    /// </summary>
    public const int GameScoresCount = 3;

    [SerializeField]
    private IndexesConfig _indexesConfig;

    [SerializeField]
    private GamesConfig _gamesConfig;

    private static GamesSystem _instance;

    /// <summary>
    /// Raised only by CompleteGame, after the played game's PQ has been recomputed and before
    /// progress is saved.
    /// </summary>
    public static event Action PQChangedEvent;

    #region system
    private static GamesSystem Instance
    {
        get
        {
            // Covers access before Awake has run by searching the scene; Awake later overwrites
            // this with its own object.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamesSystem>();
            }

            return _instance;
        }
    }

    protected void Awake()
    {
        _instance = this;
    }

    public static void Initialize()
    {
        // Reads GameProgress.Model, so the stored progress must already be loaded when this is
        // called.
        DateTime previousPQDate = GameProgress.Model.Progress.PQTimestamp.FromUnixTimestamp().Date;
        DateTime currentDate = DateTime.Now.Date;

        // Runs at most once per local calendar day, so PreviousTotalPQ keeps the total PQ from the
        // first call of the day and GetPreviousTotalAveragePQ can be compared with the current
        // value.
        if (currentDate > previousPQDate)
        {
            GameProgress.Model.Progress.PQTimestamp = currentDate.ToUnixTimestamp();
            GameProgress.Model.Progress.PreviousTotalPQ = GetTotalAveragePQ();
            GameProgress.Save();
        }
    }
    #endregion

    #region config

    public static IndexesConfig IndexesConfig
    {
        get
        {
            return Instance._indexesConfig;
        }
    }

    public static GamesConfig GamesConfig
    {
        get
        {
            return Instance._gamesConfig;
        }
    }
    #endregion

    /// <summary>
    /// Получить модель игр из прогресса
    /// </summary>
    public static GameModel GetGameModel(string game)
    {
        // A missing entry is created here but is only persisted by a later GameProgress.Save.
        if (!GameProgress.Model.Games.ContainsKey(game))
        {
            GameProgress.Model.Games.Add(game, new GameModel());
        }

        return GameProgress.Model.Games[game];
    }

    /// <summary>
    /// Проверяет, есть ли в прогрессе игры, если нет, значит игра недоступна
    /// </summary>
    public static bool IsGameAvailable(string game)
    {
        GameInfo gameInfo = GamesConfig.GetGameInfo(game);

        //первая игра - открывается при решении головоломок
        if (gameInfo != null && gameInfo.Name == Instance._gamesConfig.PuzzleGame)
        {
            return PuzzlesSystem.IsPuzzlesComplete();
        }
        else 
        if (gameInfo != null && gameInfo.Cost.Value == 0)
        {
            return true;
        }
        // A game absent from the config falls through to here and is judged by its stored
        // Purchased flag alone.
        if (!GameProgress.Model.Games.ContainsKey(game))
        {
            return false;
        }

        return GameProgress.Model.Games[game].Purchased;
    }

    /// <summary>
    /// Начало игры
    /// </summary>
    public static void StartGame(string game)
    {
        GameModel gameModel = GetGameModel(game);
        // Not saved here; the count is persisted by the next GameProgress.Save.
        gameModel.Starts++;
    }

    /// <summary>
    /// Завершение игры, пересчитывает всё настолько, чтобы можно было без перезагрузки апдейтить UI
    /// </summary>
    public static void CompleteGame(string game, int score, int referenceScore)
    {
        GameModel gameModel = GetGameModel(game);

        gameModel.Completions++;
        // Scores must be updated before PQ, because UpdateGameModelPQ averages the lists this call
        // changes.
        UpdateGameModelScore(gameModel, score);
        UpdateGameModelPQ(gameModel, referenceScore);

        if (PQChangedEvent != null)
        {
            PQChangedEvent.Invoke();
        }

        GameProgress.Save();
    }

    /// <summary>
    /// Завершение игры в турнире, для PQ не считается
    /// </summary>
    public static void CompleteTournamentGame(string game, int score)
    {
        GameModel gameModel = GetGameModel(game);

        gameModel.Completions++;
        // PQ is not recomputed, but this score still enters the best and last lists, so the next
        // CompleteGame averages it in.
        UpdateGameModelScore(gameModel, score);

        GameProgress.Save();
    }
    

    /// <summary>
    /// Получить список игр разложенных по категориям
    /// </summary>
    public static List<GameModel> GetGameModels(GameKind gameKind)
    {
        List<GameModel> gameModels = new List<GameModel>();
        List<GameInfo> gameInfos = GetGamesByKind(gameKind);

        foreach (GameInfo info in gameInfos)
        {
            // Games with no progress entry are left out, so the result can be shorter than the
            // configured list.
            if (!GameProgress.Model.Games.ContainsKey(info.Name))
            {
                continue;
            }

            GameModel gameModel = GameProgress.Model.Games[info.Name];
            gameModels.Add(gameModel);
        }

        return gameModels;
    }

    public static List<GameInfo> GetGamesByKind(GameKind gameKind)
    {
        List<GameInfo> gamesByKind = null;

        // Any kind other than the three handled here leaves the result null.
        switch (gameKind)
        {
            case GameKind.Memory:
                gamesByKind = Instance._gamesConfig.Memory;
                break;

            case GameKind.Attention:
                gamesByKind = Instance._gamesConfig.Attention;
                break;

            case GameKind.Thinking:
                gamesByKind = Instance._gamesConfig.Thinking;
                break;
        }

        return gamesByKind;
    }

    public static List<GameInfo> GetGamesByKind(GameKind gameKind, int index, int count)
    {
        List<GameInfo> gamesByKind = GetGamesByKind(gameKind);

        if (gamesByKind == null)
        {
            return new List<GameInfo>();
        }

        // Example with 5 games: index 3, count 10 becomes count 2 and returns items 3 and 4; index
        // 7 clamps to 5 and count to 0, giving an empty list.
        index = Mathf.Clamp(index, 0, gamesByKind.Count);
        count = Mathf.Clamp(count, 0, gamesByKind.Count - index);
        return gamesByKind.GetRange(index, count);
    }

    /// <summary>
    /// Получить среднее значение по категории
    /// </summary>
    public static float GetAveragePQ(GameKind gameKind)
    {
        float pq = 0f;
        List<GameModel> gameModels = GetGameModels(gameKind);

        // First ranking: highest PQ first, and the top PQGamesCount entries are summed.
        gameModels.Sort((GameModel a, GameModel b) => Mathf.Sign(b.PQ - a.PQ) == 1f ? 1 : -1);

        for (int i = 0; i < gameModels.Count && i < PQGamesCount; i++)
        {
            pq += gameModels[i].PQ;
        }

        // Second ranking: most completions first, ties broken by higher PQ, so frequently played
        // games are summed a second time.
        gameModels.Sort((GameModel a, GameModel b) => 
        {
            if (b.Completions == a.Completions)
            {
                return Mathf.Sign(b.PQ - a.PQ) == 1f ? 1 : -1;
            }

            return b.Completions - a.Completions;
        });

        for (int i = 0; i < gameModels.Count && i < PQGamesCount; i++)
        {
            pq += gameModels[i].PQ;
        }

        // Example with three games of PQ 0.9, 0.6, 0.3: both sums are 1.8, and 3.6 / 16 = 0.225;
        // with ExtraIndexPct 0.1 the result is 0.2475 before clamping.
        pq /= PQGamesCount * 2;
        pq += pq * Instance._indexesConfig.ExtraIndexPct;

        pq = Mathf.Clamp(pq, 0f, Instance._indexesConfig.MaximumIndex);

        return pq;
    }

    /// <summary>
    /// Средний показатель квотиента
    /// </summary>
    /// <returns>Итоговый показатель квотиента (за все категории)</returns>
    public static float GetTotalAveragePQ()
    {
        float pq = 0f;

        pq += GetAveragePQ(GameKind.Memory);
        pq += GetAveragePQ(GameKind.Attention);
        pq += GetAveragePQ(GameKind.Thinking);

        // Each category carries equal weight, whatever number of games it has.
        return pq / 3f;
    }

    public static float GetPreviousTotalAveragePQ()
    {
        return GameProgress.Model.Progress.PreviousTotalPQ;
    }

    /// <summary>
    /// Обновление лучших и последних результатов
    /// </summary>
    public static void UpdateGameModelScore(GameModel gameModel, int score)
    {
        //Обновление лучших результатов
        GameScoreModel gameScore = new GameScoreModel(score);

        // The same GameScoreModel object is also inserted into LastScores below.
        gameModel.BestScores.Add(gameScore);
        // Sorted by score descending; equal scores put the larger Timestamp first, and the tail is
        // then trimmed to GameScoresCount.
        gameModel.BestScores.Sort((GameScoreModel a, GameScoreModel b) =>
        {
            if (b.Score == a.Score)
            {
                return b.Timestamp - a.Timestamp;
            }

            return b.Score - a.Score;
        });

        while (gameModel.BestScores.Count > GameScoresCount)
        {
            gameModel.BestScores.RemoveAt(gameModel.BestScores.Count - 1);
        }

        //Обновление последних
        gameModel.LastScores.Insert(0, gameScore);

        // The newest score is at index 0, so trimming drops the oldest entries.
        while (gameModel.LastScores.Count > GameScoresCount)
        {
            gameModel.LastScores.RemoveAt(gameModel.LastScores.Count - 1);
        }
    }

    /// <summary>
    /// Обновление показателей PQ
    /// </summary>
    public static void UpdateGameModelPQ(GameModel gameModel, int referenceScore)
    {
        float score = 0f;

        foreach (var gameScore in gameModel.BestScores)
        {
            score += gameScore.Score;
        }

        foreach (var gameScore in gameModel.LastScores)
        {
            score += gameScore.Score;
        }

        // Up to six scores are averaged, three best and three last. The newest score sits in both
        // lists, so it counts twice. Example: plays 70, 90, 100, 80 give best 100, 90, 80 and last
        // 80, 100, 90. That is 540 / 6 = 90, and with referenceScore 100 the result is 0.9.
        score /= (gameModel.BestScores.Count + gameModel.LastScores.Count);

        // The average is expressed relative to referenceScore, which the caller supplies for this
        // game.
        gameModel.PQ = score / referenceScore;
    }

    #region головоломки
    /// <summary>
    /// Количество купленных игр
    /// </summary>
    public static int GetPurchasedGamesCount()
    {
        int purchasedGamesCount = 0;

        // Counts only the stored Purchased flag, so free games and the puzzle-unlocked game are
        // not counted unless that flag is set.
        foreach (var pair in GameProgress.Model.Games)
        {
            if (pair.Value.Purchased)
            {
                purchasedGamesCount++;
            }
        }
        return purchasedGamesCount;
    }

    /// <summary>
    /// Проверка куплены ли все игры данного раздела
    /// </summary>
    public static bool IsCategoryKindPurchased(GameKind gameKind)
    {
        // Uses IsGameAvailable, so free and puzzle-unlocked games count as purchased for this
        // check.
        List<GameInfo> games = GetGamesByKind(gameKind);

        foreach (var game in games)
        {
            if (!IsGameAvailable(game.Name))
            {
                return false;
            }
        }

        return true;
    }

    public static void PurchaseGame(string gameName)
    {
        GameInfo gameInfo = GamesConfig.GetGameInfo(gameName);

        // Funds are checked before ownership, so an already owned game with insufficient funds
        // logs the money warning.
        if (ProgressSystem.GetCurrency(gameInfo.Cost.Currency) >= gameInfo.Cost.Value)
        {
            GameModel gameModel = GetGameModel(gameName);

            if (!gameModel.Purchased)
            {
                // Currency is deducted before the flag is set, and puzzle bonuses run before
                // saving so their results are stored in the same save.
                ProgressSystem.SubCurrency(gameInfo.Cost, false);
                gameModel.Purchased = true;

                ProcessPurchasePuzzleBonuses();
                GameProgress.Save();
                // Analytics is logged only after a successful purchase.
                GoogleAnalyticsV4.instance.LogEvent("Game", "Purchase", gameName, 0);
            }
            else
            {
                Debug.LogWarningFormat("Game {0} already purchased", gameName);
            }
        }
        else
        {
            Debug.LogWarningFormat("Cant purchase game {0}, not enough money", gameName);
        }
    }

    private static void ProcessPurchasePuzzleBonuses()
    {
        //Головоломка - "Открыть тренажеры"
        PuzzleModel puzzleModel = PuzzlesSystem.GetPuzzleModel(GamePuzzle.OpenTrainers);

        // The OpenTrainers puzzle completes once the number of purchased games reaches
        // PuzzlesSystem.OpenTrainersCount.
        if (!puzzleModel.Complete && GetPurchasedGamesCount() >= PuzzlesSystem.OpenTrainersCount)
        {
            // The bonus window is shown only when CompletePuzzle reports success.
            if (PuzzlesSystem.CompletePuzzle(GamePuzzle.OpenTrainers))
            {
                UIPuzzleBonus.ShowBonusWindow();
            }
        }

        //Головоломка - "Открыть весь раздел"
        puzzleModel = PuzzlesSystem.GetPuzzleModel(GamePuzzle.UnlockWholeCategory);

        if (!puzzleModel.Complete)
        {
            bool allCompleteInAtLeastOneCategory = false;

            // Categories are checked in order and checking stops at the first one that is fully
            // available.
            if (!allCompleteInAtLeastOneCategory)
            {
                allCompleteInAtLeastOneCategory = IsCategoryKindPurchased(GameKind.Memory);
            }
            if (!allCompleteInAtLeastOneCategory)
            {
                allCompleteInAtLeastOneCategory = IsCategoryKindPurchased(GameKind.Attention);
            }
            if (!allCompleteInAtLeastOneCategory)
            {
                allCompleteInAtLeastOneCategory = IsCategoryKindPurchased(GameKind.Thinking);
            }

            if (allCompleteInAtLeastOneCategory)
            {
                // UnlockWholeCategory completes when at least one category has every game
                // available, with the bonus window shown only on success.
                if (PuzzlesSystem.CompletePuzzle(GamePuzzle.UnlockWholeCategory))
                {
                    UIPuzzleBonus.ShowBonusWindow();
                }
            }
        }
    }
    #endregion
}
