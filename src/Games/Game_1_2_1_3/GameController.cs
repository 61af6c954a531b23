/*
 * Entry point for this game. Init parses the CSV into Config; StartGame creates Items and
 * registers the create, memorize and play states; StartStage clears Items and restarts at
 * CreateStageState. StageConfig supplies the grid size, the marked count and the memorize time
 * that the states read.
 */
namespace Games.Game_1_2_1_3
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "667012785"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Level is clamped to 1..Stages.Length and made 0-based, so out-of-range levels use
            // the first or last stage.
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
            
            var states = new IStateMachineState[]
            {
                new CreateStageState(),
                new MemorizeState(),
                new PlayState(),
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            // Cleared so the previous stage's items are not kept alongside the new grid.
            Items.Clear();
            StateMachine.Transit<CreateStageState>();
        }
    }
}
