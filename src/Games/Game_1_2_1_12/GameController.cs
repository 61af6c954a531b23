using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// Controller for the remembered path on a Size by Size board.
    /// </summary>
    public class GameController : Game
    {
        /// <summary>
        /// Empty: this game has no spreadsheet id.
        /// </summary>
        public override string SpreadsheetId
        {
            get { return ""; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }

        public List<UIItem> Items { get; private set; }
        /// <summary>
        /// Ids of the path in the order to tap them; PlayState consumes it from the front.
        /// </summary>
        public List<int> Sequence { get; private set; }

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
            Sequence = new List<int>();

            var states = new IStateMachineState[]
            {
                new CreateStageState(),
                new MemorizeState(),
                new PlayState()
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            // Both lists are refilled by CreateStageState.
            Items.Clear();
            Sequence.Clear();
            StateMachine.Transit<CreateStageState>();
        }
    }
}
