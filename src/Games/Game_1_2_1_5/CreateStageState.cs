using System.Collections.Generic;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    public class CreateStageState : GameState
    {
        GameController _game;
        GameboardPanel _gameboardPanel;

        public CreateStageState()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // Previous objects go back to the pools before new ones are taken, so each stage's
            // Items and Buttons lists stay in step with the visible objects.
            _gameboardPanel.ReleasePools();

            CreateLevel();
            CreateButtons();

            StateMachine.Transit<MemorizeState>();
        }

        void CreateLevel()
        {
            // Centres the grid: with offset 100 the columns sit at x -100, 0 and 100, and the rows
            // from y 150 down to -150.
            var offsetX = -(GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var offsetY = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            // полный набор иконок
            var count = GameConfig.Columns * GameConfig.Rows;

            // сколько элементов отобразится
            var itemsCount = Random.Range(_game.StageConfig.ItemsCountMin, _game.StageConfig.ItemsCountMax + 1);
            // сколько элементов будет активных
            var activesCount = Random.Range(_game.StageConfig.ActivesCountMin, _game.StageConfig.ActivesCountMax + 1);

            // индексы для выборки всех возможных элементов
            var ids = new List<int>();
            for (int i = 0; i < count; i++)
            {
                ids.Add(i);
            }
            // Taking the first itemsCount shuffled ids gives distinct random cells, so itemsCount
            // must not exceed 12.
            ids.Shuffle();

            // индексы для выборки активных элементов, из всех выбранных
            var actives = new List<int>();
            // Active flags refer to the order items are placed, positions 0 to activesCount-1; as
            // the cells are already shuffled these land on random cells. Shuffling this list does
            // not change which positions are in it.
            for (int i = 0; i < activesCount; i++)
            {
                actives.Add(i);
            }
            actives.Shuffle();

            // создает грид
            for (int i = 0; i < itemsCount; i++)
            {
                // берем случайный id
                var id = ids[i];

                // преобразованный в GameConfig.Columns, GameConfig.Rows
                var x = id % GameConfig.Columns;
                // Cell 7 with 3 columns is x 1, y 2.
                var y = (id - x) / GameConfig.Columns;

                // смещение, чтобы элемент был смещен от своих координат
                var offset = (Vector3)(Random.insideUnitCircle * _gameboardPanel.RandomPosition);

                var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
                item.transform.localPosition = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x * x, offsetY - _gameboardPanel.ItemsOffset.y * y) + offset;

                // ставим 1 если входит в активные индексы, 0 - не активный
                item.Id = actives.Contains(i) ? 1 : 0;

                _game.Items.Add(item);
            }

            ids.Clear();
        }

        void CreateButtons()
        {
            var offsetX = -(GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            // The twelve buttons fill the same Columns x Rows grid as the items, centred alike.
            var offsetY = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            // кол-во кнопок
            var count = GameConfig.Columns * GameConfig.Rows;

            var colors = new List<Color>(_gameboardPanel.Colors);

            for (int i = 0; i < count; i++)
            {
                // приводим к виду GameConfig.Columns, GameConfig.Rows
                int x = i % GameConfig.Columns;
                int y = (i - x) / GameConfig.Columns;
                
                var button = _gameboardPanel.ButtonsPool.GetObject<UIItem>(false);
                button.transform.localPosition = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x * x, offsetY - _gameboardPanel.ItemsOffset.y * y);

                // id кнопки
                button.Id = i + 1;

                // перемешиваем цвета
                if (i % colors.Count == 0)
                {
                    colors.Shuffle();
                }

                button.SetSpriteColor(colors[i % colors.Count]);

                button.SetLabelText(button.Id.ToString());

                _game.Buttons.Add(button);
            }

            colors.Clear();
        }
    }
}
