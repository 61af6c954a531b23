/*
 * Tracks game launches, a consecutive-day play streak and the Daliton and Gold balances in the
 * persisted GameProgress model. Initialize counts a launch and, from the second launch on,
 * evaluates the streak, which may pay a daily bonus that grows with the streak length and raises
 * IncreaseDaysInRowEvent. The currency methods read, add, subtract or set balances, saving unless
 * told not to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Game.AudioSystem;
using Game.SocialSystem;
using Game.UISystem;

public class ProgressSystem : MonoBehaviour {
    /// <summary>
    /// Streak days that pay a bonus; the streak keeps counting past this but pays nothing more.
    /// </summary>
    public const int DailyBonusesCount = 4;
    public const int DailyBonusesMinTime = 18; // hours
    public const int DailyBonusesMaxTime = 48; // hours

    private static ProgressSystem _instance;
    private static ProgressSystem Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<ProgressSystem>();
            }
            return _instance;
        }
    }

    [SerializeField] private CurrencyConfig _currencyConfig;
    public static CurrencyConfig CurrencyConfig { get { return Instance._currencyConfig; } }

    /// <summary>
    /// Only set to true here, when ProcessDaysInRow pays a bonus.
    /// </summary>
    public static bool HasDailyBonus { get; private set; }

    /// <summary>
    /// Raised with the new streak length whenever the streak grows, not when it resets.
    /// </summary>
    public static event Action<int> IncreaseDaysInRowEvent;

    protected void Awake() {
        _instance = this;
    }

    public static void Initialize() {
        ProcessGameStarts();

        // The very first launch skips the streak check. On the next launch InitialTimestamp is
        // still 0, so that launch starts the streak at 1.
        if (GetGameStarts() > 1) {
            ProcessDaysInRow();
        }
    }

    public static int GetGameStarts() {
        return DB.GameProgress.Model.Progress.GameStarts;
    }

    public static int GetCurrency(Currency currency) {
        switch (currency) {
            case Currency.Daliton:
                return DB.GameProgress.Model.Dalitons;
            case Currency.Gold:
                return DB.GameProgress.Model.Gold;
        }

        // Any other currency reads as 0.
        return 0;
    }

    /// <summary>
    /// Goes through User.Money and User.PremMoney, so that the balance labels hear of it; those
    /// save at once.
    /// </summary>
    public static void AddCurrency(Currency currency, int value, bool save = true) {
        switch (currency) {
            case Currency.Daliton:
                User.Money.value += value;
                break;
            case Currency.Gold:
                User.PremMoney.value += value;
                break;
        }

        if (save) {
            DB.GameProgress.Save();
        }
    }

    /// <summary>
    /// Writes the model directly rather than through User, and clamps at zero: 30 Dalitons minus 50
    /// leaves 0.
    /// </summary>
    public static void SubCurrency(Currency currency, int value, bool save = true) {
        switch (currency) {
            case Currency.Daliton:
                DB.GameProgress.Model.Dalitons -= value;
                if (DB.GameProgress.Model.Dalitons < 0) DB.GameProgress.Model.Dalitons = 0;
                break;
            case Currency.Gold:
                DB.GameProgress.Model.Gold -= value;
                if (DB.GameProgress.Model.Gold < 0) DB.GameProgress.Model.Gold = 0;
                break;
        }

        if (save) {
            DB.GameProgress.Save();
        }
    }

    public static void AddCurrency(CurrencyValue currencyValue, bool save = true) {
        AddCurrency(currencyValue.Currency, currencyValue.Value, save);
    }

    public static void SubCurrency(CurrencyValue currencyValue, bool save = true) {
        SubCurrency(currencyValue.Currency, currencyValue.Value, save);
    }

    /// <summary>
    /// Assigns the value as given, with no clamp.
    /// </summary>
    public static void SetCurrency(Currency currency, int value, bool save = true) {
        switch (currency) {
            case Currency.Daliton:
                DB.GameProgress.Model.Dalitons = value;
                break;
            case Currency.Gold:
                DB.GameProgress.Model.Gold = value;
                break;
        }

        if (save) {
            DB.GameProgress.Save();
        }
    }

    public static void SetCurrency(CurrencyValue currencyValue, bool save = true) {
        SetCurrency(currencyValue.Currency, currencyValue.Value, save);
    }


    public static int DaysInRow {
        get { return DB.GameProgress.Model.Progress.DaysInRow; }
    }

    private static void ProcessDaysInRow() {
        ProgressModel progressModel = DB.GameProgress.Model.Progress;

        DateTime initialTimestamp = progressModel.InitialTimestamp.FromUnixTimestamp();
        DateTime now = DateTime.Now;
        // Whole hours since the last counted visit, truncated toward zero.
        int hours = (int)(now - initialTimestamp).TotalHours;
        Debug.LogFormat("DailyBonus, {0} >> {1} >> {2}", initialTimestamp.ToString(), now.ToString(), hours);

        bool isFirstTime = progressModel.InitialTimestamp == 0;

        // At 18 hours or less nothing happens and the timestamp stays, so launches within that
        // window count once. From 19 to 48 hours the streak grows, and over 48 it resets.
        // isFirstTime lets a zero timestamp through whatever the hour count and keeps it from
        // resetting.
        if (hours > DailyBonusesMinTime || isFirstTime) {
            if (hours > DailyBonusesMaxTime && !isFirstTime) {
                // At this place reset progress
                progressModel.DaysInRow = 0;
            } else {
                progressModel.DaysInRow++;

                if (progressModel.DaysInRow <= DailyBonusesCount) {
                    // A streak day pays only when it exceeds DailyBonusCount, so a day already
                    // paid is not paid again while that counter holds.
                    if (progressModel.DailyBonusCount < progressModel.DaysInRow) {
                        progressModel.DailyBonusCount = progressModel.DaysInRow;

                        // The bonus scales with the streak: a base of 10 on day 3 pays 30.
                        // AddCurrency saves here as well.
                        AddCurrency(CurrencyConfig.DailyBonus.Currency, CurrencyConfig.DailyBonus.Value * progressModel.DaysInRow);
                        HasDailyBonus = true;
                    }
                }

                if (IncreaseDaysInRowEvent != null) {
                    IncreaseDaysInRowEvent(progressModel.DaysInRow);
                }
            }
            Debug.Log("DailyBonus, DaysInRow: " + progressModel.DaysInRow);

            // Moved only when a visit counts, so the window is measured from the last counted
            // visit.
            progressModel.InitialTimestamp = now.ToUnixTimestamp();
            DB.GameProgress.Save();
        }
    }

    private static void ProcessGameStarts() {
        ProgressModel progress = DB.GameProgress.Model.Progress;
        // Counts every launch and saves at once.
        progress.GameStarts++;
        DB.GameProgress.Save();
    }
}
