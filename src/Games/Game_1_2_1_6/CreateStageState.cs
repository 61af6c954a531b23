/*
 * Prepares each stage. On the first entry it fills the board with nine numbered items; later
 * entries hide every item's primary visual. It then grows the shared ItemsSequence by
 * StageConfig.Step after a success or drops its last entry after a failure, refills it if that
 * left it empty, and moves on to MemorizeState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_6
{
    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;

            // An empty Items list means the board has not been built yet, so the pool is released
            // before nine items are taken from it.
            if (_game.Items.Count == 0)
            {
                _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
                _gameboardPanel.ReleasePools();

                CreateLevel();
            }
            else
            {
                foreach (var item in _game.Items)
                    item.IsPrimaryVisible = false;
            }

            // With Step 2, a sequence of 3 becomes 5 after a success and 2 after a failure.
            if (_game.IsLastStageSuccess)
            {
                for (int i = 0; i < _game.StageConfig.Step; i++)
                    AddItemToSequence();
            }
            else if (_game.ItemsSequence.Count > 0)
            {
                _game.ItemsSequence.RemoveAt(_game.ItemsSequence.Count - 1);
            }

            if (_game.ItemsSequence.Count == 0)
            {
                for (int i = 0; i < _game.StageConfig.Step; i++)
                    AddItemToSequence();
            }

            StateMachine.Transit<MemorizeState>();
        }

        private void CreateLevel()
        {
            // The grid starts one offset left of and one offset above the centre, so cell 5
            // (column 2, row 1) lands at (ItemsOffset.x, 0).
            var xStart = -2 * _gameboardPanel.ItemsOffset.x * 0.5f;
            var yStart = 2 * _gameboardPanel.ItemsOffset.y * 0.5f;

            const int count = 9;
            var randomList = new List<int>();

            for (int i = 0; i < count; i++)
                randomList.Add(i);

            randomList.Shuffle();

            for (int i = 0; i < count; i++)
            {
                var cell = randomList[i];
                var column = (cell % GameConfig.Columns);
                var row = (cell - column) / GameConfig.Columns;

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(xStart + _gameboardPanel.ItemsOffset.x * column,
                                                           yStart - _gameboardPanel.ItemsOffset.y * row);
                // Ids and labels run from 1 to 9 in creation order, while the cell each item lands
                // in comes from randomList.
                item.Id = i + 1;
                item.SetLabelText((i + 1).ToString());
                item.IsPrimaryVisible = false;
                _game.Items.Add(item);
            }

            randomList.Clear();
        }

        private void AddItemToSequence()
        {
            var lastItemId = (_game.ItemsSequence.Count == 0) ? -1 : _game.ItemsSequence[_game.ItemsSequence.Count - 1].Id;
            var randomIndex = -1;

            // Makes up to 100 random picks to avoid repeating the previous Id. If every pick
            // matches, the last pick is used anyway.
            for (int i = 0; i < 100; i++)
            {
                randomIndex = UnityEngine.Random.Range(0, _game.Items.Count);
                if (_game.Items[randomIndex].Id != lastItemId)
                    break;
            }

            var item = _game.Items[randomIndex];

            _game.ItemsSequence.Add(item);
        }
    }
}
