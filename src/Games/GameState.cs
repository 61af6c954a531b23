namespace Games
{
    /// <summary>
    /// A state of a game's StateMachine, which runs on the game itself.
    /// </summary>
    public abstract class GameState : StateMachineState
    {
        protected InfoPanel _infoPanel;

        public Game Game
        {
            get { return (Game)StateMachine.Behaviour; }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _infoPanel = Game.Canvas.GetPanel<InfoPanel>();
        }
    }
}
