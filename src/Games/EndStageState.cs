namespace Games
{
    /// <summary>
    /// Where every stage ends: the next stage, or the end of the run once its time is over.
    /// </summary>
    public class EndStageState : GameState
    {
        public override void OnEnter()
        {
            base.OnEnter();

            if (Game.IsTimerOver)
                Game.GameComplete();
            else
                Game.StartStage();
        }
    }
}
