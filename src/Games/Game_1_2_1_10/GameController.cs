/*
 * Sets up this game: Init loads the config from CSV and StartGame creates the Items list and
 * registers the create and play states. StartStage clears the previous board's items and transits
 * to CreateStageState. StartGame has to run before StartStage, which uses Items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_10
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "1179215271"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Level is treated as 1-based and clamped: with 5 stages, level 0 reads stage 1 and
            // level 9 reads stage 5.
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
                new PlayState()
            };

            StateMachine.AddStates(states);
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
