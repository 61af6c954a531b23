/*
 * Queues completed achievements and shows one bonus window at a time, with a currency reward that
 * depends on the achievement's level. Completion events store each achievement with its latest
 * level. Both completion and screen-show events call ProcessAchievementWindow, which takes one
 * queued entry only when a screen is current, that screen is not ignored and the window is closed.
 * ShowBonusWindow runs the same check but skips the ignored-screen test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIAchievementBonus : MonoBehaviour
{
    private static UIAchievementBonus _instance;

    [SerializeField]
    private AchievementBonusWindow _achievementBonusWindow;
    [SerializeField]
    private List<BaseScreen> _ignoredScreens;

    private Dictionary<GameAchievement, int> _cachedAchievements = new Dictionary<GameAchievement, int>();

    /// <summary>
    /// Found lazily with FindObjectOfType, so ShowBonusWindow needs an active UIAchievementBonus in
    /// the scene.
    /// </summary>
    private static UIAchievementBonus Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIAchievementBonus>();
            }

            return _instance;
        }
    }

    protected void OnEnable()
    {
        // The events are static, so OnDisable must remove these handlers or a disabled component
        // would keep receiving them.
        AchievementsSystem.AchievementCompleteEvent += AchievementsSystem_AchievementCompleteEvent;
        UISystem.ShowScreenEvent += UISystem_ShowScreenEvent;
    }

    protected void OnDisable()
    {
        AchievementsSystem.AchievementCompleteEvent -= AchievementsSystem_AchievementCompleteEvent;
        UISystem.ShowScreenEvent -= UISystem_ShowScreenEvent;
    }

    public static void ShowBonusWindow()
    {
        Instance.ProcessAchievementWindow(true);
    }

    private void AchievementsSystem_AchievementCompleteEvent(GameAchievement achievement, int level)
    {
        // A repeat completion of an achievement that is still queued overwrites its level, so that
        // achievement still gets only one window.
        if (!_cachedAchievements.ContainsKey(achievement))
        {
            _cachedAchievements.Add(achievement, level);
        }
        else
        {
            _cachedAchievements[achievement] = level;
        }

        ProcessAchievementWindow();
    }

    private void UISystem_ShowScreenEvent(BaseScreen screen)
    {
        ProcessAchievementWindow();
    }

    private void ProcessAchievementWindow(bool force = false)
    {
        if (UISystem.Instance.CurrentScreen != null)
        {
            // force bypasses only this test; an open window, an empty queue or no current screen
            // still stops the window from showing.
            if (_ignoredScreens.Contains(UI.CurrentScreen) && !force)
            {
                return;
            }

            if (_achievementBonusWindow.gameObject.activeSelf)
            {
                return;
            }

            if (_cachedAchievements.Count > 0)
            {
                var entry = _cachedAchievements.Last();

                _achievementBonusWindow.GameAchievement = entry.Key;
                _achievementBonusWindow.Level = entry.Value;
                // Levels start at 1, so level 3 reads index 2 of the achievements currency table.
                _achievementBonusWindow.CurrencyValue = ProgressSystem.CurrencyConfig.Achievements[entry.Value - 1];
                // Removing the shown entry leaves the others queued until a later screen-show or
                // completion event calls this method again.
                _cachedAchievements.Remove(entry.Key);

                UI.ShowWindow(_achievementBonusWindow, false);
            }
        }
    }
}
