/*
 * Builds a new stage. It clears the item pool, places ItemsCount numbered items on distinct random
 * cells of the fixed Columns×Rows grid, and hands over to MemorizeState. Items get ids
 * 1..ItemsCount in creation order and are appended to the controller's Items in that order, which
 * is the order PlayState expects them back.
 */
namespace Games.Game_1_2_1_2
{
    using System.Collections.Generic;
    using System.Linq;
    using static UnityExtension;

    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // Returns last stage's items to the pool before new ones are taken from it.
            _gameboardPanel.ReleasePools();

            CreateLevel();

            StateMachine.Transit<MemorizeState>();
        }

        private void CreateLevel()
        {
            // Centres the grid: with 3 columns and an x offset of 100, startX is -100, so columns
            // sit at -100, 0 and 100. Rows start above the centre and go down.
            var startX = -(GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var startY = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            var itemCount = _game.StageConfig.ItemsCount;
            var totalItemsCount = GameConfig.Columns * GameConfig.Rows;

            var cellIndices = new List<int>();

            for (int i = 0; i < totalItemsCount; i++)
            {
                cellIndices.Add(i);
            }

            // Shuffling and taking the first ItemsCount entries gives distinct random cells, so
            // ItemsCount must not exceed Columns*Rows (12).
            cellIndices.Shuffle();

            var availableColors = _gameboardPanel.Colors.ToList();

            for (int i = 0; i < itemCount; i++)
            {
                var cellIndex = cellIndices[i];
                // Row-major decoding: cell 7 gives column 1 and row 2.
                var column = cellIndex % GameConfig.Columns;
                var row = (cellIndex - column) / GameConfig.Columns;

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>();
                item.transform.localPosition = new UnityEngine.Vector3(
                    startX + _gameboardPanel.ItemsOffset.x * column,
                    startY - _gameboardPanel.ItemsOffset.y * row);
                item.Id = i + 1;

                // The palette is reshuffled at the start of every run of Count items, so with 4
                // colours, items 0–3 use one permutation and items 4–7 another, and no colour
                // repeats within a run.
                if (i % availableColors.Count == 0)
                {
                    availableColors.Shuffle();
                }

                item.SetSpriteColor(availableColors[i % availableColors.Count]);
                item.SetLabelText((i + 1).ToString());

                _game.Items.Add(item);
            }

            cellIndices.Clear();
        }
    }
}
