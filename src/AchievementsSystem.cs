/*
 * Tracks five levelled achievements, each stored as a model in the saved game-progress dictionary
 * under the key "Achievement_" plus the enum number, and raises their levels from PQ averages and
 * days-in-row counts. PQ and days-in-row events from GamesSystem and ProgressSystem reach the
 * instance handlers while the component is enabled; each handler maps a value onto a four-step
 * goal table and, only when that gives a higher level than the stored one, calls
 * CompleteAchievement. Completing a level stamps it, grants currency, saves, raises
 * AchievementCompleteEvent and reports each reached level to the Social platform.
 * CheckAchievements sends every stored achievement again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsSystem : MonoBehaviour
{
    /// <summary>
    /// Divisor for GetProgress: stored levels summing to 10 give 10 / 20 = 0.5.
    /// </summary>
    private const int MaxProgressLevels = 20;
    
    // GAME_PQ: 0.1 / 0.25 / 0.5 / 0.65
    // TOTAL_PQ: 0.1 / 0.20 / 0.45 / 0.60
    // TRAINING: 2 / 5 / 8 / 11
    
    private static float[] GamePQGoals = {0.1f, 0.25f, 0.5f, 0.65f};
    /// <summary>
    /// Thresholds for the overall PQ achievement; reaching index i gives level i + 1, as in
    /// GetValueLevel.
    /// </summary>
    private static float[] TotalPQGoals = {0.1f, 0.2f, 0.45f, 0.6f};
    /// <summary>
    /// Days-in-row thresholds for the Training achievement, compared against
    /// ProgressSystem.DaysInRow.
    /// </summary>
    private static int[] TrainingGoals = {2, 5, 8, 11};
    
    /// <summary>
    /// int: current achievement level
    /// </summary>
    public static event Action<GameAchievement, int> AchievementCompleteEvent;
    
    /// <summary>
    /// Set in Awake, or found lazily in the scene by Instance if Awake has not run yet.
    /// </summary>
    private static AchievementsSystem _instance;
    
    private static AchievementsSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AchievementsSystem>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Overwrites any cached instance, so the most recently awakened component becomes Instance.
    /// </summary>
    protected void Awake()
    {
        _instance = this;
    }

    protected void OnEnable()
    {
        // The handlers are instance methods, so achievement updates only happen while this
        // component is enabled; OnDisable removes the same handlers so they are not left on the
        // static events.
        GamesSystem.PQChangedEvent += GamesSystem_PQChangedEvent;
        ProgressSystem.IncreaseDaysInRowEvent += ProgressSystem_IncreaseDaysInRowEvent;
    }

    protected void OnDisable()
    {
        GamesSystem.PQChangedEvent -= GamesSystem_PQChangedEvent;
        ProgressSystem.IncreaseDaysInRowEvent -= ProgressSystem_IncreaseDaysInRowEvent;
    }

    /// <summary>
    /// Sums the levels of every stored model; an empty dictionary gives 0.
    /// </summary>
    public static int GetAchievementsLevel()
    {
        var result = 0;
        var achievements = GetAchievementModels();

        foreach (var kvp in achievements)
        {
            result += kvp.Value.Level;
        }

        return result;
    }

    /// <summary>
    /// Creates and inserts a default model on first access, so callers always get an entry; the
    /// insert is not saved here and is only persisted by a later DB.GameProgress.Save.
    /// </summary>
    public static AchievementModel GetAchievementModel(GameAchievement achievement)
    {
        var key = $"Achievement_{(int) achievement}";
        
        if (!DB.GameProgress.Model.Achievements.ContainsKey(key))
        {
            DB.GameProgress.Model.Achievements.Add(key, new AchievementModel());
        }

        return DB.GameProgress.Model.Achievements[key];
    }

    /// <summary>
    /// Returns the live dictionary from the save model, not a copy, so changes made through it
    /// affect saved state.
    /// </summary>
    public static Dictionary<string, AchievementModel> GetAchievementModels()
    {
        return DB.GameProgress.Model.Achievements;
    }

    /// <summary>
    /// Same level sum as GetAchievementsLevel, turned into a fraction of MaxProgressLevels.
    /// </summary>
    public static float GetProgress()
    {
        var levels = 0;
 
        foreach (var kvp in DB.GameProgress.Model.Achievements)
        {
             levels += kvp.Value.Level;
        }

        return levels / (float) MaxProgressLevels;
    }

    /// <summary>
    /// Returns only the keys, newest first by the Timestamp set in CompleteAchievement.
    /// </summary>
    public static List<string> GetLastAchievements()
    {
        return DB.GameProgress.Model.Achievements
            .OrderByDescending(x => x.Value.Timestamp)
            .Select(x => x.Key)
            .ToList();
    }

    /// <summary>
    /// Only raises a level: a level equal to or below the stored one changes nothing and returns
    /// false. Callers in this class pass levels 1 to 4 from GetValueLevel.
    /// </summary>
    public static bool CompleteAchievement(GameAchievement achievement, int level)
    {
        var achievementModel = GetAchievementModel(achievement);

        if (achievementModel.Level < level)
        {
            achievementModel.Level = level;
            // The timestamp orders GetLastAchievements.
            achievementModel.Timestamp = DateTime.Now.ToUnixTimestamp();

            Debug.LogFormat("ACHIEVEMENT: complete {0} ({1})", achievement, level);
            
            // Reporting reads the model just updated, so every newly reached level and any earlier
            // unreported one is sent.
            ReportAchievement(achievement);
            // Reward is indexed by level minus one, so level 1 uses index 0; save is deferred so
            // the level, timestamp and currency are written by the single Save below.
            ProgressSystem.AddCurrency(ProgressSystem.CurrencyConfig.Achievements[level-1], save: false);
            
            DB.GameProgress.Save();

            // Raised after the save, with the new level as the int argument.
            if (AchievementCompleteEvent != null)
            {
                AchievementCompleteEvent(achievement, level);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike GetAchievementModel, this read does not insert a model, so asking about an unseen
    /// achievement leaves the dictionary unchanged and returns 0.
    /// </summary>
    public static int GetAchievementLevel(GameAchievement achievement)
    {
        var key = $"Achievement_{(int) achievement}";
    
        if (!DB.GameProgress.Model.Achievements.ContainsKey(key))
        {
            return 0;
        }

        return DB.GameProgress.Model.Achievements[key].Level;
    }

    /// <summary>
    /// Sends every stored achievement to the Social platform again, for example levels that were
    /// reached while the user was not authenticated or whose report failed.
    /// </summary>
    public static void CheckAchievements()
    {
        
        try
        {
            foreach (var kvp in DB.GameProgress.Model.Achievements)
            {
                try
                {
                    // A key outside Achievement_1 to Achievement_5 throws here; the inner catch
                    // logs it and moves on to the next entry.
                    var achievement = GetAchievementByKey(kvp.Key);
                    ReportAchievement(achievement);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Does nothing without an authenticated local user; the R flags then stay false, so a later
    /// call to this method or CheckAchievements sends those levels.
    /// </summary>
    private static void ReportAchievement(GameAchievement achievement)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        var achievementModel = GetAchievementModel(achievement);
        // Each R flag is set and saved inside the callback when the report succeeds, so a level is
        // reported once and a failed report is tried again on a later call.
        if (achievementModel.Level >= 1 && !achievementModel.R1 && !String.IsNullOrEmpty(GetAchievementKey(achievement, 1)))
        {
            // Progress 100 marks the level's platform achievement as fully complete.
            Social.ReportProgress(GetAchievementKey(achievement, 1), 100, success =>
            {
                achievementModel.R1 = success;
                DB.GameProgress.Save();
            });
        }

        if (achievementModel.Level >= 2 && !achievementModel.R2 && !String.IsNullOrEmpty(GetAchievementKey(achievement, 2)))
        {
            Social.ReportProgress(GetAchievementKey(achievement, 2), 100, success =>
            {
                achievementModel.R2 = success;
                DB.GameProgress.Save();
            });
        }
        
        if (achievementModel.Level >= 3 && !achievementModel.R3 && !String.IsNullOrEmpty(GetAchievementKey(achievement, 3)))
        {
            Social.ReportProgress(GetAchievementKey(achievement, 3), 100, success =>
            {
                achievementModel.R3 = success;
                DB.GameProgress.Save();
            });
        }
        
        if (achievementModel.Level >= 4 && !achievementModel.R4 && !String.IsNullOrEmpty(GetAchievementKey(achievement, 4)))
        {
            Social.ReportProgress(GetAchievementKey(achievement, 4), 100, success =>
            {
                achievementModel.R4 = success;
                DB.GameProgress.Save();
            });
        }
    }
    
    #region Update quests
    
    private void GamesSystem_PQChangedEvent()
    {
        // Each game kind has its own achievement, and all three are re-evaluated on every PQ
        // change, followed by the overall PQ one.
        UpdateGamePQAchievement(GameAchievement.Memory, GameKind.Memory);
        UpdateGamePQAchievement(GameAchievement.Attention, GameKind.Attention);
        UpdateGamePQAchievement(GameAchievement.Thinking, GameKind.Thinking);

        UpdateTotalPQAchievement(GameAchievement.PQ);
    }
    
    /// <summary>
    /// The event's argument is unused; the level is computed from ProgressSystem.DaysInRow.
    /// </summary>
    private void ProgressSystem_IncreaseDaysInRowEvent(int daysInRow)
    {
        UpdateTrainingsAchievement();
    }

    /// <summary>
    /// Average PQ 0.3 for the kind gives level 2 (0.3 &gt;= 0.25), and CompleteAchievement is
    /// called only if the stored level is below 2.
    /// </summary>
    private void UpdateGamePQAchievement(GameAchievement achievement, GameKind gameKind)
    {
        var averagePQ = GamesSystem.GetAveragePQ(gameKind);
        var goalLevel = GetValueLevel(GamePQGoals, averagePQ);
        
        var savedLevel = GetAchievementLevel(achievement);
        
        if (savedLevel >= goalLevel)
        {
            // Goal not changed
            return;
        }
        
        CompleteAchievement(achievement, goalLevel);
    }
    
    private void UpdateTotalPQAchievement(GameAchievement achievement)
    {
        // Same flow as UpdateGamePQAchievement, but with the average across all kinds and the
        // TotalPQGoals table.
        var averagePQ = GamesSystem.GetTotalAveragePQ();
        var goalLevel = GetValueLevel(TotalPQGoals, averagePQ);
        
        var savedLevel = GetAchievementLevel(achievement);
        
        if (savedLevel >= goalLevel)
        {
            // Goal not changed
            return;
        }
        
        CompleteAchievement(achievement, goalLevel);
    }
    
    private void UpdateTrainingsAchievement()
    {
        var daysInRow = ProgressSystem.DaysInRow;
        // Six days in a row gives level 2 (6 >= 5); one day gives level 0, which never passes the
        // check below.
        var goalLevel = GetValueLevel(TrainingGoals, daysInRow);

        var savedLevel = GetAchievementLevel(GameAchievement.Training);

        if (savedLevel >= goalLevel)
        {
            // Goal not changed
            return;
        }
        
        CompleteAchievement(GameAchievement.Training, goalLevel);
    }
    
    /// <summary>
    /// Scans from the highest goal down and returns the first met index plus one, so with 0.5
    /// against 0.1/0.25/0.5/0.65 it stops at index 2 and returns 3; a value below every goal
    /// returns 0.
    /// </summary>
    private int GetValueLevel(float[] goals, float value)
    {
        for (var i = goals.Length - 1; i >= 0; i--)
        {
            if (value >= goals[i])
            {
                return i + 1;
            }
        }

        return 0;
    }
    
    /// <summary>
    /// Same scan for integer goals; the value is a float, so an int count is widened to compare.
    /// </summary>
    private int GetValueLevel(int[] goals, float value)
    {
        for (var i = goals.Length - 1; i >= 0; i--)
        {
            if (value >= goals[i])
            {
                return i + 1;
            }
        }

        return 0;
    }

    #endregion
    
    
    #region Google Keys
    
    /// <summary>
    /// Reverses the "Achievement_" plus enum-number key format used in GetAchievementModel; any
    /// other key throws.
    /// </summary>
    private static GameAchievement GetAchievementByKey(string key)
    {
        switch (key)
        {
            case "Achievement_1": 
                return GameAchievement.Memory;
            
            case "Achievement_2": 
                return GameAchievement.Attention;
            
            case "Achievement_3": 
                return GameAchievement.Thinking;
            
            case "Achievement_4": 
                return GameAchievement.PQ;
            
            case "Achievement_5": 
                return GameAchievement.Training;
            
            default: throw new Exception("Achievement not found: " + key);
        }
    }
    
    /// <summary>
    /// Gives the platform id for levels 1 to 4 of each of the five achievements. Any other level
    /// falls through to the warning after the switch, and an unknown achievement hits the default;
    /// both return an empty string, which ReportAchievement treats as nothing to report.
    /// </summary>
    private static string GetAchievementKey(GameAchievement achievement, int level)
    {
        switch (achievement)
        {
            case GameAchievement.Memory:

                if (level == 1)
                {
                    return "YOUR_ACHIEVEMENT_ID_MEMORY_1";
                }
                else if (level == 2)
                {
                    return "YOUR_ACHIEVEMENT_ID_MEMORY_2";
                }
                else if (level == 3)
                {
                    return "YOUR_ACHIEVEMENT_ID_MEMORY_3";
                }
                else if (level == 4)
                {
                    return "YOUR_ACHIEVEMENT_ID_MEMORY_4";
                }
                
                break;
                
            case GameAchievement.Attention:
                
                if (level == 1)
                {
                    return "YOUR_ACHIEVEMENT_ID_ATTENTION_1";
                }
                else if (level == 2)
                {
                    return "YOUR_ACHIEVEMENT_ID_ATTENTION_2";
                }
                else if (level == 3)
                {
                    return "YOUR_ACHIEVEMENT_ID_ATTENTION_3";
                }
                else if (level == 4)
                {
                    return "YOUR_ACHIEVEMENT_ID_ATTENTION_4";
                }
                
                break;
                
            case GameAchievement.Thinking:
                
                if (level == 1)
                {
                    return "YOUR_ACHIEVEMENT_ID_THINKING_1";
                }
                else if (level == 2)
                {
                    return "YOUR_ACHIEVEMENT_ID_THINKING_2";
                }
                else if (level == 3)
                {
                    return "YOUR_ACHIEVEMENT_ID_THINKING_3";
                }
                else if (level == 4)
                {
                    return "YOUR_ACHIEVEMENT_ID_THINKING_4";
                }
                
                break;
                
            case GameAchievement.PQ:
                
                if (level == 1)
                {
                    return "YOUR_ACHIEVEMENT_ID_PQ_1";
                }
                else if (level == 2)
                {
                    return "YOUR_ACHIEVEMENT_ID_PQ_2";
                }
                else if (level == 3)
                {
                    return "YOUR_ACHIEVEMENT_ID_PQ_3";
                }
                else if (level == 4)
                {
                    return "YOUR_ACHIEVEMENT_ID_PQ_4";
                }
                
                break;
                
            case GameAchievement.Training:
                
                if (level == 1)
                {
                    return "YOUR_ACHIEVEMENT_ID_TRAINING_1";
                }
                else if (level == 2)
                {
                    return "YOUR_ACHIEVEMENT_ID_TRAINING_2";
                }
                else if (level == 3)
                {
                    return "YOUR_ACHIEVEMENT_ID_TRAINING_3";
                }
                else if (level == 4)
                {
                    return "YOUR_ACHIEVEMENT_ID_TRAINING_4";
                }
                
                break;
                
            default:

                Debug.LogWarning("Achievement not found: " + achievement + " (" + level + ")");
                return string.Empty;
        }

        Debug.LogWarning("Achievement not found: " + achievement + " (" + level + ")");
        return string.Empty;
    }
    
    #endregion
}
