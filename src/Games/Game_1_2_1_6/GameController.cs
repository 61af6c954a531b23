/*
 * Holds the game's config and the two item lists its states share: Items is the board, and
 * ItemsSequence is the order the player must repeat. Init loads the config, StartGame builds fresh
 * lists and creates the three states once, and StartStage sends each stage back to
 * CreateStageState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_6
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "771595572"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Level is clamped to the range 1..Stages.Length before the zero-based lookup, so
            // Level 0 reads the first stage and Level 7 with three stages reads the last.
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
