/*
 * Connects the memory game to the shared game framework. Init parses the config. StartGame creates
 * the shared Items and Buttons lists and registers the three states once. Each StartStage empties
 * those lists and restarts at CreateStageState, which takes fresh objects from the gameboard
 * pools.
 */
using System.Collections.Generic;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "576267346"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            get
            {
                // Levels outside the table are clamped to it. With 6 stages, Level 9 uses
                // Stages[5].
                var stage = Mathf.Clamp(Level, 1, Config.Stages.Length);
                return Config.Stages[stage - 1];
            }
        }

        public List<UIItem> Items { get; private set; }
        /// <summary>
        /// Holds the Columns × Rows numbered buttons that CreateStageState builds for each stage.
        /// </summary>
        public List<UIItem> Buttons { get; private set; }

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
            Buttons = new List<UIItem>();

            IStateMachineState[] states = {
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

            // The lists are emptied before the transition so that CreateStageState starts from an
            // empty set each stage.
            Items.Clear();
            Buttons.Clear();

            StateMachine.Transit<CreateStageState>();
        }
    }
}
