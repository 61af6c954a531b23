/*
 * Builds a find-the-pair board and hands over to PlayState. OnEnter releases the pooled items and
 * lays out Rows x Columns items in a centred grid. It adds each item to the controller's Items
 * list, then transits at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_3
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
            var x = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var y =  (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y *  0.5f;
            var itemsCount = _game.StageConfig.Rows * _game.StageConfig.Columns;
            // Keeps itemsCount - 1 shuffled names, then duplicates one of them as the target. With
            // a 3x3 grid and 20 sprites, RemoveRange(8, 12) keeps 8 and the duplicate makes 9.
            // Sprites must hold at least itemsCount - 1 names, or the removal count goes negative.
            var templates = new List<string>(_gameboardPanel.Sprites);
            templates.Shuffle();
            templates.RemoveRange(itemsCount - 1, _gameboardPanel.Sprites.Length - itemsCount + 1);
            var targetSprite = templates[Random.Range(0, templates.Count)];
            templates.Add(targetSprite);
            templates.Shuffle();

            for (int i = 0; i < itemsCount; i++)
            {
                var j = i % _game.StageConfig.Columns;
                var k = (i - j) / _game.StageConfig.Columns;                  

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(x + _gameboardPanel.ItemsOffset.x * j, y - _gameboardPanel.ItemsOffset.y * k);
                item.SetSprite(templates[i], true);
                // Both copies of the target get Id 1, which PlayState scores as correct; every
                // other item gets 0.
                item.Id = templates[i] == targetSprite ? 1 : 0;

                _game.Items.Add(item);
            }
            templates.Clear();            
        }
    }
}
