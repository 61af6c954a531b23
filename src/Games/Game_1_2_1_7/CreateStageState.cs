/*
 * Builds the board once and keeps ItemsSequence as a sliding window taken from the front of Items.
 * The first entry adds Level items, and each later entry adds one more. After a failure with more
 * than one sequenced item, a later entry also returns the oldest one. Only the first entry goes
 * through MemorizeState; every later stage goes straight to PlayState.
 */
using System.Collections.Generic;

namespace Games.Game_1_2_1_7
{
    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Both flags live on the state object, which StartGame creates once, so they keep their
        /// values across stages.
        /// </summary>
        private bool _isMemorized;
        private bool _initialized;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;

            if (_game.Items.Count == 0)
            {
                _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
                _gameboardPanel.ReleasePools();

                CreateLevel();
            }

            if (!_initialized)
            {
                for (int i = 0; i < _game.Level; i++)
                    AddItemToSequence();
            }
            else
            {
                AddItemToSequence(_game.ItemsSequence.Count > 1 && !_game.IsLastStageSuccess);
            }

            _initialized = true;

            if (!_isMemorized)
            {
                StateMachine.Transit<MemorizeState>();
                _isMemorized = true;
            }
            else
            {
                StateMachine.Transit<PlayState>();
            }
        }

        private void CreateLevel()
        {
            var randomList = new List<UIItem>();

            foreach (var sprite in _gameboardPanel.Sprites)
            {
                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.SetSprite(sprite, true);

                randomList.Add(item);
            }

            randomList.Shuffle();
            _game.Items.AddRange(randomList);
            randomList.Clear();

            // Ids follow the shuffled order, from 0 to Sprites.Length - 1.
            for (int i = 0; i < _game.Items.Count; i++)
                _game.Items[i].Id = i;
        }

        private void AddItemToSequence(bool removeLast = false)
        {
            var item = _game.Items[0];
            _game.ItemsSequence.Add(item);
            _game.Items.RemoveAt(0);

            var size = GameConfig.Columns * GameConfig.Rows;

            // The sequence never stays above 12 (3 × 4) items: adding a 13th moves entry 0 back to
            // the end of Items. removeLast does the same, so the length stays unchanged.
            if (_game.ItemsSequence.Count > size || removeLast)
            {
                item = _game.ItemsSequence[0];
                _game.Items.Add(item);
                _game.ItemsSequence.RemoveAt(0);
            }
        }
    }
}
