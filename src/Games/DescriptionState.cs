namespace Games
{
    /// <summary>
    /// The first state: the game's name and description, until the player taps Next.
    /// </summary>
    public class DescriptionState : GameState
    {
        public override void OnEnter()
        {
            base.OnEnter();

            var panel = Game.Canvas.GetPanel<DescriptionPanel>();
            panel.Open();
            // After Open, whose OnEnable starts the pages again from the first.
            panel.UpdateTitle(Localization.Get(Game.GameName + "_Name"));
            panel.UpdateDescription(Localization.Get(Game.GameName + "_Desc"));
        }

        public override void OnExit()
        {
            base.OnExit();
            Game.Canvas.GetPanel<DescriptionPanel>().Close();
        }
    }
}
