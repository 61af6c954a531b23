/*
 * Keeps two JSON tables, game progress and per-key skill scores, in PlayerPrefs under keys built
 * from the table name and server id, and syncs them with a remote server. Init builds both GameDB
 * instances, loads them for the stored SID and asks the server for player data. OnPlayerLoaded
 * then either fetches the server tables when the server's token is higher or uploads the local
 * ones. Every GameProgress.Save writes PlayerPrefs at once and restarts a three-second timer; when
 * it runs out, SaveUserData uploads a PlayerData snapshot. The small [Serializable] classes below
 * give the shape of the stored JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Newtonsoft.Json;

using Object = UnityEngine.Object;



/// <summary>
/// Game DataBase
/// </summary>
public class DB
{
    /// <summary>
    /// Saved progress table. Its delayed-save event drives uploads, so Init must create it before
    /// UserCharacter or SaveUserData read its Model.
    /// </summary>
    public static GameDB<GameProgressModel> GameProgress { get; private set; }

    public static GameDB<GamePQModel> GamePQ { get; private set; }

    /// <summary>
    /// Must run before any table is read. While SID is still 0 the tables load under the "0" key;
    /// OnPlayerLoaded reloads them under the server id once it accepts a reply.
    /// </summary>
    public static void Init ()
    {
        GameProgress = new GameDB<GameProgressModel>("GameProgress");
        // Only GameProgress is wired to upload. GamePQ saves stay local until the next extended
        // upload in OnPlayerLoaded.
        GameProgress.SaveDelayedEvent += SaveUserData;

        GamePQ = new GameDB<GamePQModel>("GamePQ");


        LoadData(User.SID.value.ToString());
        Load();
    }

    /// <summary>
    /// Runs three seconds after the last GameProgress.Save. It sends the short PlayerData, which
    /// does not include the PQ table.
    /// </summary>
    private static void SaveUserData()
    {
        // A zero SID means the server has not assigned an id yet, so there is no record to write.
        if (User.SID.value == 0) return;
        

        // pm carries the total average PQ times 100, truncated: 0.734 becomes 73.
        var save = new Game.Remote.PlayerData()
        {
            sid = User.SID.value,
            uid = User.UID.value,
            progress = GameProgress.GetJson(),
            daliton = User.Money.value,
            gold = User.PremMoney.value,
            name = User.Name.value,

            pm = (int)(GamesSystem.GetTotalAveragePQ()*100f),
            ava_head = Game.Characters.UserCharacter.Head,
            ava_tors = Game.Characters.UserCharacter.Tors,
            ava_sex = Game.Characters.UserCharacter.IsMan ? 1 : 0,

            puzzle = PuzzlesSystem.IsPuzzlesComplete(),
        };

        // The token counts uploads. Raising it before sending lets OnPlayerLoaded later tell
        // whether the server copy is newer than the local one.
        User.Token.value += 1;
        save.token = User.Token.value;

        // The reply is not handled; the local token has already advanced.
        Game.Remote.Server.SetPlayerData(save, null);
    }

    public static void Load()
    {
        // A social login id stands in for the UID until the server returns one.
        if (!string.IsNullOrEmpty(User.SocialId) && string.IsNullOrEmpty(User.UID.value))
            User.UID.value = User.SocialId;

        Game.Remote.Server.GetPlayerData(User.SID.value, User.UID.value, OnPlayerLoaded);
    }
    /// <summary>
    /// Both loads run synchronously against PlayerPrefs. The success callbacks do nothing, and a
    /// failure is only logged, which leaves that table's IsLoaded false.
    /// </summary>
    private static void LoadData(string user)
    {
        GameProgress.Load(user,
            model =>
            {
            }, () =>
                {
                    Debug.Log("GameProgressModel loading is failed");
                });

        GamePQ.Load(user,
            model =>
            {
            }, () =>
                {
                    Debug.Log("GamePQModel loading is failed");
                });
    }

    private static void OnPlayerLoaded (Game.Remote.PlayerData data)
    {
        // Handles SocialId being set after the request went out: the request is sent again so that
        // it carries the social id as UID.
        if(!string.IsNullOrEmpty(User.SocialId) && string.IsNullOrEmpty(User.UID.value))
        {
            Load();
            return;
        }

        // Drops a reply meant for another player: a different nonzero SID, or two non-empty UIDs
        // that differ. For example, local SID 0 accepts any sid, while local SID 42 ignores a
        // reply with sid 7.
        if ( (User.SID.value != 0 && User.SID.value != data.sid) ||
             (User.UID.value != data.uid && !string.IsNullOrEmpty(User.UID.value) && !string.IsNullOrEmpty(data.uid)))
            return;

        User.data = data;
        User.SID.value = data.sid;
        // Reloads both tables under the server id. If that key is new, GameDB.Load copies the "0"
        // table into it, so progress made before the id was known carries over.
        LoadData(User.SID.value.ToString());

        if (!string.IsNullOrEmpty(data.uid))
            User.UID.value = data.uid;

        // The local name replaces the name from the server.
        data.name = User.Name.value;
        

        
        // A higher server token means a later upload came from elsewhere, so the full server
        // tables are fetched and replace the local ones in OnExtendedData. Local 5 and server 8
        // fetches; local 8 and server 5 uploads.
        if(User.Token.value < data.token)
        {   
            Game.Remote.Server.GetExtendedPlayerData(User.SID.value, OnExtendedData);
        }
        else
        {
            Debug.Log("Save data");
            var save = new Game.Remote.ExtendedPlayerData()
            {
                sid = User.SID.value,
                uid = User.UID.value,
                progress = GameProgress.GetJson(),
                pq = GamePQ.GetJson(),
                daliton = User.Money.value,
                gold = User.PremMoney.value,
                name = User.Name.value,

                pm = (int)(GamesSystem.GetTotalAveragePQ() * 100f),
                ava_head = Game.Characters.UserCharacter.Head,
                ava_tors = Game.Characters.UserCharacter.Tors,
                ava_sex = Game.Characters.UserCharacter.IsMan ? 1 : 0,

                puzzle = PuzzlesSystem.IsPuzzlesComplete(),
            };

            // In this branch the local token is at least the server's, so this keeps the local
            // value; unlike SaveUserData, it does not increment it.
            User.Token.value = Mathf.Max(User.Token.value, data.token);
            save.token = User.Token.value;

            // The extended upload also carries the GamePQ table.
            Game.Remote.Server.SetExtendedPlayerData(save, null);
        }

        // Currencies merge by taking the larger of the local and server values, so neither side's
        // balance drops: local 30 and server 120 gives 120.
        User.Money.value = Mathf.Max(User.Money.value, data.daliton);
        User.PremMoney.value = Mathf.Max(User.PremMoney.value, data.gold);
        // This also runs after the fetch branch, so the local token catches up to the server's and
        // the next SaveUserData goes above it.
        User.Token.value = Mathf.Max(User.Token.value, data.token);
    }

    private static void OnExtendedData (Game.Remote.ExtendedPlayerData data)
    {
        // An empty field leaves the local table as it is. Saving GameProgress also schedules an
        // upload through SaveDelayedEvent.
        if (!string.IsNullOrEmpty(data.progress))
        {
            GameProgress.LoadFromJson(data.progress);
            GameProgress.Save();
        }
        if (!string.IsNullOrEmpty(data.pq))
        {
            GamePQ.LoadFromJson(data.pq);
            GamePQ.Save();
        }

        // The local side knows a UID that the server record lacks, so a short upload pushes it.
        if (!string.IsNullOrEmpty(User.UID.value) && string.IsNullOrEmpty(data.uid))
        {
            SaveUserData();
        }
    }
}

[Serializable]
public class PQModel
{
    /// <summary>
    /// Skill scores for memory, attention and thinking. The upload sends Average*100 truncated,
    /// e.g. (0.5, 1, 0) gives 0.5, which is sent as 50.
    /// </summary>
    public float M, A, T;

    /// <summary>
    /// Derived from the three scores, so it is left out of the JSON; only M, A and T are stored.
    /// </summary>
    [JsonIgnore]
    public float Average { get { return (M + A + T) / 3f; } }

    public PQModel() { }
    public PQModel(float memory, float attention, float thinking)
    {
        M = memory;
        A = attention;
        T = thinking;
    }

    public override string ToString()
    {
        // (0.5, 1, 0) prints as "(0.5, 1, 0, [0.5])".
        return string.Format("({0}, {1}, {2}, [{3}])", M, A, T, Average);
    }
}
[Serializable]
public class GamePQModel : IDBModel
{
    /// <summary>
    /// The whole dictionary becomes the single JSON string sent as pq in the extended upload.
    /// </summary>
    public Dictionary<string, PQModel> Data = new Dictionary<string, PQModel>();
    /// <summary>
    /// Required by IDBModel. GameDB.Save stamps it with the current Unix time.
    /// </summary>
    public int Timestamp { get; set; }
}
[Serializable]
public class GameScoreModel
{
    public int Timestamp;
    public int Score;

    /// <summary>
    /// Newtonsoft calls this constructor when deserializing and then overwrites Timestamp from the
    /// JSON; new scores get the current local time.
    /// </summary>
    public GameScoreModel()
    {
        Timestamp = DateTime.Now.ToUnixTimestamp();
    }
    public GameScoreModel(int score)
    {
        Timestamp = DateTime.Now.ToUnixTimestamp();
        Score = score;
    }
}
[Serializable]
public class GameModel
{
    public int Starts;
    public int Completions;
    public float PQ;
    public bool Purchased;
    /// <summary>
    /// Initialized so that new models start with empty lists instead of null.
    /// </summary>
    public List<GameScoreModel> BestScores = new List<GameScoreModel>();
    public List<GameScoreModel> LastScores = new List<GameScoreModel>();
}
[Serializable]
public class PuzzleModel
{
    public bool Complete;
    public int Counter;
    public string Desc;
}
[Serializable]
public class AchievementModel
{
    public int Timestamp, Level;
    public bool R1, R2, R3, R4;
}
[Serializable]
public class ProgressModel
{
    public int InitialTimestamp;   
    public int GameStarts;
    public int DaysInRow;
    public int DailyBonusCount;
    public int PQTimestamp; // время, когда происходило ежедневное обновление ПК.
    public float PreviousTotalPQ;
}
[Serializable]
public class CharacterModel
{
    public string Head;
    public string Tors;
    public string Legs;
    public bool IsMan;
    public List<string> Access;

    /// <summary>
    /// This also runs during deserialization before the fields are filled, so BodyData.Heads and
    /// BodyData.Body each need at least one entry. Legs takes Body[0], the same as Tors, and Access
    /// stays null until GrantAccess creates it.
    /// </summary>
    public CharacterModel()
    {        
        Head = Game.Characters.BodyData.Heads[0];
        Tors = Game.Characters.BodyData.Body[0];
        Legs = Game.Characters.BodyData.Body[0];
        IsMan = true;
    }
}
[Serializable]
public class TutorialModel
{
    public bool Complete;
    public int Show;
}

[Serializable]
public class GameProgressModel : IDBModel
{
    public CharacterModel Character = new CharacterModel();
    public ProgressModel Progress = new ProgressModel();

    public Dictionary<string, GameModel> Games = new Dictionary<string, GameModel>();
    public Dictionary<string, PuzzleModel> Puzzles = new Dictionary<string, PuzzleModel>();
    public Dictionary<string, AchievementModel> Achievements = new Dictionary<string, AchievementModel>();
    public Dictionary<string, TutorialModel> Tutorials = new Dictionary<string, TutorialModel>();
    
    public int Timestamp { get; set; }
    public int Dalitons { get; set; }
    public int Gold { get; set; }
}

/// <summary>
/// One table. It holds a Model of T, persists it as JSON in PlayerPrefs under "Table_UserId", and
/// raises SaveDelayedEvent three seconds after the last Save. Load must run first; before that,
/// Model is null for class types.
/// </summary>
public class GameDB<T> where T : IDBModel, new()
{
    public T Model { get; private set; }
    public string UserId { get; private set; }
    public string Table { get; private set; }
    public bool IsLoaded { get; private set; }

    /// <summary>
    /// Seconds without a further Save before SaveDelayedEvent fires.
    /// </summary>
    public const float SaveTime = 3f;
    private GameObject _go;
    public event Action SaveDelayedEvent;

    public GameDB (string table)
    {
        // This scene object serves only as the LeanTween target, so Save can cancel its own
        // pending timer without touching other tweens.
        _go = new GameObject("~" + table);
        Table = table;
    }

    /// <summary>
    /// Key suffix for data saved before any server id exists. DB also passes it while SID is 0.
    /// </summary>
    private static string NullUser = "0";

    public void Load (string userId, Action<T> successCallback = null, Action failedCallback = null)
    {
        if (string.IsNullOrEmpty(userId))
            userId = NullUser;

        UserId = userId;
        // Cleared first, so a failed load leaves Model at default and IsLoaded false.
        Model = default(T);

        IsLoaded = false;

        var filePath = GetFilePath(Table, UserId);
        Debug.LogFormat("Load GameDB: Table:\"{0}\", UserId=\"{1}\", Path=\"{2}\"", Table, UserId, filePath);
        if (!PlayerPrefs.HasKey(filePath))
        {
            try
            {
                //load from "NullUser" table
                var defaultFilePath = GetFilePath(Table, NullUser);
                bool exists = PlayerPrefs.HasKey(defaultFilePath);

                // The first load under a new id inherits the guest table: "GameProgress_0" is
                // copied to "GameProgress_42", and the guest key is kept.
                if (UserId != NullUser && exists)
                {
                    //if user_id is exists, copy "NullUser" table to "user_id" table.

                    Debug.LogFormat("Copy NullUser GameDB: Table:\"{0}\", UserId=\"{1}\", Path=\"{2}\"",
                        Table, UserId, filePath);

                    var json = PlayerPrefs.GetString(defaultFilePath);
                    PlayerPrefs.SetString(filePath, json);
                    Model = JsonConvert.DeserializeObject<T>(json);
                }
                else
                {
                    //create empty table
                    var empty = default(T);
                    // default(T) is null for class models, so this creates a fresh instance, which
                    // is also written to PlayerPrefs at once.
                    Model = empty != null ? empty : new T();

                    Debug.LogFormat("Create new GameDB: Table:\"{0}\", UserId=\"{1}\", Path=\"{2}\"",
                        Table, UserId, filePath);

                    var json = JsonConvert.SerializeObject(Model);
                    PlayerPrefs.SetString(filePath, json);
                }

                IsLoaded = true;

                if (successCallback != null)
                    successCallback(Model);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);

                if (failedCallback != null)
                    failedCallback();
            }
        }
        else
        {
            try
            {
                Debug.LogFormat("Load exists GameDB: Table:\"{0}\", UserId=\"{1}\", Path=\"{2}\"",
                    Table, UserId, filePath);

                var json = PlayerPrefs.GetString(filePath);
                Model = JsonConvert.DeserializeObject<T>(json);
                
                IsLoaded = true;

                if (successCallback != null)
                    successCallback(Model);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);

                if (failedCallback != null)
                    failedCallback();
            }
        }
    }
    /// <summary>
    /// Writes the JSON to PlayerPrefs immediately; only the SaveDelayedEvent notification is
    /// delayed.
    /// </summary>
    public void Save (Action<T> successCallback = null, Action failedCallback = null)
    {
        var filePath = GetFilePath(Table, UserId);

        Debug.LogFormat("Save GameDB: Table:\"{0}\", UserId=\"{1}\"", Table, UserId);

        try
        {
            var model = Model;
            // Every save refreshes the timestamp, even when nothing in the model changed.
            model.Timestamp = DateTime.Now.ToUnixTimestamp();

            var json = JsonConvert.SerializeObject(Model);
            PlayerPrefs.SetString(filePath, json);

            // Cancelling first restarts the timer, so saves at 0 s, 1 s and 2 s raise one event at
            // 5 s.
            LeanTween.cancel(_go);
            LeanTween.delayedCall(_go, SaveTime, () =>
                {
                    Debug.Log("SAVE DELAYED");
                    if (SaveDelayedEvent != null)
                        SaveDelayedEvent();
                });

            if (successCallback != null)
                successCallback(Model);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);

            if (failedCallback != null)
                failedCallback();
        }
    }

    /// <summary>
    /// Replaces Model without writing PlayerPrefs, so callers follow it with Save. On bad JSON the
    /// old Model stays and the error is only logged.
    /// </summary>
    public void LoadFromJson (string json)
    {
        try
        {
            Model = JsonConvert.DeserializeObject<T>(json);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
    /// <summary>
    /// Returns an empty string if serialization throws.
    /// </summary>
    public string GetJson ()
    {
        try
        {
            return JsonConvert.SerializeObject(Model);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        return string.Empty;
    }

    private static string GetFilePath(string table, string userId)
    {
        // ("GamePQ", "42") gives "GamePQ_42", which is used as the PlayerPrefs key.
        return string.Format("{0}_{1}", table, userId);
    }
}
