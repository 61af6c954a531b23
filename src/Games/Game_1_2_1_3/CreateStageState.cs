/*
 * Builds a new stage on a grid sized by the stage config. Every cell gets an item; a random
 * ItemsCount of them are marked with Id 1 and the rest get Id 0. The board is scaled up for narrow
 * grids, the pool is released, and control passes to MemorizeState.
 */
namespace Games.Game_1_2_1_3
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // Grids with fewer than 5 columns are drawn at 1.25× scale; wider ones at normal size.
            _gameboardPanel.transform.localScale = _game.StageConfig.Columns < 5 ? new Vector3(1.25f, 1.25f, 1f) : Vector3.one;
            _gameboardPanel.ReleasePools();


            CreateLevel();

            StateMachine.Transit<MemorizeState>();
        }

        private void CreateLevel()
        {
            var startX = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var startY = (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            var totalItemsCount = _game.StageConfig.Columns * _game.StageConfig.Rows;

            // ItemsCount trues followed by falses up to the cell count, then shuffled: a 4×3 grid
            // with 5 items gets 5 trues and 7 falses in random order.
            var marks = new List<bool>();

            for (int i = 0; i < _game.StageConfig.ItemsCount; i++)
            {
                marks.Add(true);
            }

            for (int i = _game.StageConfig.ItemsCount; i < totalItemsCount; i++)
            {
                marks.Add(false);
            }

            marks.Shuffle();

            for (int i = 0; i < totalItemsCount; i++)
            {
                var isMarked = marks[i];
                // Row-major decoding: with 4 columns, cell 6 is column 2, row 1.
                var column = i % _game.StageConfig.Columns;
                var row = (i - column) / _game.StageConfig.Columns;

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>();
                item.transform.localPosition = new UnityEngine.Vector3(
                    startX + _gameboardPanel.ItemsOffset.x * column,
                    startY - _gameboardPanel.ItemsOffset.y * row);
                item.Id = isMarked ? 1 : 0;

                _game.Items.Add(item);
            }

            marks.Clear();
        }
    }
}
