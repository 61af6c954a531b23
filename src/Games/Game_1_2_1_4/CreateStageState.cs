/*
 * Prepares one stage of the note-listening game and then hands off to the next state. It places
 * the first NotesCount gameboard items in one row, or two rows when there are more than three, and
 * adds them to the controller's Items. It then builds the stage's note sequence in Notes from a
 * shuffled list of note indices. The listening phase runs again after a failed stage or a
 * level-up; otherwise the game goes straight to playing.
 */
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class CreateStageState : GameState
    {
        GameController _game;
        GameboardPanel _gameboardPanel;

        /// <summary>
        /// Holds the first note of the previous sequence between stages, because the state object
        /// is reused. The starting value of -1 matches no index, so the first shuffle is always
        /// accepted.
        /// </summary>
        int _cachedId = -1;

        public CreateStageState()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();

            CreateLevel();
            CreateNotes();

            if (!_game.IsLastStageSuccess || _game.IsLastLevelUp)
            {
                StateMachine.Transit<ListenState>();
            }
            else
            {
                StateMachine.Transit<PlayState>();
            }
        }

        void CreateLevel()
        {
            // NotesCount 5 gives 2 rows and y = 0.5 × ItemsOffset.y, which centres the two rows
            // around zero.
            var rows = _game.StageConfig.NotesCount <= 3 ? 1 : 2;
            var y = (rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;

            var itemsLeft = _game.StageConfig.NotesCount;

            foreach (var item in _gameboardPanel.Items)
                item.gameObject.SetActive(false);

            for (int i = 0; i < rows; i++)
            {
                var row = y - i * _gameboardPanel.ItemsOffset.y;
                // The first row holds up to 3 items and the second up to 4, so at most 7 items are
                // placed.
                CreateItems(_game.StageConfig.NotesCount, i == 0 ? 3 : 4, row, ref itemsLeft);
            }
        }

        void CreateItems(int count, int columns, float y, ref int itemsLeft)
        {
            // The row is centred on the items it actually holds. For NotesCount 5, the first row
            // has itemsLeft 5, 3 items, x = ItemsOffset.x, and takes indices 0..2. The second row
            // has itemsLeft 2, 2 items at ±0.5 × ItemsOffset.x, and takes indices 3 and 4.
            var itemsCount = Mathf.Clamp(itemsLeft, 0, columns);
            var x = (itemsCount - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;

            for (int i = 0; i < columns; i++)
            {
                var px = i * _gameboardPanel.ItemsOffset.x - x;

                var item = _gameboardPanel.Items[count - itemsLeft];
                item.transform.localPosition = new Vector3(px, y);

                _game.Items.Add(item);

                itemsLeft--;

                if (itemsLeft == 0)
                {
                    break;
                }
            }
        }

        void CreateNotes()
        {
            var list = new List<int>();
            for (int i = 0; i < _game.StageConfig.NotesCount; i++)
            {
                list.Add(i);
            }

            // The list is reshuffled up to 100 times until its first element differs from the
            // previous stage's. With NotesCount 1 this cannot happen, so the last shuffle is kept.
            for (int i = 0; i < 100; i++)
            {
                list.Shuffle();
                if (list[0] != _cachedId)
                {
                    _cachedId = list[0];
                    break;
                }
            }

            // The sequence is taken from the start of a list of distinct indices, so no note
            // repeats within a stage. NotesPlay must not exceed NotesCount.
            for (int i = 0; i < _game.StageConfig.NotesPlay; i++)
            {
                _game.Notes.Add(list[i]);
            }

            list.Clear();
        }
    }
}
