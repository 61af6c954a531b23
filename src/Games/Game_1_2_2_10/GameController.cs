/*
 * Controller that loads the stage table from CSV, owns the Items and GridItems lists that the
 * states fill and read, and runs CreateStageState, MemorizeState and PlayState. The lists are
 * created in StartGame, so StartStage must come after it. Each stage clears the lists and restarts
 * at CreateStageState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_10 {
    
    public class GameController : Game {

        public override string SpreadsheetId { get { return "905038491"; } }
        public GameConfig Config { get; protected set; }
        public GameStageConfig StageConfig {
            get {
                // Level is 1-based and clamped: Level 0 gives the first stage, and any Level past
                // the table gives the last.
                return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1];
            }
        }
        public List<UIItem> Items { get; private set; }
        public List<UIItem> GridItems { get; private set; }

        public override void Init(string csv) {
            base.Init(csv);
            NullProgressOnStart = true;
            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame() {
            base.StartGame();
            Items = new List<UIItem>();
            GridItems = new List<UIItem>();
            IStateMachineState[] states = new IStateMachineState[] {
                new CreateStageState(),
                new MemorizeState(),
                new PlayState()
            };
            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage() {
            base.StartStage();
            Items.Clear();
            GridItems.Clear();
            StateMachine.Transit<CreateStageState>();
        }

    }
    
}
