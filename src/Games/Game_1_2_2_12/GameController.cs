/*
 * Sets up the game: Init loads the stage table, StartGame registers only PlayState, and each stage
 * starts by entering it.
 */
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    public class GameController : Game
    {
        private const string SpreadsheetCSVKey = "277373263";

        public override string SpreadsheetId { get { return SpreadsheetCSVKey; } }

        public GameConfig Config { get; protected set; }
        /// <summary>
        /// Level is clamped to the table before the 0-based lookup, so level 0 uses the first stage
        /// and any level past the end uses the last.
        /// </summary>
        public GameStageConfig StageConfig { get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; } }

        [SerializeField] private Transform _background;

        protected void OnEnable()
        {
            // The background is hidden each time this component is enabled.
            _background.gameObject.SetActive(false);
        }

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

        public override void StartStage()
        {
            base.StartStage();
            
            StateMachine.Transit<PlayState>();
        }
    }
}
