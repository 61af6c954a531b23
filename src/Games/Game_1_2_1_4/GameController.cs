/*
 * Connects the note-listening game to the shared game framework. Init parses the config. StartGame
 * creates the shared Items and Notes lists and registers the three states once. Each StartStage
 * empties those lists and restarts the cycle at CreateStageState.
 */
using System.Collections.Generic;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "2102605832"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            get
            {
                // Levels outside the table are clamped to it. With 8 stages, Level 12 uses
                // Stages[7] and Level 0 uses Stages[0].
                var stage = Mathf.Clamp(Level, 1, Config.Stages.Length);
                return Config.Stages[stage - 1];
            }
        }

        public List<UIItem> Items { get; private set; }
        public List<int> Notes { get; private set; }

        public override void Init(string csv)
        {
            base.Init(csv);

            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();

            // These lists are created here and reused by every state, so StartStage must not run
            // before StartGame.
            Items = new List<UIItem>();
            Notes = new List<int>();

            IStateMachineState[] states = {
                                              new CreateStageState(),
                                              new ListenState(),
                                              new PlayState()
                                          };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            // The lists are cleared before the transition; otherwise CreateStageState would append
            // to the previous stage's items and notes.
            Items.Clear();
            Notes.Clear();

            StateMachine.Transit<CreateStageState>();
        }
    }
}
