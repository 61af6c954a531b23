/*
 * Builds the memory board for a stage and then hands over to MemorizeState. It releases every
 * pool, then lays the configured number of items in rows, each row on its own backpane. Every item
 * gets a question marker at the same position. CreateLevel walks the rows from top to bottom, and
 * CreateItems fills each row from a shuffled set with one item from each of the first three pools.
 * Items are added to GameController.Items left to right and top to bottom, which is the order
 * PlayState checks answers in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_1
{
    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Id of the first item placed in the previous section, used by CheckReiteration to keep
        /// consecutive sections from starting with the same item.
        /// </summary>
        private int _cachedId = -1;
        /// <summary>
        /// Id of the first item of the first section, kept for the next time this state instance
        /// builds a board, since OnEnter does not reset it.
        /// </summary>
        private int _cachedFirstId = -1;

        public override void OnEnter()
        {
            base.OnEnter();
            
            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ReleasePools();

            CreateLevel();
            StateMachine.Transit<MemorizeState>();
        }

        public int SectionsCount
        {
            // Number of rows needed for all items, rounded up: 7 items with 3 columns give ceil(7
            // / 3.0) = 3 sections.
            get { return Mathf.CeilToInt(_game.StageConfig.ItemsCount / (float)GameConfig.Columns); }
        }

        private void CreateLevel()
        {
            int sections = SectionsCount;
            // Half the total height, so the rows are centred on zero: 3 sections with a y offset
            // of 100 put the rows at y = 100, 0 and -100.
            float totalOffsetY = (sections - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            int itemsLeft = _game.StageConfig.ItemsCount;
            for (int i = 0; i < sections; i++)
            {
                float y = totalOffsetY - (i * _gameboardPanel.ItemsOffset.y);
                var backpane = _gameboardPanel.BackpanesPool.GetObject();
                backpane.transform.localPosition = Vector3.up * y;
                _game.BackpaneItems.Add(backpane);
                
                CreateItems(i, y, ref itemsLeft);
            }
        }

        private void CreateItems(int section, float y, ref int itemsLeft)
        {
            // Only the items still left are centred on a short final row: 2 left with an x offset
            // of 100 give totalOffsetX = 50 and positions -50 and 50.
            int columns = Mathf.Clamp(itemsLeft, 0, GameConfig.Columns);
            float totalOffsetX = (columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;

            var sectionItems = new List<UIItem>();
            for (int i = 0; i < 3; i++)
            {
                var item = _gameboardPanel.ItemsPools[i].GetObject<UIItem>();
                sectionItems.Add(item);
            }

            sectionItems.Shuffle();
            CheckReiteration(section, ref sectionItems);
            
            for (int i = 0; i < GameConfig.Columns; i++)
            {
                float x = (i * _gameboardPanel.ItemsOffset.x) - totalOffsetX;

                var item = sectionItems[i];
                item.transform.localPosition = new Vector3(x, y);
                _game.Items.Add(item);
                
                var question = _gameboardPanel.QuestionsPool.GetObject();
                question.transform.localPosition = item.transform.localPosition;
                _game.QuestionItems.Add(question);

                itemsLeft--;
                // Stops at the last item so a short final row takes no extra items or question
                // markers.
                if (itemsLeft == 0)
                    break;
            }

            sectionItems.Clear();
        }

        /// <summary>
        /// If the first item's Id repeats the remembered one (the previous section's first, or for
        /// section 0 the previous board's first), swaps the first and third items, then records the
        /// new first Id.
        /// </summary>
        private void CheckReiteration(int section, ref List<UIItem> sectionItems)
        {
            int id = sectionItems[0].Id;
            if (section == 0)
            {
                if (id == _cachedFirstId)
                {
                    var tmp = sectionItems[0];
                    sectionItems[0] = sectionItems[2];
                    sectionItems[2] = tmp;
                }

                _cachedFirstId = _cachedId = sectionItems[0].Id;
            }
            else
            {
                if (id == _cachedId)
                {
                    var tmp = sectionItems[0];
                    sectionItems[0] = sectionItems[2];
                    sectionItems[2] = tmp;
                }

                _cachedId = sectionItems[0].Id;
            }
        }
    }
}
