/*
 * Fills and shows a reward window for an achievement bonus. Callers set GameAchievement, Level and
 * CurrencyValue before Show, which builds the icon and description from them, plays a sound and
 * may open a one-time tutorial tooltip. Closing hides the window and then calls
 * UIAchievementBonus.ShowBonusWindow.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AchievementBonusWindow : BaseWindow {
    public GameAchievement GameAchievement {
        get;
        set;
    }

    public int Level {
        get;
        set;
    }

    public CurrencyValue CurrencyValue {
        get;
        set;
    }

    [SerializeField]
    private UISprite _icon;

    [SerializeField]
    private UISprite _coinIcon;

    [SerializeField]
    private UILabel _reward;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _hideButton;

    [SerializeField, SoundGroup]
    private string _showWindowSound = "[None]";

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps exactly one handler attached,
    /// however many times the window is toggled.
    /// </summary>
    protected void OnEnable() {
        UIEventListener.Get(_hideButton).onClick += HideButton_OnClick;
    }

    protected void OnDisable() {
        UIEventListener.Get(_hideButton).onClick -= HideButton_OnClick;
    }

    public override void Show() {
        base.Show();
        _reward.text = CurrencyValue.Value.ToString();
        // Any currency other than Daliton shows the gold coin.
        _coinIcon.spriteName = CurrencyValue.Currency == Currency.Daliton ? "blue_coin" : "gold_coin";
        _coinIcon.MakePixelPerfect();

        // The enum's integer value and the level build the key, e.g. achievement value 3 at level
        // 2 gives sprite "Achievement_3_2" and text key "Achievement_3_2_Desc".
        var achievementName = "Achievement_" + (int) GameAchievement + "_" + Level;
        _icon.spriteName = achievementName;
        _name.text = Localization.Get(achievementName + "_Desc");

        MasterAudio.PlaySound(_showWindowSound);

        // The tooltip opens only while the tutorial is incomplete and CompleteTutorial returns
        // true, so it is marked done and shown once.
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.AchievementBiggerReward) && TutorialSystem.CompleteTutorial(GameTutorial.AchievementBiggerReward)) {
            TutorialTooltipWindow.Open(GameTutorial.AchievementBiggerReward, 308, -18, TutorialTooltipWindow.CornerDirection.Bottom, true);
        }
    }

    #region UI

    public void ShareExecute() {
        ShareIntent.ShareGame();
    }

    #endregion

    /// <summary>
    /// Hide runs before ShowBonusWindow is called.
    /// </summary>
    private void HideButton_OnClick(GameObject go) {
        Hide();
        UIAchievementBonus.ShowBonusWindow();
    }
}
