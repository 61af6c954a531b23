/*
 * Every test starts with TestData.Fresh(). Seven of the nine then start the main scene with
 * TestData.StartMain and drive it through UI.ShowScreen, Host.Tap or Host.Advance, asserting on
 * game state or on the text Host.View returns. Where a result has to outlive a restart, the test
 * calls PlayerPrefs.Save before Host.Reset and then starts the main scene again, so what it checks
 * afterwards has come through the save.
 */
using System;
using System.Linq;
using Game.Characters;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own pieces outside the games: sequences, the character's mood, the rate window,
/// the daily training, and the progress, tournament, character and news screens.
/// </summary>
public class CoreTests
{
    [Fact]
    public void ASequenceGroupRunsItsFinishWiringOnceAfterItsLongestSequence()
    {
        TestData.Fresh();
        // The group lists both sequences and wires its finish to the panel's
        // CloseSequenceFinishExecute, and the test counts finishes through
        // CloseSequenceFinishEvent. Short waits 0.2 s and then runs 0.3 s, so it ends at 0.5 s,
        // while Long runs 1.2 s.
        var prefab = TestData.Prefab("Sequences",
            "{\"name\":\"Panel\",\"components\":[{\"type\":\"Games.Game_1_2_1_1.MemorizePanel\"}],\"children\":[" +
            "{\"name\":\"Group\",\"components\":[{\"type\":\"AnimationSequenceGroup\",\"fields\":{\"_sequences\":[\"@Short:AnimationSequence\",\"@Long:AnimationSequence\"]," +
            "\"_onFinished\":[{\"target\":\"@.:Games.Game_1_2_1_1.MemorizePanel\",\"methodName\":\"CloseSequenceFinishExecute\"}]}}]}," +
            "{\"name\":\"Short\",\"components\":[{\"type\":\"UISprite\"},{\"type\":\"AnimationSequence\",\"fields\":{\"_steps\":[{\"Target\":\"@Short:UIWidget\",\"Delay\":0.2,\"Duration\":0.3}]}}]}," +
            "{\"name\":\"Long\",\"components\":[{\"type\":\"UISprite\"},{\"type\":\"AnimationSequence\",\"fields\":{\"_steps\":[{\"Target\":\"@Long:UIWidget\",\"Duration\":1.2}]}}]}]}");
        var panel = UnityEngine.Object.Instantiate(prefab).GetComponent<Games.Game_1_2_1_1.MemorizePanel>();
        var finished = 0;
        panel.CloseSequenceFinishEvent += () => finished++;

        panel.GetComponentInChildren<AnimationSequenceGroup>().Play();
        // At 0.6 s the short sequence has ended with its widget at full alpha, but the long one is
        // still running, so the finish must not have fired yet.
        Host.Advance(0.6f);
        Assert.Equal(1f, panel.transform.Find("Short").GetComponent<UIWidget>().alpha, 3);
        Assert.Equal(0, finished);
        // 0.6 + 0.7 = 1.3 s passes the long sequence's 1.2 s end, and the further 2 s after this
        // checks that the finish fires only once.
        Host.Advance(0.7f);
        Assert.Equal(1, finished);
        Host.Advance(2f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void TheCharactersMoodFollowsTheDaysAwayAndRisesAStepWithAGift()
    {
        TestData.Fresh();
        // With the boost date an hour in the past, the mood follows the days away alone. Moving it
        // an hour ahead near the end makes nine days away give Exultancy instead of Verydepressed.
        UserCharacter.EmotionBoostDate.value = DateTime.Now.AddHours(-1);
        Func<int, CharacterAnimation> after = days =>
        {
            User.DaysLastLaunch = days;
            BodyData.StartCharacterAnimationState();
            return UserCharacter.Emotion;
        };

        Assert.Equal(CharacterAnimation.Think, after(0));
        Assert.Equal(CharacterAnimation.Stay, after(1));
        Assert.Equal(CharacterAnimation.Depressed, after(3));
        Assert.Equal(CharacterAnimation.Verydepressed, after(9));

        BodyData.CharacterEmotionUp();
        Assert.Equal(CharacterAnimation.Depressed, UserCharacter.Emotion);
        UserCharacter.Emotion = CharacterAnimation.Happy;
        BodyData.CharacterEmotionUp();
        BodyData.CharacterEmotionUp();
        Assert.Equal(CharacterAnimation.Exultancy, UserCharacter.Emotion);

        UserCharacter.EmotionBoostDate.value = DateTime.Now.AddHours(1);
        Assert.Equal(CharacterAnimation.Exultancy, after(9));
    }

    [Fact]
    public void AfterRatingTheRateWindowDoesNotComeBack()
    {
        TestData.Fresh();
        TestData.StartMain();
        Engine.Instance.OnRate();
        Assert.True(PuzzlesSystem.GetPuzzleModel(GamePuzzle.RateTheGame).Complete);
        PlayerPrefs.Save();

        Host.Reset();
        TestData.StartMain();
        // A total of 2 launches shows the second start counted on top of the saved first one, so
        // the missing Reateme window is checked on a relaunch that follows the saved rating.
        Assert.Equal(2, User.LaunchCountTotal.value);
        Assert.False(GameObject.Find("Reateme") != null);
    }

    [Fact]
    public void TheDaysTrainingIsThreeDifferentGames()
    {
        TestData.Fresh();
        // Attention leads, so the first game comes from its seven, which hold both games kept out
        // of the training; the pick is random, so it is made many times.
        TestData.SeedProgress(m => m.Games["Game_1_2_2_1"] = new GameModel { Starts = 1, Completions = 1, PQ = 1f });
        TestData.StartMain();
        for (int i = 0; i < 200; i++)
        {
            // Each round empties the first training game before Start and then checks the three
            // names Start leaves. Three distinct names out of three means no game is picked twice.
            User.TrainingGameOne.value = "";
            Engine.Instance.Start();
            var games = new[] { User.TrainingGameOne.value, User.TrainingGameTwo.value, User.TrainingGameThree.value };
            Assert.Equal(3, games.Distinct().Count());
            Assert.DoesNotContain("Game_1_2_2_11", games);
            Assert.DoesNotContain("Game_1_2_2_12", games);
        }
    }

    [Fact]
    public void TheProgressPageChosenOnTheGameOverPanelIsTheOneShown()
    {
        TestData.Fresh();
        TestData.StartMain();
        GameScreen.StartGame("Game_1_2_1_2", GameType.Training);
        var game = UnityEngine.Object.FindObjectOfType<Games.Game>();
        game.Canvas.GetPanel<Games.GameOverPanel>().ShowProgressScreenExecute(GameKind.Attention);

        // The page row must sit at minus the Attention page's own x, to within 1 unit, which
        // brings that page to the row's origin. For example, a page at x = 1280 needs the row at
        // -1280.
        Assert.Equal(-GameObject.Find("Progress/Pages/Attention").transform.localPosition.x, GameObject.Find("Progress/Pages").transform.localPosition.x, 1);
    }

    [Fact]
    public void TheFirstProgressPageShowsItsFirstTooltipOnly()
    {
        TestData.Fresh();
        TestData.StartMain();
        UI.ShowScreen("Progress");

        // The view must hold the tooltip of the YourNextTarget tutorial, named by its enum number
        // in quotes, while the TapButtonToShare tutorial stays incomplete.
        Assert.Contains("\"Tutorial_" + (int)GameTutorial.YourNextTarget + "\"", Host.View());
        Assert.False(TutorialSystem.IsCompleteTutorial(GameTutorial.TapButtonToShare));
    }

    [Fact]
    public void TheTournamentBustIsTheWinners()
    {
        TestData.Fresh();
        TestData.SeedServer(new Game.Remote.ExtendedPlayerData
        {
            sid = 7, name = "Ann", ava_sex = 0, ava_head = "head_05", ava_tors = "body_04",
            tournament = new Game.Remote.TournamentData { score = 120 }
        }, new Game.Remote.ExtendedPlayerData
        {
            sid = 8, uid = "local-player", name = "Local Player", tournament = new Game.Remote.TournamentData { score = 40, attempts = 10 }
        });
        TestData.StartMain();
        UI.ShowScreen("TournamentScreen");
        Host.Frame();

        var view = Host.View();
        Assert.Contains("\"Ann\"", view);
        Assert.Contains("<w_head_05>", view);
        Assert.Contains("<w_body_04>", view);
        // The eleventh attempt costs 110 [D] and 1 [G].
        Assert.Contains("Player/Price  \"110 [D]  1 [G]\"", view);
    }

    [Fact]
    public void TheCharacterKeepsItsPartsOnTheFirstShowAndSellsAPartForExactlyItsPrice()
    {
        TestData.Fresh();
        // The balance starts at exactly the legs' price, so a balance of 0 after Buy shows the
        // part cost that price and no more. head_03 is seeded together with its access entry, and
        // the first show must keep it.
        TestData.SeedProgress(m =>
        {
            m.Dalitons = CharactersScreen.LegsPrice;
            m.Character.Head = "head_03";
            m.Character.Access = new System.Collections.Generic.List<string> { "m_Head_head_03" };
            m.Puzzles["Puzzle_" + (int)GamePuzzle.ChangeTheImage] = new PuzzleModel { Complete = true };
        });
        TestData.StartMain();
        UI.ShowScreen("Characters");
        Assert.Equal("head_03", UserCharacter.Head);
        Assert.Contains("<m_head_03>", Host.View());

        Host.Tap("Characters/Sections/Legs");
        Host.Tap("Characters/Pages/Page1/Part2");
        Host.Tap("Characters/Buy");
        Assert.Equal("Characters", UI.CurrentScreen.Name);
        Assert.Equal("body_02", UserCharacter.Legs);
        Assert.Equal(0, User.Money.value);

        // Saving and resetting before a second start shows that the bought legs and their access
        // entry are kept across a relaunch.
        PlayerPrefs.Save();
        Host.Reset();
        TestData.StartMain();
        Assert.Equal("body_02", UserCharacter.Legs);
        Assert.True(UserCharacter.IsAccess("m_Legs_body_02"));
    }

    [Fact]
    public void TheNewsButtonsFitTheFirstItemWhenTheNewsOpen()
    {
        TestData.Fresh();
        TestData.StartMain();
        // The item's event is OpenUrl, and for it the list must offer Open but not Share.
        User.News.Add(new Game.Remote.News { id = 5, caption = "Site", @event = Game.Remote.NewsEvent.OpenUrl, param = "https://example.org" });
        UI.ShowScreen("News");

        Assert.True(GameObject.Find("News/List/Open") != null);
        Assert.True(GameObject.Find("News/List/Share") == null);
    }
}
