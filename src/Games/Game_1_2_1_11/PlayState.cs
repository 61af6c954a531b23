namespace Games.Game_1_2_1_11
{
    public class PlayState : GameState
    {
        public override void OnEnter()
        {
            base.OnEnter();
            throw new System.NotImplementedException();
        }
    }
}
