using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// Lays out the Size by Size board and picks the path: ItemsCount distinct items, each next to
    /// the one before it, straight or diagonal. Then goes to MemorizeState.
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
            // Lines drawn in the last stage go back to their pool with the items.
            _gameboardPanel.ReleasePools();
            _gameboardPanel.SetScale(_game.StageConfig.Size >= 5);

            CreateLevel();
            CreateSequence();

            StateMachine.Transit<MemorizeState>();
        }

        private void CreateLevel()
        {
            var size = _game.StageConfig.Size;
            // Centres the grid: 4 columns with offset 100 start at x = -150.
            var startX = -(size - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var startY = (size - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            for (int i = 0; i < size * size; i++)
            {
                // Row-major: with size 4, index 6 gives column 2, row 1.
                var column = i % size;
                var row = (i - column) / size;

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(
                    startX + _gameboardPanel.ItemsOffset.x * column,
                    startY - _gameboardPanel.ItemsOffset.y * row);
                item.Id = i + 1;
                item.X = column;
                item.Y = row;
                // PlayState disables the collider of each tapped item and tints it.
                item.EnableCollider = true;
                item.SetSprite2Color(Color.white);
                item.IsPrimaryVisible = false;

                _game.Items.Add(item);
            }
        }

        /// <summary>
        /// A random walk that never comes back to an item; a walk that gets stuck is tried again,
        /// and after 100 tries the longest one is kept.
        /// </summary>
        private void CreateSequence()
        {
            var count = Mathf.Clamp(_game.StageConfig.ItemsCount, 1, _game.Items.Count);
            var best = new List<UIItem>();

            for (int attempt = 0; attempt < 100 && best.Count < count; attempt++)
            {
                var path = new List<UIItem> { _game.Items[Random.Range(0, _game.Items.Count)] };
                while (path.Count < count)
                {
                    var last = path[path.Count - 1];
                    var next = _game.Items.FindAll(i => !path.Contains(i)
                        && Mathf.Abs(i.X - last.X) <= 1 && Mathf.Abs(i.Y - last.Y) <= 1);
                    if (next.Count == 0)
                        break;
                    path.Add(next[Random.Range(0, next.Count)]);
                }

                if (path.Count > best.Count)
                    best = path;
            }

            foreach (var item in best)
                _game.Sequence.Add(item.Id);
        }
    }
}
