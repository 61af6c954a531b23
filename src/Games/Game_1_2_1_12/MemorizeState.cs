namespace Games.Game_1_2_1_12
{
    public class MemorizeState : GameState
    {
        public override void OnEnter()
        {
            base.OnEnter();
            throw new System.NotImplementedException();
        }
    }
}
