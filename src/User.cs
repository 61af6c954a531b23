/*
 * Holds the player's global state as static fields: server identity and save token, currencies
 * backed by ProgressSystem, launch counters, the daily training-game chain and the last accepted
 * server reply. Most fields are ParamSystem save params keyed by a fixed string. While syncing, DB
 * reads and writes SID, UID, Token, Name and the currencies, and it sets data when it accepts a
 * server reply.
 */
using System;
using System.Collections.Generic;
using ParamSystem = Game.ParamSystem;

public static class User
{
    public static string SocialId = null;
    public static string[] Friends = null;
    public static Game.Remote.PlayerData data = null;

    /// <summary>
    /// Stays zero until an accepted server reply includes tournament data.
    /// </summary>
    public static int Score { 
        get 
        {
            if (data == null)
                return 0;
            if (data.tournament == null)
                return 0;

            return data.tournament.score;
        } 
    }
    /// <summary>
    /// Defaults to league 1 when no tournament data is present.
    /// </summary>
    public static int League
    {
        get
        {
            if (data != null && data.tournament != null)
                return data.tournament.league;

            return 1;
        }
    }


    /// <summary>
    /// Reads and writes go through ProgressSystem's Daliton currency. DB merges it with the server
    /// balance by taking the larger value.
    /// </summary>
    public static ProgressParam<int> Money = new ProgressParam<int>(
        () => ProgressSystem.GetCurrency(Currency.Daliton),
        (v) => ProgressSystem.SetCurrency(Currency.Daliton, v, true) 
    );

    public static ProgressParam<int> PremMoney = new ProgressParam<int>(
        () => ProgressSystem.GetCurrency(Currency.Gold),
        (v) => ProgressSystem.SetCurrency(Currency.Gold, v, true)
    );

    /// <summary>
    /// 0 means no server id yet; DB then skips uploads and keeps the tables under the "0" key.
    /// </summary>
    public static ParamSystem.IntSaveParam SID = new ParamSystem.IntSaveParam("user_sid", 0);
    /// <summary>
    /// Counts uploads. SaveUserData adds one per upload, and a server token above it makes DB fetch
    /// the server tables.
    /// </summary>
    public static ParamSystem.IntSaveParam Token = new ParamSystem.IntSaveParam("user_token", 0);
    
    public static ParamSystem.StringSaveParam UID = new ParamSystem.StringSaveParam("user_uid", String.Empty);
    public static ParamSystem.StringSaveParam Name = new ParamSystem.StringSaveParam("user_name", "Player");


    public static ParamSystem.DateTimeSaveParam LastLaunch = new ParamSystem.DateTimeSaveParam("last_launch", DateTime.Now);
    public static ParamSystem.IntSaveParam LaunchCountSuccessively = new ParamSystem.IntSaveParam("launch_successively", 0);
    public static ParamSystem.IntSaveParam LaunchCountTotal = new ParamSystem.IntSaveParam("launch_total", 0);
    public static int DaysLastLaunch { get; set; }

    //Training Games
    public static ParamSystem.StringSaveParam TrainingGameOne = new ParamSystem.StringSaveParam("traininggameone", String.Empty);
    public static ParamSystem.StringSaveParam TrainingGameTwo = new ParamSystem.StringSaveParam("traininggametwo", String.Empty);
    public static ParamSystem.StringSaveParam TrainingGameThree = new ParamSystem.StringSaveParam("traininggamethree", String.Empty);
    public static ParamSystem.IntSaveParam TrainingGameStatus = new ParamSystem.IntSaveParam("traininggamestatus", 0);
    public static ParamSystem.DateTimeSaveParam TrainingGameStart = new ParamSystem.DateTimeSaveParam("traininggamestart", default(DateTime));

    /// <summary>
    /// Whole days since TrainingGameStart, truncated: 1.9 days gives 1.
    /// </summary>
    public static int TrainingGameDays
    {
        get { return (int)(DateTime.Now - TrainingGameStart.value).TotalDays; }
    }

    /// <summary>
    /// Steps a three-stage chain. Status 0, 1 or 2 advances only when game equals that stage's slot
    /// (One, Two, Three), and the stages pay 10, 50 and 100 Dalitons. A non-matching game, or
    /// status 3, does nothing; playing slot Two's game at status 0 pays nothing.
    /// </summary>
    public static void UpdateTrainingGame(string game)
    {
        if(TrainingGameStatus.value == 0)
        {
            if(TrainingGameOne.value == game)
            {
                // The first stage also completes the daily training puzzle, but only if it is not
                // already complete.
                if(!PuzzlesSystem.GetPuzzleModel(GamePuzzle.DoDailyTraining).Complete)
                    PuzzlesSystem.CompletePuzzle(GamePuzzle.DoDailyTraining);
                TrainingGameStatus.value = 1;
                User.Money.value += 10;
            }
        }
        else if(TrainingGameStatus.value == 1)
        {
            if(TrainingGameTwo.value == game)
            {
                TrainingGameStatus.value = 2;
                User.Money.value += 50;
            }
        }
        else if(TrainingGameStatus.value == 2)
        {
            if(TrainingGameThree.value == game)
            {
                TrainingGameStatus.value = 3;
                User.Money.value += 100;
            }
        }
    }

    #region tops and advertisement
    public static readonly List<Game.Remote.News> News = new List<Game.Remote.News>();
    public static ParamSystem.IntSaveParam RateTimeout = new     ParamSystem.IntSaveParam("ratestimeout", 2);
    #endregion
}
