using System;
using Game.Characters;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own pieces outside the games: sequences, the character's mood, and the slips
/// mended in the screens and the engine's rules.
/// </summary>
public class CoreTests
{
    [Fact]
    public void ASequenceGroupRunsItsFinishWiringOnceAfterItsLongestSequence()
    {
        TestData.Fresh();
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
        Host.Advance(0.6f);
        Assert.Equal(1f, panel.transform.Find("Short").GetComponent<UIWidget>().alpha, 3);
        Assert.Equal(0, finished);
        Host.Advance(0.7f);
        Assert.Equal(1, finished);
        Host.Advance(2f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void TheCharactersMoodFollowsTheDaysAwayAndRisesAStepWithAGift()
    {
        TestData.Fresh();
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
        Assert.Equal(2, User.LaunchCountTotal.value);
        Assert.False(GameObject.Find("Reateme") != null);
    }
}
