using System;

namespace Game.Remote
{
    /// <summary>
    /// The player record the server keeps: progress as GameProgress JSON, currencies, avatar, total PQ
    /// times 100 (pm), the sync token, likes, the league tops and the current tournament.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public int sid;
        public string uid;
        public string progress;
        public int daliton;
        public int gold;
        public string name;
        public int pm;
        public string ava_head;
        public string ava_tors;
        /// <summary>1 for a man.</summary>
        public int ava_sex;
        public bool puzzle;
        public int token;

        public int glike;
        public int slike;
        public int blike;

        public UserData[] top_league1;
        public UserData[] top_league2;
        public UserData[] top_league3;

        /// <summary>Null when the player takes part in no tournament.</summary>
        public TournamentData tournament;
    }

    /// <summary>
    /// The player record with the PQ history (GamePQ JSON), for a full sync.
    /// </summary>
    [Serializable]
    public class ExtendedPlayerData : PlayerData
    {
        public string pq;
    }

    [Serializable]
    public class UserData
    {
        public string name;
        public int glike;
        public int slike;
        public int blike;
    }

    [Serializable]
    public class TournamentData
    {
        public int score;
        public int league;
        public int total_users;
        /// <summary>1-based.</summary>
        public int user_place;
        public int attempts;
        /// <summary>Index into the list of games allowed in tournaments.</summary>
        public int game;
        public TournamentWinner winner;
        public TournamentScore[] top_tournament;
    }

    [Serializable]
    public class TournamentWinner
    {
        public string name;
        public int ava_sex;
        public string ava_head;
        public string ava_tors;
    }

    [Serializable]
    public class TournamentScore
    {
        public string name;
        public int score;
    }
}
