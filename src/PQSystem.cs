/*
 * Turns per-game-kind PQ values into a clamped global score through configured curves, and keeps
 * one persisted record per calendar date with the current average PQ for Memory, Attention and
 * Thinking. While the component is enabled, each GamesSystem PQ change rewrites and saves today's
 * record. GetTodayPQ and GetYesterdayPQ read single records back, and GetRange gathers recent
 * records grouped by day, ISO week or month.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PQSystem : MonoBehaviour 
{
    private static PQSystem _instance;
    /// <summary>
    /// Awake stores the instance. Before that, the first static access falls back to
    /// FindObjectOfType, so the static methods that read settings need a PQSystem in the loaded
    /// scene.
    /// </summary>
    private static PQSystem Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<PQSystem>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Indexed by the integer value of GameKind, so the array order has to follow the enum and
    /// cover every kind passed to GetGlobalPQ.
    /// </summary>
    [SerializeField] AnimationCurve[] _globalPQ;
    [SerializeField, Range(0f, 1f)] float _globalPQMin;
    [SerializeField, Range(0f, 1f)] float _globalPQMax = 1f;

    protected void Awake() {
        _instance = this;
    }

    /// <summary>
    /// Subscribed only while enabled, so a disabled or destroyed component stops rewriting the
    /// store.
    /// </summary>
    protected void OnEnable() {
        GamesSystem.PQChangedEvent += GamesSystem_PQChangedEvent;
    }

    protected void OnDisable() {
        GamesSystem.PQChangedEvent -= GamesSystem_PQChangedEvent;
    }

    public static float GetGlobalPQ(GameKind gameKind, float pq) {
        float globalPQ = Instance._globalPQ[(int)gameKind].Evaluate(pq);
        // Example: if a curve maps pq 0.5 to 1.2 and the max is 1, the result is 1.
        return Mathf.Clamp(globalPQ, Instance._globalPQMin, Instance._globalPQMax);
    }

    public static void UpdatePQ() {
        GamePQModel model = DB.GamePQ.Model;
        PQModel pqModel;

        // Records are keyed by the date string from ToYYYYMMDD, which GetRange reads back with
        // DateTime.Parse. A missing day gets a new record, and an existing one has its three
        // fields reassigned.
        if (!model.Data.TryGetValue(System.DateTime.Now.Date.ToYYYYMMDD(), out pqModel)) {
            model.Data.Add(System.DateTime.Now.Date.ToYYYYMMDD(), new PQModel(GamesSystem.GetAveragePQ(GameKind.Memory), GamesSystem.GetAveragePQ(GameKind.Attention), GamesSystem.GetAveragePQ(GameKind.Thinking)));
        } else {
            pqModel.M = GamesSystem.GetAveragePQ(GameKind.Memory);
            pqModel.A = GamesSystem.GetAveragePQ(GameKind.Attention);
            pqModel.T = GamesSystem.GetAveragePQ(GameKind.Thinking);
        }

        DB.GamePQ.Save();
    }

    /// <summary>
    /// Returns the stored average, or -1 when today has no record, so callers must treat negative
    /// values as no data.
    /// </summary>
    public static float GetTodayPQ() {
        GamePQModel model = DB.GamePQ.Model;
        System.DateTime today = System.DateTime.Now.Date;

        PQModel pqModel;
        if (model.Data.TryGetValue(today.ToYYYYMMDD(), out pqModel)) {
            return pqModel.Average;
        }

        return -1;
    }

    public static float GetYesterdayPQ() {
        GamePQModel model = DB.GamePQ.Model;
        System.DateTime yesterday = System.DateTime.Now.AddDays(-1).Date;
        PQModel pqModel;
        if (model.Data.TryGetValue(yesterday.ToYYYYMMDD(), out pqModel)) {
            return pqModel.Average;
        }
        return -1;
    }

    /// <summary>
    /// Keeps records dated from today back to range - 1 days. With range 7 and today the 10th, the
    /// 4th (6 days) stays, while the 3rd (7 days) and any future date (negative) are dropped; Take
    /// then caps the count at range.
    /// </summary>
    public static Dictionary<int, PQModel> GetRange(int range, bool populate = false, DateRange dateRange = DateRange.Daily) {
        GamePQModel model = DB.GamePQ.Model;
        System.DateTime now = System.DateTime.Now.Date;

        System.Collections.Generic.IEnumerable<KeyValuePair<string, PQModel>> filteredByDates = model.Data.Where(x => {
            double totalDays = (now - System.DateTime.Parse(x.Key).Date).TotalDays;
            return totalDays >= 0 && totalDays < range;
        }).Take(range);

        Dictionary<int, PQModel> groupedData = null;
        switch (dateRange) {
            case DateRange.Daily:
                // Takes the first record of each date, keyed by day of month.
                groupedData = filteredByDates
                    .GroupBy(x => new { year = System.DateTime.Parse(x.Key).Year, month = System.DateTime.Parse(x.Key).Month, day = System.DateTime.Parse(x.Key).Day })
                    .Select(x => new { x.Key, Model = x.Select(y => y.Value).FirstOrDefault() })
                    .OrderBy(x => x.Key.year)
                    .ThenBy(x => x.Key.month)
                    .ThenBy(x => x.Key.day)
                    .ToDictionary(x => x.Key.day, x => x.Model);
                break;
            case DateRange.Weekly:
                // Averages each of M, A and T over the records sharing a GetWeekISO value, keyed
                // by that week: M of 0.4 and 0.6 in one week gives 0.5.
                groupedData = filteredByDates
                    .GroupBy(x => new { week = System.DateTime.Parse(x.Key).GetWeekISO() })
                    .Select(x => new {
                        x.Key,
                        Model = new PQModel(
                            x.Average(y => y.Value.M),
                            x.Average(y => y.Value.A),
                            x.Average(y => y.Value.T)
                        )
                    })
                    .OrderBy(x => x.Key.week)
                    .ToDictionary(x => x.Key.week, x => x.Model);
                break;
            case DateRange.Monthly:
                // Same averaging per year and month, keyed by month number only.
                groupedData = filteredByDates
                    .GroupBy(x => new { year = System.DateTime.Parse(x.Key).Year, month = System.DateTime.Parse(x.Key).Month })
                    .Select(x => new {
                        x.Key,
                        Model = new PQModel(
                            x.Average(y => y.Value.M),
                            x.Average(y => y.Value.A),
                            x.Average(y => y.Value.T)
                        )
                    })
                    .OrderBy(x => x.Key.year)
                    .ThenBy(x => x.Key.month)
                    .ToDictionary(x => x.Key.month, x => x.Model);
                break;
        }

        if (populate) {
            groupedData = PopulateData(groupedData, range);
        }

        Debug.Log($"PQModels count: {groupedData.Count()}");
        foreach (var pqModel in groupedData) {
            Debug.Log($"  ({pqModel.Key}) {pqModel.Value}");
        }

        return groupedData;
    }

    private static Dictionary<int, PQModel> PopulateData(Dictionary<int, PQModel> data, int range) {
        return data;
    }

    private static List<PQModel> GroupData(List<PQModel> data, int groupBy) {
        return null;
    }

    /// <summary>
    /// Runs on each PQ change, so today's record is rewritten and saved every time.
    /// </summary>
    private void GamesSystem_PQChangedEvent() {
        UpdatePQ();
    }
}
