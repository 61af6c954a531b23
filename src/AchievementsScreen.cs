/*
 * Fills a fixed row of achievement buttons from the achievements system and, when one is clicked,
 * shows the localized description of that achievement's next level. Button i is tied to the id
 * "Achievement_" + (i + 1). Show and the click handler build that id the same way, so the button
 * order in the array decides which achievement each button stands for. Click handlers are added in
 * OnEnable and removed in OnDisable, so they exist only while the screen is active. Show opens a
 * tutorial tooltip, and the first click marks that tutorial done.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsScreen : BaseScreen
{
    [SerializeField] private UIIconButton[] _achievements;
    [SerializeField] private UILabel _info;
    [SerializeField] private Color _disabledColor;

    public override void Show()
    {
        base.Show();
        // The description label stays hidden until a button is clicked.
        _info.gameObject.SetActive(false);
        var achievementList = AchievementsSystem.GetAchievementModels();

        for (int i = 0; i < _achievements.Length; i++)
        {
            var achievementId = "Achievement_" + (i + 1);
            AchievementModel achievement = achievementList.ContainsKey(achievementId)
                ? achievementList[achievementId]
                : null;
            // An unearned achievement uses the level 1 name and art, with an empty bar and the
            // disabled tint.
            int value = achievement != null ? achievement.Level : 1;

            var progress = _achievements[i].GetComponentInChildren<UIProgressPin>();
            // The bar fills in quarters: level 2 gives 2 / 4 = 0.5, and level 4 fills it.
            progress.Value = achievement == null ? 0 : (value/4f);

            _achievements[i].Label.text = Localization.Get(achievementId + "_" + value + "_Name");
            _achievements[i].SetSprite(achievementId + "_" + value);
            _achievements[i].Sprite.color = achievement != null ? Color.white : _disabledColor;
        }

        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.UnlockTheNextLevelAchievement))
        {
            TutorialTooltipWindow.Open(
                GameTutorial.UnlockTheNextLevelAchievement,
                590,
                18,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
        }
    }

    protected void OnEnable()
    {
        for (int i = 0; i < _achievements.Length; i++)
        {
            UIEventListener.Get(_achievements[i].gameObject).onClick += OnAchievementClick;
        }
    }

    protected void OnDisable()
    {
        for (int i = 0; i < _achievements.Length; i++)
        {
            UIEventListener.Get(_achievements[i].gameObject).onClick -= OnAchievementClick;
        }
    }

    private void OnAchievementClick(GameObject go)
    {
        var item = go.GetComponent<UIIconButton>();
        if (item == null)
            return;

        // A button that is not found in the array falls back to index 0, the first achievement.
        int index = 0;
        for (int i = 0; i < _achievements.Length; i++)
        {
            if (item == _achievements[i])
            {
                index = i;
                break;
            }
        }

        var achievementId = "Achievement_" + (index + 1);
        Dictionary<string, AchievementModel> achievementList = AchievementsSystem.GetAchievementModels();
        AchievementModel achievement = achievementList.ContainsKey(achievementId) ? achievementList[achievementId] : null;
        // The description shown is for the next level to unlock, one above the current level, or
        // level 1 when none is earned yet; at the last level, 4, its own.
        int value = achievement != null ? Mathf.Min(achievement.Level + 1, 4) : 1;

        _info.gameObject.SetActive(true);
        _info.text = Localization.Get(achievementId + "_" + value + "_Desc");

        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.UnlockTheNextLevelAchievement))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.UnlockTheNextLevelAchievement);
        }

        // The description tooltip opens only if CompleteTutorial returns true, so it is marked
        // done at the moment it first appears.
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.DescriptionHere) &&
            TutorialSystem.CompleteTutorial(GameTutorial.DescriptionHere))
        {
            TutorialTooltipWindow.Open(
                GameTutorial.DescriptionHere,
                -316,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
        }
    }

    public void ShowAchievementExecute()
    {
        Social.ShowAchievementsUI();
    }
}
