/*
 * Opens at most one of two tutorial tooltips when the play screen is shown. The trainer-choice
 * hint comes first; once it is done, a later Show can open the hint for a depressed character.
 */
using DarkTonic.MasterAudio;
using Game.Characters;
using UnityEngine;

public class PlayScreen : BaseScreen
{
    public override void Show()
    {
        base.Show();

        bool showTutorial = false;

        // Both checks open a tooltip only when CompleteTutorial returns true, so each hint is
        // marked done when first shown and does not open again.
        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapToChooseBrainTrainer) &&
            TutorialSystem.CompleteTutorial(GameTutorial.TapToChooseBrainTrainer))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapToChooseBrainTrainer,
                388,
                18,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
            showTutorial = true;
        }

        // This hint also needs the emotion to be Depressed or Verydepressed.
        if (!showTutorial &&
            !TutorialSystem.IsCompleteTutorial(GameTutorial.YourCharacterDepressed) &&
            (UserCharacter.Emotion == CharacterAnimation.Depressed ||
             UserCharacter.Emotion == CharacterAnimation.Verydepressed) &&
            TutorialSystem.CompleteTutorial(GameTutorial.YourCharacterDepressed))
        {
            TutorialTooltipWindow.Open(GameTutorial.YourCharacterDepressed,
                116,
                242,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
    }
}
