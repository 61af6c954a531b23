using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_11
{
    /// <summary>
    /// Lays out the 4 by 5 board with EmptyCells holes and puts the enemy's first cell in UsedCells,
    /// then hands over to PlayState.
    /// </summary>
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
            // Centres the grid: 4 columns with offset 100 start at x = -150.
            float totalOffsetX = (GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            float totalOffsetY = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            
            // The first EmptyCells shuffled indexes are holes: no cell is placed there.
            int cellsCount = GameConfig.Columns * GameConfig.Rows;
            var indexes = new List<int>();
            for (int i = 0; i < cellsCount; i++)
            {
                indexes.Add(i);
            }
            indexes.Shuffle();
            var empty = indexes.GetRange(0, Mathf.Clamp(_game.StageConfig.EmptyCells, 0, cellsCount - 1));

            for (int index = 0; index < cellsCount; index++)
            {
                if (empty.Contains(index))
                    continue;

                // Row-major: index 6 gives column 2, row 1.
                int column = index % GameConfig.Columns;
                int row = (index - column) / GameConfig.Columns;
                
                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>();
                item.transform.localPosition = new Vector3(
                    (-totalOffsetX) + (_gameboardPanel.ItemsOffset.x * column),
                    totalOffsetY - (_gameboardPanel.ItemsOffset.y * row));
                item.Id = index;
                item.X = column;
                item.Y = row;
                
                _game.Cells.Add(item);
            }

            // The chase starts on a cell with a free neighbour, where the player and the enemy
            // both stand.
            var starts = _game.Cells.FindAll(c => _game.Cells.Exists(n => Mathf.Abs(n.X - c.X) + Mathf.Abs(n.Y - c.Y) == 1));
            if (starts.Count == 0)
                starts = _game.Cells;
            _game.UsedCells.Add(starts[Random.Range(0, starts.Count)].Id);

            indexes.Clear();
        }
    }
}
