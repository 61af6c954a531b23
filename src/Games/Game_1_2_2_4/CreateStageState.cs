using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_4
{
    /// <summary>
    /// Builds the grid of patterns, then hands over straight to PlayState. A pattern is one of
    /// TexCount textures seen through one of ItemsCount masks; every item has its own pattern but
    /// two, which share one.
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
            // Centres the grid: with 4 columns the first x is -1.5 offsets.
            var x = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var y =  (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y *  0.5f;
            var itemsCount = _game.StageConfig.Rows * _game.StageConfig.Columns;

            // The stage's textures and masks, drawn from the board's; Textures needs TexCount
            // entries and both mask lists ItemsCount.
            var textures = RandomIndexes(_gameboardPanel.Textures.Length, _game.StageConfig.TexCount);
            var masks = RandomIndexes(Mathf.Min(_gameboardPanel.PrimaryMasks.Length, _gameboardPanel.SecondaryMasks.Length), _game.StageConfig.ItemsCount);
            var color = _gameboardPanel.Colors[Random.Range(0, _gameboardPanel.Colors.Length)];

            // Pattern = texture * ItemsCount + mask. Keeps itemsCount - 1 distinct patterns and then
            // adds one of them again, giving exactly one pair; ItemsCount * TexCount must be at
            // least itemsCount - 1.
            var templates = new List<int>();
            for (int i = 0; i < textures.Count * masks.Count; i++)
                templates.Add(i);
            templates.Shuffle();
            templates.RemoveRange(itemsCount - 1, templates.Count - itemsCount + 1);
            var targetPattern = templates[Random.Range(0, templates.Count)];
            templates.Add(targetPattern);
            templates.Shuffle();

            for (int i = 0; i < itemsCount; i++)
            {
                var j = i % _game.StageConfig.Columns;
                var k = (i - j) / _game.StageConfig.Columns;                  

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(x + _gameboardPanel.ItemsOffset.x * j, y - _gameboardPanel.ItemsOffset.y * k);

                var texture = _gameboardPanel.Textures[textures[templates[i] / masks.Count]];
                var mask = masks[templates[i] % masks.Count];
                item.Primary.mainTexture = texture;
                item.Primary.material = _gameboardPanel.PrimaryMasks[mask];
                item.Primary.color = color;
                item.Secondary.mainTexture = texture;
                item.Secondary.material = _gameboardPanel.SecondaryMasks[mask];
                // Both copies of the pair get Id 1 and every other item 0, so tapping either copy
                // counts as correct.
                item.Id = templates[i] == targetPattern ? 1 : 0;

                _game.Items.Add(item);
            }
            templates.Clear();            
        }

        /// <summary>
        /// Count distinct indexes below length, in random order.
        /// </summary>
        private static List<int> RandomIndexes(int length, int count)
        {
            var indexes = new List<int>();
            for (int i = 0; i < length; i++)
                indexes.Add(i);
            indexes.Shuffle();
            indexes.RemoveRange(count, length - count);
            return indexes;
        }
    }
}
