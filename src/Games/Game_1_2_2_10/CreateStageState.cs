/*
 * Lays out a Rows × Columns grid of pooled cells centred on the board and places ItemsCount
 * coloured items on randomly chosen distinct cells, then moves to MemorizeState. The pools are
 * released first so the previous stage's objects can be reused. GameController.StartStage clears
 * the Items and GridItems lists before this state runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_10 {

    public class CreateStageState : GameState {

        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public CreateStageState() { }

        public override void OnEnter() {
            base.OnEnter();
            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // Boards narrower than 4 columns are scaled up by a quarter.
            _gameboardPanel.transform.localScale = (_game.StageConfig.Columns < 4) ? new Vector3(1.25f, 1.25f, 1f) : Vector3.one;
            _gameboardPanel.ReleasePools();
            CreateLevel();
            StateMachine.Transit<MemorizeState>();
        }

        private void CreateLevel() {
            float offsetX = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            float offsetY = (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            int totalItems = _game.StageConfig.Rows*_game.StageConfig.Columns;
            
            var rndIndices = new List<int>();
            for (int i = 0; i < totalItems; i++) {
                rndIndices.Add(i);
            }
            rndIndices.Shuffle();
            // Keeps the first ItemsCount shuffled cell indices; an ItemsCount above Rows × Columns
            // makes RemoveRange throw.
            rndIndices.RemoveRange(_game.StageConfig.ItemsCount, totalItems - _game.StageConfig.ItemsCount);
            
            // A shuffled copy of Colors gives each item a different entry, so Colors needs at
            // least ItemsCount entries.
            var rndColor = new List<Color>(_gameboardPanel.Colors);
            rndColor.Shuffle();

            for (int i = 0; i < totalItems; i++) {
                // Converts a row-major index to a cell: with 3 columns, index 7 is x = 1, y = 2.
                // The offsets centre the grid, so 3 columns sit at -1, 0 and +1 steps, and rows go
                // down as y grows.
                int x = i % _game.StageConfig.Columns;
                int y = (i - x) / _game.StageConfig.Columns;

                UIItem gridItem = _gameboardPanel.GridItemsPool.GetObject<UIItem>(false);
                gridItem.transform.localPosition = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x * x, offsetY - _gameboardPanel.ItemsOffset.y * y);
                gridItem.X = x;
                gridItem.Y = y;
                _game.GridItems.Add(gridItem);                
            }
            for (int i = 0; i < rndIndices.Count; i++) {
                int x = rndIndices[i] % _game.StageConfig.Columns;
                int y = (rndIndices[i] - x) / _game.StageConfig.Columns;
                UIItem item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x*x, offsetY - _gameboardPanel.ItemsOffset.y*y);                
                item.X = x;
                item.Y = y;
                item.Sprite.depth = _gameboardPanel.NormalItemDepth;
                item.SetSpriteColor(rndColor[i]);
                _game.Items.Add(item);
            }

            rndColor.Clear();
            rndIndices.Clear();
        }

    }

}
