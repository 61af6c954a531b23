/*
 * Central startup component, reached through a static Instance. Awake hooks screen analytics and
 * initializes the DB, progress and games systems. Start activates Google Play Games and
 * authenticates, updates launch counters and the daily streak, picks three training games when
 * needed, decides on the rating window and local news, then requests news from the server. After
 * any authentication attempt AttachUserData links or refreshes the stored user. Rewarded video
 * goes through ShowVideoAds, which keeps the success callback in static _success until
 * ShowVideoAction's result callback runs it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using Game.Remote;
using Game.Remote.SimpleJson;
using Game.Remote.Extensions;

using UnityEngine.Advertisements;

public class Engine : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. The static AssertSocialAuthorized and ShowVideoAds call through it, so an
    /// Engine must have woken first.
    /// </summary>
    public static Engine Instance;

    /// <summary>
    /// Sent to the news server along with the launch count and language.
    /// </summary>
    public int VersionCode;

    public string AppleId;

    static int _rateSkip = 0;
    static int _gameStart = 0;

    public string GooglePlayLink { get { return "market://details?id=" + Application.bundleIdentifier; } }

    public string AppStoreLink { get { return "itms-apps://itunes.apple.com/app/id" + AppleId; } }

    /// <summary>
    /// Always the Google Play link, so OnRate opens that listing whatever the platform.
    /// </summary>
    public string MarketLink { get { return GooglePlayLink; } }

    /// <summary>
    /// Unity runs Awake before this object's Start, so Start's reads of User and GamesSystem come
    /// after these initializations.
    /// </summary>
    public void Awake()
    {
        Instance = this;
        // Every screen shown through UISystem is logged to Google Analytics under its Name.
        UISystem.ShowScreenEvent += screen =>
        {
            GoogleAnalyticsV4.instance.LogScreen(screen.Name);
        };

        DB.Init();
        ProgressSystem.Initialize();
        GamesSystem.Initialize();
    }

    public void Start()
    {
        Debug.Log(Application.systemLanguage);

        GoogleAnalyticsV4.instance.StartSession();
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        // Authentication finishes asynchronously, and AttachUserData runs in its callback.
        AuthSocialGame();

        // Incremented before the rating and news checks below, which compare against the new
        // total.
        User.LaunchCountTotal.value++;
        // For example, a last launch 1.5 days ago adds one to the streak and gives DaysLastLaunch
        // 1. After 3 days the streak resets to 1. Under a day, the streak is unchanged and
        // DaysLastLaunch stays 0.
        var diff = DateTime.Now - User.LastLaunch.value;
        User.DaysLastLaunch = 0;
        if (diff.TotalDays >= 1) //Прошли сутки.
        {
            if (diff.TotalDays < 2) //За двое суток - прошлый запуск.
                User.LaunchCountSuccessively.value++;
            else
                User.LaunchCountSuccessively.value = 1;

            // Truncated to whole days, e.g. 2.9 days gives 2.
            User.DaysLastLaunch =(int)diff.TotalDays;
        }
        // Saved after the difference is taken, so the next launch measures from now.
        User.LastLaunch.value = DateTime.Now;

        Debug.Log("# days: " + User.DaysLastLaunch);

        // The SID is padded to at least four digits before EncodeName.
        Debug.Log("HASH: " + (User.SID.value.ToString("0000").EncodeName()));

        Game.Characters.BodyData.StartCharacterAnimationState();

        // A new set of three games is chosen when TrainingGameDays is positive or no first game is
        // stored yet.
        if (User.TrainingGameDays > 0 || string.IsNullOrEmpty(User.TrainingGameOne.value))
        {
            var gamePool = new List<GameInfo>();
            gamePool.AddRange(GamesSystem.GetGamesByKind(GameKind.Memory));
            gamePool.AddRange(GamesSystem.GetGamesByKind(GameKind.Attention));
            gamePool.AddRange(GamesSystem.GetGamesByKind(GameKind.Thinking));

            // These averages choose which kind the first game is drawn from.
            var attention = GamesSystem.GetAveragePQ(GameKind.Attention);
            var memory = GamesSystem.GetAveragePQ(GameKind.Memory);
            var thinking = GamesSystem.GetAveragePQ(GameKind.Thinking);

            var firstSet = new List<GameInfo>();
            // Ties add every tied kind. For example, attention 0.5, memory 0.5 and thinking 0.3
            // put both attention and memory games in firstSet, and three equal averages put in all
            // three kinds.
            if (attention >= memory && attention >= thinking)
                firstSet.AddRange(GamesSystem.GetGamesByKind(GameKind.Attention));
            if (memory >= attention && memory >= thinking)
                firstSet.AddRange(GamesSystem.GetGamesByKind(GameKind.Memory));
            if (thinking >= attention && thinking >= memory)
                firstSet.AddRange(GamesSystem.GetGamesByKind(GameKind.Thinking));

            var time = DateTime.Now;

            // The start is set to 7:00 on today's date.
            User.TrainingGameStart.value = new DateTime(time.Year, time.Month, time.Day, 7, 0, 0);

            User.TrainingGameStatus.value = 0;

            var game = firstSet.RandomItem();
            Debug.Log("#Engine len: " + gamePool.Count);
            Debug.Log("#Engine firstGame: " + firstSet);
            Debug.Log("#Engine game is null: " + (game == null));
            // The first game must pass GamesSystem.IsGameAvailable and must not be either excluded
            // name. Random picks repeat until one fits.
            while (!GamesSystem.IsGameAvailable(game.Name) || game.Name == "Game_1_2_2_12" || game.Name == "Game_1_2_2_11")
                game = firstSet.RandomItem();

            User.TrainingGameOne.value = game.Name;
            // Removed so the next pick cannot repeat the first game.
            gamePool.Remove(game);
            // The second and third games, and any retry after an excluded name, come from the whole
            // pool minus earlier picks.
            game = gamePool.RandomItem();
            // Later picks check only the excluded names, not availability.
            while (game.Name == "Game_1_2_2_12" || game.Name == "Game_1_2_2_11")
                game = gamePool.RandomItem();
            User.TrainingGameTwo.value = game.Name;
            gamePool.Remove(game);
            game = gamePool.RandomItem();

            while (game.Name == "Game_1_2_2_12" || game.Name == "Game_1_2_2_11")
                game = gamePool.RandomItem();

            User.TrainingGameThree.value = game.Name;
        }

        // A RateTimeout of -1 (set by OnRate and OnNoRate) or 0 never shows the rating window.
        if (User.RateTimeout.value > 0 && User.LaunchCountTotal.value >= User.RateTimeout.value)
            UI.ShowWindow("Reateme",false);

        // Local news items take negative ids, so after OnNewsUpdate's sort they come before higher
        // ids. Each is added only while no PlayerPrefs key named after its id exists.
        if (User.LaunchCountTotal.value >= 3 && !PlayerPrefs.HasKey("news_-1"))
            User.News.Add(new News() { id = -1, caption = "News", text = Localization.Get("news_1"), 
                                       @event = NewsEvent.Share });

        if (User.LaunchCountTotal.value >= 10 && !PlayerPrefs.HasKey("news_-2"))
            User.News.Add(new News() { id = -2, caption = "News", text = Localization.Get("news_2"), 
                                       @event = NewsEvent.Share });
        
        // Enum.Parse throws if Localization.language is not a NewsLanguage member name.
        // OnNewsUpdate receives the reply.
        Server.GetNews(User.LaunchCountTotal.value, VersionCode,
            (NewsLanguage)Enum.Parse(typeof(NewsLanguage),Localization.language),
            OnNewsUpdate);

        
    }

    public void OnDestroy()
    {
        GoogleAnalyticsV4.instance.StopSession();
    }

    void OnNewsUpdate(NewsList data)
    {
        // The server news is merged into a list that may already hold the local items added in
        // Start.
        User.News.AddRange(data.News);

        User.News.Sort((News a, News b) => {
            return a.id.CompareTo(b.id);
        });

        // Walking backwards keeps RemoveAt from shifting entries not yet visited.
        for (int i = User.News.Count - 1; i >= 0; i--)
            if (User.News[i].IsComplete)
                User.News.RemoveAt(i);
    }

    public void OnRate()
    {
        // The puzzle is completed only if it is not complete already.
        if(!PuzzlesSystem.GetPuzzleModel(GamePuzzle.RateTheGame).Complete)
            PuzzlesSystem.CompletePuzzle(GamePuzzle.RateTheGame);
        GoogleAnalyticsV4.instance.LogEvent("Rate", "Rate", "Rate", 0L);
        // -1 fails Start's positive check, so the rating window stops appearing.
        User.RateTimeout.value = -1;
        Application.OpenURL(MarketLink);
    }

    public void OnNoRate()
    {
        GoogleAnalyticsV4.instance.LogEvent("Rate", "NoRate", "NoRate", 0L);
        User.RateTimeout.value = -1;
    }

    public void OnLateRate()
    {
        GoogleAnalyticsV4.instance.LogEvent("Rate", "LateRate", "LateRate", 0L);
        // For example, at a total of 5 the timeout becomes 7. Start increments the count before
        // comparing, so the window returns on the seventh launch.
        User.RateTimeout.value = User.LaunchCountTotal.value + 2;
    }

    public void AuthSocialGame()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("#Social auth: " + success);
            AttachUserData();
        });
    }

    /// <summary>
    /// When not authenticated, this starts a new authentication and returns false, so the caller
    /// skips its action this time.
    /// </summary>
    public static bool AssertSocialAuthorized()
    {
        if (Social.localUser.authenticated)
            return true;
        Instance.AuthSocialGame();
        return false;
    }

    /// <summary>
    /// Runs after every authentication attempt, whether it succeeded or failed.
    /// </summary>
    static void AttachUserData()
    {
        if (!Social.localUser.authenticated)
        {
            Debug.Log("#Social: NO AUTH");
            // The prompt appears on the first launch and on every tenth one (10, 20, ...).
            if (User.LaunchCountTotal.value % 10 == 0 || User.LaunchCountTotal.value == 1)
                PopupWindow.OpenLocolize(string.Empty, "lng_auth_progress", true);

            return;
        }
        AchievementsSystem.CheckAchievements();
        // Same account as stored: only the display name is refreshed.
        if (User.UID.value == Social.localUser.id)
        {
            User.Name.value = Social.localUser.userName;
            return;
        }
        // No stored UID: the social id is recorded and the DB loaded unless a server request was
        // already sent. A different stored UID is only logged, and nothing changes.
        if (string.IsNullOrEmpty(User.UID.value))
        {
            User.SocialId = Social.localUser.id;
            User.Name.value = Social.localUser.userName;

            if (!Server.IsRequestSended)
                DB.Load();

            Debug.Log("#Social: AUTH SUCCESS");
        }
        else
            Debug.Log("#Social: AUTH SUCCESS. Change account! Current: " + User.UID.value + " New: " + Social.localUser.id);
    }

    /// <summary>
    /// Copies the friend ids into User.Friends, whatever the success flag says.
    /// </summary>
    static void OnLoadFriends(bool success)
    {
        User.Friends = new string[Social.localUser.friends.Length];
        for (int i = 0; i < Social.localUser.friends.Length; i++)
            User.Friends[i] = Social.localUser.friends[i].id;
    }

    public void OpenAchivements()
    {
        if (AssertSocialAuthorized())
        {
            Social.ShowAchievementsUI();
            GoogleAnalyticsV4.instance.LogScreen("Achivements");
        }
    }

    /// <summary>
    /// Holds the callback from ShowVideoAds until the ad result arrives. Each call overwrites it,
    /// and nothing clears it afterwards.
    /// </summary>
    private static Action _success;

    public static void ShowVideoAds(Action success)
    {
        // Both failure paths show the same popup and never call success.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("Internet not reachable, can't show ads");
            PopupWindow.OpenLocolize("Sorry", "lng_no_ads", true);
            return;
        }

        if(!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("Video not ready!");
            GoogleAnalyticsV4.instance.LogEvent("Ads", "RewardedVideo", "NotReady", 0L);
            PopupWindow.OpenLocolize("Sorry", "lng_no_ads", true);
            return;
        }

        _success = success;
        Instance.ShowVideoAction();
    }

    public void ShowVideoAction()
    {
        GoogleAnalyticsV4.instance.LogEvent("Ads", "RewardedVideo", "Start", 0L);
        Advertisement.Show("rewardedVideo", new ShowOptions()
        {
            resultCallback = result =>
            {
                Debug.Log(result.ToString());
                // Only a Finished result runs the callback, and the End event is logged after it.
                // Skipped or failed videos give nothing.
                if (result == ShowResult.Finished && _success != null)
                {
                    _success();
                    GoogleAnalyticsV4.instance.LogEvent("Ads", "RewardedVideo", "End", 0L);
                }
            }
        });
    }
}
