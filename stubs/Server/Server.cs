// Stand-in for the game's server: player records kept in a JSON file under persistentDataPath,
// answers a moment later in simulated time, as a network reply does; news from a news file there;
// tournament and top-list fields built from the records it holds, and tournament results kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Game.Remote
{
    public static class Server
    {
        static string RecordsPath { get { return Path.Combine(Application.persistentDataPath, "server.json"); } }
        static string NewsPath { get { return Path.Combine(Application.persistentDataPath, "news.json"); } }

        /// <summary>True while a GetPlayerData request waits for its answer.</summary>
        public static bool IsRequestSended { get; private set; }

        /// <summary>Raised with each answer that brings tournament data.</summary>
        public static int TournamentUpdateToken { get; private set; }

        static List<ExtendedPlayerData> Load()
        {
            return File.Exists(RecordsPath)
                ? JsonConvert.DeserializeObject<List<ExtendedPlayerData>>(File.ReadAllText(RecordsPath))
                : new List<ExtendedPlayerData>();
        }

        static void Store(List<ExtendedPlayerData> records)
        {
            File.WriteAllText(RecordsPath, JsonConvert.SerializeObject(records, Formatting.Indented));
        }

        /// <summary>Simulated seconds an answer takes.</summary>
        const float Latency = 0.2f;

        static void Reply(Action answer) { LeanTween.delayedCall(Latency, answer); }

        static T Copy<T>(object data) { return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(data)); }

        /// <summary>The record of that sid, else of that uid, else a new one with the next free sid,
        /// kept once the player saves it.</summary>
        public static void GetPlayerData(int sid, string uid, Action<PlayerData> onLoaded)
        {
            IsRequestSended = true;
            Reply(() =>
            {
                var records = Load();
                var record = records.FirstOrDefault(r => sid != 0 && r.sid == sid)
                             ?? records.FirstOrDefault(r => !string.IsNullOrEmpty(uid) && r.uid == uid);
                if (record == null)
                {
                    record = new ExtendedPlayerData { sid = records.Count == 0 ? 1 : records.Max(r => r.sid) + 1, uid = uid };
                    records.Add(record);
                }
                var answer = Copy<PlayerData>(record);
                AddTournament(answer, records);
                IsRequestSended = false;
                TournamentUpdateToken++;
                Debug.Log("Server: player " + answer.sid);
                onLoaded(answer);
            });
        }

        /// <summary>League by total PQ; the player's league ranked by score, the tops by likes.</summary>
        static void AddTournament(PlayerData answer, List<ExtendedPlayerData> records)
        {
            Func<PlayerData, int> league = r => r.pm < 30 ? 1 : r.pm < 60 ? 2 : 3;
            Func<int, UserData[]> top = l => records.Where(r => league(r) == l).OrderByDescending(r => r.glike)
                .Select(r => new UserData { name = r.name, glike = r.glike, slike = r.slike, blike = r.blike }).ToArray();
            answer.top_league1 = top(1);
            answer.top_league2 = top(2);
            answer.top_league3 = top(3);
            var rivals = records.Where(r => league(r) == league(answer)).OrderByDescending(r => r.tournament != null ? r.tournament.score : 0).ToList();
            var own = rivals.First(r => r.sid == answer.sid);
            var best = rivals[0];
            answer.tournament = new TournamentData
            {
                score = own.tournament != null ? own.tournament.score : 0,
                attempts = own.tournament != null ? own.tournament.attempts : 0,
                league = league(answer),
                total_users = rivals.Count,
                user_place = rivals.IndexOf(own) + 1,
                game = DateTime.Now.DayOfYear,
                winner = new TournamentWinner { name = best.name, ava_sex = best.ava_sex, ava_head = best.ava_head, ava_tors = best.ava_tors },
                top_tournament = rivals.Select(r => new TournamentScore { name = r.name, score = r.tournament != null ? r.tournament.score : 0 }).ToArray()
            };
        }

        public static void SetPlayerData(PlayerData data, Action onSaved)
        {
            Save(data, false);
            if (onSaved != null) Reply(onSaved);
        }

        public static void GetExtendedPlayerData(int sid, Action<ExtendedPlayerData> onLoaded)
        {
            Reply(() => onLoaded(Copy<ExtendedPlayerData>(Load().FirstOrDefault(r => r.sid == sid) ?? new ExtendedPlayerData { sid = sid })));
        }

        public static void SetExtendedPlayerData(ExtendedPlayerData data, Action onSaved)
        {
            Save(data, true);
            if (onSaved != null) Reply(onSaved);
        }

        /// <summary>The record of that sid, added to the records when there is none.</summary>
        static ExtendedPlayerData RecordOf(List<ExtendedPlayerData> records, int sid)
        {
            var record = records.FirstOrDefault(r => r.sid == sid);
            if (record == null) records.Add(record = new ExtendedPlayerData { sid = sid });
            return record;
        }

        /// <summary>Keeps what the player sends; the tournament and the tops are the server's own.</summary>
        static void Save(PlayerData data, bool extended)
        {
            var records = Load();
            var record = RecordOf(records, data.sid);
            record.uid = data.uid;
            record.progress = data.progress;
            record.daliton = data.daliton;
            record.gold = data.gold;
            record.name = data.name;
            record.pm = data.pm;
            record.ava_head = data.ava_head;
            record.ava_tors = data.ava_tors;
            record.ava_sex = data.ava_sex;
            record.puzzle = data.puzzle;
            record.token = data.token;
            if (extended) record.pq = ((ExtendedPlayerData)data).pq;
            Store(records);
            Debug.Log("Server: saved player " + data.sid + " token " + data.token);
        }

        /// <summary>A tournament game's result: the player's best score is kept and the attempt counted.</summary>
        public static void SetTournamentScore(int sid, int score, Action onSaved)
        {
            var records = Load();
            var record = RecordOf(records, sid);
            if (record.tournament == null) record.tournament = new TournamentData();
            record.tournament.score = Math.Max(record.tournament.score, score);
            record.tournament.attempts++;
            Store(records);
            Debug.Log("Server: tournament score " + score + " of player " + sid);
            if (onSaved != null) Reply(onSaved);
        }

        /// <summary>The news kept in the news file, none when there is no file.</summary>
        public static void GetNews(int launchCount, int versionCode, NewsLanguage lang, Action<NewsList> onLoaded)
        {
            Reply(() => onLoaded(File.Exists(NewsPath)
                ? JsonConvert.DeserializeObject<NewsList>(File.ReadAllText(NewsPath))
                : new NewsList()));
        }
    }
}
