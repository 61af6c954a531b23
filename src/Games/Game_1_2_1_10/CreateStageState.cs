/*
 * Builds the stage board by scattering the configured number of items over random, distinct cells
 * of a Columns by Rows grid, then goes straight to PlayState. Items get Ids 1 to ItemsCount in
 * creation order and are added to GameController.Items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_10
{
    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;
        
        public override void OnEnter()
        {
            base.OnEnter();
            
            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ReleasePools();

            CreateLevel();
            StateMachine.Transit<PlayState>();
        }

        private void CreateLevel()
        {
            float totalOffsetX = (GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            float totalOffsetY = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            
            int cellsCount = GameConfig.Columns * GameConfig.Rows;
            var indexes = new List<int>();
            for (int i = 0; i < cellsCount; i++)
            {
                indexes.Add(i);
            }
            // Shuffled cell indexes give each item its own cell, and ItemsCount may be at most
            // Columns * Rows.
            indexes.Shuffle();

            for (int i = 0; i < _game.StageConfig.ItemsCount; i++)
            {
                int index = indexes[i];
                // With 4 columns, index 6 gives column 6 % 4 = 2 and row (6 - 2) / 4 = 1.
                int column = index % GameConfig.Columns;
                int row = (index - column) / GameConfig.Columns;
                
                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>();
                // The grid is centred on zero: x starts at -totalOffsetX and grows to the right, y
                // starts at totalOffsetY and drops with each row.
                item.transform.localPosition = new Vector3(
                    (-totalOffsetX) + (_gameboardPanel.ItemsOffset.x * column),
                    totalOffsetY - (_gameboardPanel.ItemsOffset.y * row));
                item.Id = i + 1;
                
                _game.Items.Add(item);
            }

            indexes.Clear();
        }
    }
}
