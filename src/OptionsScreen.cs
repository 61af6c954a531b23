/*
 * Shows the short name of the current language and the music and sound toggles, and writes toggle
 * changes straight into AudioSystem.
 */
using UnityEngine;

public class OptionsScreen : BaseScreen
{
    [SerializeField] private UILabel _languageLabel;
    [SerializeField] private UILabelOnOff _musicButton;
    [SerializeField] private UILabelOnOff _soundsButton;

    public override void Show()
    {
        base.Show();

        _languageLabel.text = LanguageSystem.ShortName(Localization.language);
        // Show sets the toggles from AudioSystem each time, so they match the stored state.
        _musicButton.On = AudioSystem.IsMusicEnabled;
        _soundsButton.On = AudioSystem.IsSoundsEnabled;
    }

    protected void OnEnable()
    {
        // Change handlers exist only while the screen is enabled and are removed in OnDisable.
        _musicButton.ChangeEvent += _musicButton_ChangeEvent;
        _soundsButton.ChangeEvent += _soundsButton_ChangeEvent;
    }

    protected void OnDisable()
    {
        _musicButton.ChangeEvent -= _musicButton_ChangeEvent;
        _soundsButton.ChangeEvent -= _soundsButton_ChangeEvent;
    }

    private void _musicButton_ChangeEvent()
    {
        AudioSystem.IsMusicEnabled = _musicButton.On;
    }

    private void _soundsButton_ChangeEvent()
    {
        AudioSystem.IsSoundsEnabled = _soundsButton.On;
    }
}
