/*
 * Holds this game's config and the shared Items and ItemsSequence lists; Items acts as a queue
 * that CreateStageState draws the sequence from. Init loads the config, StartGame creates fresh
 * lists and the three states once, and StartStage returns each stage to CreateStageState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_7
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "324946201"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Because Level is clamped before the zero-based index, a Level below 1 reads the
            // first stage and one past the end reads the last.
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }

        public List<UIItem> Items { get; private set; }
        public List<UIItem> ItemsSequence { get; private set; }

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
            ItemsSequence = new List<UIItem>();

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

            StateMachine.Transit<CreateStageState>();
        }
    }
}
