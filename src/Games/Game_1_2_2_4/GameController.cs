/*
 * Sets up this game. Init parses the config, and StartGame creates the shared Items list and
 * registers CreateStageState and PlayState. Each StartStage clears Items before entering
 * CreateStageState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_4
{
	public class GameController : Game
	{
		public override string SpreadsheetId => "1752299666";

        public GameConfig Config { get; protected set; }
        public GameStageConfig StageConfig
        {
            // Clamps Level into 1..Stages.Length, so out-of-range levels read the first or last
            // stage.
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }
        public List<UIItem> Items { get; private set; }

        public override void Init(string csv)
        {
            base.Init(csv);
            Config = new GameConfig();

            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();
            Items = new List<UIItem>();
            StateMachine.AddStates(new CreateStageState(), new PlayState());
            StateMachine.Execute();
        }

        public override void StartStage()
        {           
            base.StartStage();
            Items.Clear();

            StateMachine.Transit<CreateStageState>();
        }
    }
}
