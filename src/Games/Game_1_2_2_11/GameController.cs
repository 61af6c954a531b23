/*
 * Sets up the sorting game. Init loads the stage table, StartGame registers the single PlayState,
 * each stage begins by entering it, and at game end a puzzle bonus may be granted.
 */
using UnityEngine;

namespace Games.Game_1_2_2_11
{
    public class GameController : Game
    {
        private const string SpreadsheetCSVKey = "1709431296";

        public override string SpreadsheetId
        {
            get
            {
                return SpreadsheetCSVKey;
            }
        }

        public GameConfig Config { get; protected set; }
        /// <summary>
        /// Level is clamped to 1..Stages.Length before the 0-based lookup, so level 0 maps to the
        /// first stage and any level past the table maps to the last.
        /// </summary>
        public GameStageConfig StageConfig { get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; } }

        /// <summary>
        /// Set to true in RunGame and cleared by PlayState when the triangle button is chosen.
        /// </summary>
        public bool IsBonusValid { get; set; }
        
        public override void Init(string csv)
        {
            base.Init(csv);

            NullProgressOnStart = true;
            NullProgressOnFailed = true;
            
            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();

            var states = new IStateMachineState[]
            {
                new PlayState(),
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void RunGame()
        {
            base.RunGame();

            IsBonusValid = true;
        }

        public override void StartStage()
        {
            base.StartStage();
            
            StateMachine.Transit<PlayState>();
        }

        public override void GameComplete()
        {
            base.GameComplete();

            // CompletePuzzle is called only when the flag is still set and Score reaches
            // SorterWithoutTrisScore; the window opens only if that call returns true.
            if (IsBonusValid && Score >= PuzzlesSystem.SorterWithoutTrisScore && PuzzlesSystem.CompletePuzzle(GamePuzzle.SorterWithoutTris))
            {
                UIPuzzleBonus.ShowBonusWindow();
            }
        }
    }
}
