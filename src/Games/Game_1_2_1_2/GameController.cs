/*
 * Entry point for this game. Init parses the CSV into Config; StartGame creates Items and
 * registers the create, memorize and play states; StartStage clears Items and restarts at
 * CreateStageState. Items is the list the states fill and use up, so StartGame has to run before
 * any stage starts.
 */
namespace Games.Game_1_2_1_2
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { return "885648484"; }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Level is clamped to 1..Stages.Length and made 0-based: Level 0 uses the first stage,
            // and a Level past the end reuses the last.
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
                new MemorizeState(),
                new PlayState(),
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            // Cleared so that the previous stage's remaining items are not matched against in the
            // new one.
            Items.Clear();
            StateMachine.Transit<CreateStageState>();
        }
    }
}
