/*
 * Builds the board for a stage by laying out ItemsCount pooled items in centred rows of at most
 * GameConfig.Columns. It then sends the first play to MemorizeState and every later play straight
 * to PlayState. Items is cleared first so that its indices match CurrentItems, which the later
 * states read in step with it. Only on the first play does it also pick the sprite set into
 * CurrentItems.
 */
using UnityEngine;

namespace Games.Game_1_2_1_9 {

    public class CreateStageState : GameState {

        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public CreateStageState() { }

        public override void OnEnter() {
            base.OnEnter();
            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ReleasePools();
            _game.Items.Clear();
            CreateLevel();
            if (_game.FirstTimePlay) {
                StateMachine.Transit<MemorizeState>();
            } else {
                StateMachine.Transit<PlayState>();
            }            
        }

        /// <summary>
        /// Rows needed for ItemsCount at GameConfig.Columns per row, rounded up: 7 items at 4
        /// columns gives ceil(1.75) = 2.
        /// </summary>
        public int RowsCount {
            get { return Mathf.CeilToInt(_game.StageConfig.ItemsCount / (float)GameConfig.Columns); }
        }

        private void CreateLevel() {
            int rows = RowsCount;
            // Rows are centred vertically around zero. With 2 rows, startY is half a row step, so
            // the rows sit at +0.5 and -0.5 steps.
            float startY = (rows -1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            int itemsCount = _game.StageConfig.ItemsCount;
            for (int j = 0; j < rows; j++) {
                float offsetY = startY - j * _gameboardPanel.ItemsOffset.y;
                // A last row may be short, and it is centred on its own count. With 7 items and 4
                // columns, row 0 uses 4 (x at -1.5, -0.5, 0.5 and 1.5 steps) and row 1 uses 3 (x
                // at -1, 0 and 1).
                int columns = Mathf.Clamp(itemsCount, 0, GameConfig.Columns);
                float offsetX = (columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
                for (int i = 0; i < GameConfig.Columns; i++) {
                    float x = i * _gameboardPanel.ItemsOffset.x - offsetX;
                    UIItem item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                    item.transform.localPosition = new Vector3(x, offsetY);                    
                    _game.Items.Add(item);
                    itemsCount--;
                    // Stops as soon as every item is placed, so a short last row gets no extra
                    // items.
                    if (itemsCount == 0) break;
                }
            }
            // Only the first play picks a fresh set of distinct sprites; later plays reuse
            // CurrentItems, which PlayState rewrites. This needs ItemsCount to be no more than
            // Sprites.Length, or spriteIndexes[m] goes out of range.
            if (_game.FirstTimePlay) {
                var spriteIndexes = new System.Collections.Generic.List<int>();
                for (int k = 0; k < _gameboardPanel.Sprites.Length; k++) {
                    spriteIndexes.Add(k);
                }
                spriteIndexes.Shuffle();
                for (int m = 0; m < _game.StageConfig.ItemsCount; m++) {
                    _game.CurrentItems.Add(spriteIndexes[m]);
                }
                spriteIndexes.Clear();
            }

        }

    }
}
