/*
 * Sets up this game: Init sets both progress flags and loads the stage config from CSV. StartGame
 * creates the Cells and UsedCells lists and registers the create and play states. StartStage
 * empties both lists before moving to CreateStageState. StartGame has to run first, because
 * StartStage clears the lists that StartGame creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_11
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "1724819652"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Level is treated as 1-based and clamped into range: level 0 reads the first stage,
            // and a level past the end reads the last.
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }
        
        public List<UIItem> Cells { get; private set; }
        public List<int> UsedCells { get; private set; }

        public override void Init(string csv)
        {
            base.Init(csv);

            // Both flags are set after base.Init has run and before the stage config is read.
            NullProgressOnStart = true;
            NullProgressOnFailed = true;

            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();

            Cells = new List<UIItem>();
            UsedCells = new List<int>();
            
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

            Cells.Clear();
            UsedCells.Clear();
            StateMachine.Transit<CreateStageState>();
        }
    }
}
