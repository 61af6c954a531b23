/*
 * Sets up the find-the-pair game. StartGame creates the shared Items list and registers both
 * states, and each StartStage clears Items before CreateStageState refills it. BonusBirdsCount is
 * reset in RunGame, increased by PlayState and passed to PuzzlesSystem in GameComplete when it is
 * above zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_3
{
    public class GameController : Game
    {
        public override string SpreadsheetId => "1239650165";

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            // Clamps Level into 1..Stages.Length and converts it to a zero-based index.
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }

        public List<UIItem> Items { get; private set; }

        public int BonusBirdsCount { get; set; }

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
            StateMachine.AddStates(new CreateStageState(), new PlayState());
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();
            Items.Clear();

            StateMachine.Transit<CreateStageState>();
        }

        public override void RunGame()
        {
            base.RunGame();
            BonusBirdsCount = 0;
        }

        public override void GameComplete()
        {
            base.GameComplete();

            if (BonusBirdsCount > 0)
            {
                PuzzlesSystem.FindBirdsPuzzle(BonusBirdsCount);
            }
        }
    }
}
