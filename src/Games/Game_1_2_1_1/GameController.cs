/*
 * Runs one game. Init parses the CSV into a GameConfig. StartGame creates the item lists and
 * registers four states before starting the state machine. StartStage clears the lists and returns
 * to CreateStageState, so StartGame must run before it, since the lists are created there.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Games.Game_1_2_1_1
{
    public class GameController : Game
    {
        public override string SpreadsheetId { get { return "843753468"; } }

        public GameConfig Config { get; protected set; }
        /// <summary>
        /// Level is clamped to 1 through the stage count and made zero-based, so Level 0 reads
        /// stage 0, and Level 7 with 5 stages reads stage 4.
        /// </summary>
        public GameStageConfig StageConfig { get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; } }

        public List<UIItem> Items { get; private set; }
        public List<PooledObject> BackpaneItems { get; private set; }
        public List<PooledObject> QuestionItems { get; private set; }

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
            BackpaneItems = new List<PooledObject>();
            QuestionItems = new List<PooledObject>();

            IStateMachineState[] states = new IStateMachineState[]
            {
                new CreateStageState(),
                new MemorizeState(),
                new QuestionState(),
                new PlayState()
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            Items.Clear();
            BackpaneItems.Clear();
            QuestionItems.Clear();

            StateMachine.Transit<CreateStageState>();
        }
    }
}
