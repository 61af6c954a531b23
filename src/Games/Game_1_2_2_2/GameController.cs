/*
 * Sets up the colour-word game. Init builds a GameConfig from the CSV, StartGame registers the
 * single PlayState and runs the state machine, and each StartStage enters PlayState.
 */
using UnityEngine;

namespace Games.Game_1_2_2_2
{
	public class GameController : Game
	{
	    public override string SpreadsheetId => "1379988606";

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Clamps Level to 1..Stages.Length and shifts it to a zero-based index, so level 0
            // reads stage 0 and levels past the end reuse the last stage.
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }

        public override void Init(string csv)
        {
            base.Init(csv);            
            Config = new GameConfig();
           
            LoadConfig(Config, csv);
        }
       
        public override void StartGame()
        {
            base.StartGame();                                   

            StateMachine.AddStates(new PlayState());
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();         

            StateMachine.Transit<PlayState>();
        }
    }
}
