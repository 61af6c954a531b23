namespace Games.Game_1_2_2_4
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
