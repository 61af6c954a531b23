/*
 * Controller that loads this game's config from CSV, registers PlayState as its only state and
 * enters that state at the start of each stage.
 */
using UnityEngine;

namespace Games.Game_1_2_2_1 {

    public class GameController : Game {

        public override string SpreadsheetId { get { return "1269431164"; } }
        public GameConfig Config { get; protected set; }
        public GameStageConfig StageConfig {
            get {
                // Level is 1-based and clamped into range: Level 0 gives Stages[0], and Level 5
                // with 3 stages gives Stages[2].
                return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1];
            }
        }

        public override void Init(string csv) {
            base.Init(csv);            
            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame() {
            base.StartGame();
            IStateMachineState[] states = new IStateMachineState[] {
                new PlayState()
            };
            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage() {
            base.StartStage();
            StateMachine.Transit<PlayState>();
        }

    }
    
}
