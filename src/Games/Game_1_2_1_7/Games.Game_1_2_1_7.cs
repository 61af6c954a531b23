/*
 * Runs the memorize and answer phases of a stage in which a set of items sits at random cells of a
 * grid and is then reshown at new random cells for a single pick. MemorizeState enables only the
 * items in the game's ItemsSequence and scatters them. It ends when the RememberTime coroutine
 * finishes or when the panel raises NextEvent, whichever comes first, and its close sequence then
 * hands control to CreateStageState. PlayState rescatters the same items, treats the last entry of
 * ItemsSequence as the answer, scores the first pick and, after its close sequence, moves to
 * EndStageState. Both states subscribe to panel events on enter and unsubscribe on exit, so the
 * shared panels stop calling into a state once it exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Games.Game_1_2_1_7
{
    // Memorize items
    public class MemorizeState : GameState
    {
        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        private bool _isComplete;

        /// <summary>
        /// Kept so OnExit can stop the timer. Otherwise, on a later entry into this state, which
        /// resets _isComplete, the old routine could expire and call Complete early.
        /// </summary>
        private IEnumerator _prepareRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription($"{Game.GameName}_Info_1");

            _game = Game as GameController;

            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += OnChooseItem;
            _gameboardPanel.Open();

            // Every item is hidden first and only the sequence is re-enabled, so items left
            // visible by an earlier stage don't stay on the board.
            foreach (var item in _game.Items)
                item.gameObject.SetActive(false);

            foreach (var item in _game.ItemsSequence)
                item.gameObject.SetActive(true);

            RandomizeItems();

            _memorizePanel.PlayOpenSequence();

            // Both completion paths test and set this flag, so the close sequence plays once even
            // if Next is pressed just as RememberTime runs out.
            _isComplete = false;

            _prepareRoutine = PrepareAsync();
            StateMachine.Behaviour.StartCoroutine(_prepareRoutine);
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_prepareRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_prepareRoutine);

            _gameboardPanel.ChooseItemEvent -= OnChooseItem;
            _gameboardPanel.Close();

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }

        /// <summary>
        /// Picks made while memorizing are not scored; they only play the click sound with false.
        /// </summary>
        private void OnChooseItem(UIItem item)
        {
            _infoPanel.PlayClickSound(false);
        }

        /// <summary>
        /// Places each item of ItemsSequence on its own grid cell. The cell numbers 0 to
        /// Columns*Rows-1 are shuffled and item i takes the i-th one, so no two items share a cell.
        /// ItemsSequence.Count must not exceed Columns*Rows.
        /// </summary>
        private void RandomizeItems()
        {
            int itemsCount = GameConfig.Columns * GameConfig.Rows;
            // -2f * x * 0.5f is just -ItemsOffset.x, and yStart is +ItemsOffset.y. Column 0
            // therefore sits one step left of centre and row 0 one step above, which centres the
            // grid when Columns and Rows are 3.
            float xStart = -2f * _gameboardPanel.ItemsOffset.x * 0.5f;
            float yStart = 2f * _gameboardPanel.ItemsOffset.y * 0.5f;

            var indices = new List<int>();
            for (int i = 0; i < itemsCount; i++)
                indices.Add(i);

            indices.Shuffle();

            for (int i = 0; i < _game.ItemsSequence.Count; i++)
            {
                int cell = indices[i];
                // Example with Columns 3 and ItemsOffset (100, 80): cell 5 gives column 2 and row
                // 1, so the item goes to (-100 + 200, 80 - 80) = (100, 0).
                int columnIndex = cell % GameConfig.Columns;
                int row = (cell - columnIndex) / GameConfig.Columns;
                var item = _game.ItemsSequence[i];
                item.transform.localPosition = new Vector3(
                    xStart + _gameboardPanel.ItemsOffset.x * columnIndex,
                    yStart - _gameboardPanel.ItemsOffset.y * row);
            }

            indices.Clear();
        }

        private IEnumerator PrepareAsync()
        {
            // WaitForSeconds counts scaled game time, so RememberTime stretches if the time scale
            // is lowered.
            yield return new WaitForSeconds(_game.StageConfig.RememberTime);

            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        private void _memorizePanel_NextEvent()
        {
            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        private void Complete()
        {
            _memorizePanel.PlayCloseSequence();
        }

        private void _memorizePanel_CloseSequenceFinishEvent()
        {
            // The memorize phase leads back into CreateStageState, which adds the item to find and
            // moves on to PlayState.
            StateMachine.Transit<CreateStageState>();
        }
    }

    // Play
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Stays set after the pick so that Complete, run 0.5 s later, plays the matching sound and
        /// thumb.
        /// </summary>
        private bool _isValidAnswer;
        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription($"{Game.GameName}_Info_2");

            _game = Game as GameController;
            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(false);

            foreach (var item in _game.ItemsSequence)
                item.gameObject.SetActive(true);

            // Items get new random cells here, so their positions differ from the memorize layout
            // except by chance.
            RandomizeItems();

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;

            _playPanel.Close();
            _gameboardPanel.Close();
        }

        /// <summary>
        /// Same cell-shuffling layout as MemorizeState.RandomizeItems; a change to the grid math
        /// has to be made in both.
        /// </summary>
        private void RandomizeItems()
        {
            int itemsCount = GameConfig.Columns * GameConfig.Rows;
            float xStart = -2f * _gameboardPanel.ItemsOffset.x * 0.5f;
            float yStart = 2f * _gameboardPanel.ItemsOffset.y * 0.5f;

            var indices = new List<int>();
            for (int i = 0; i < itemsCount; i++)
                indices.Add(i);

            indices.Shuffle();

            for (int i = 0; i < _game.ItemsSequence.Count; i++)
            {
                int cell = indices[i];
                int columnIndex = cell % GameConfig.Columns;
                int row = (cell - columnIndex) / GameConfig.Columns;
                var item = _game.ItemsSequence[i];
                item.transform.localPosition = new Vector3(
                    xStart + _gameboardPanel.ItemsOffset.x * columnIndex,
                    yStart - _gameboardPanel.ItemsOffset.y * row);
            }

            indices.Clear();
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                // Prepare info
                var currentItem = _game.ItemsSequence[_game.ItemsSequence.Count - 1];
                // The picked item is hidden with btn_hide whether or not it is the right one.
                var animation = selectedItem.GetComponent<Animation>();
                ActiveAnimation.Play(animation, "btn_hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);

                // The answer is the last entry of ItemsSequence, matched by Id.
                _isValidAnswer = currentItem.Id == selectedItem.Id;
                _infoPanel.PlayClickSound(_isValidAnswer);

                // Game info
                if (_isValidAnswer)
                {
                    _game.StageSuccess();
                    // Both branches end the stage, so only the first pick counts and later picks
                    // fall through the _isComplete guard.
                    _isComplete = true;
                }
                else
                {
                    _game.StageFailed();
                    _isComplete = true;
                }

                if (_isComplete)
                {
                    // The LeanTween callback is not cancelled in OnExit; it runs Complete 0.5 s
                    // after the pick.
                    LeanTween.delayedCall(0.5f, () =>
                    {
                        Complete();
                    });
                }
            }
        }

        private void Complete()
        {
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            // The stage result was already reported in the pick handler, so only the state changes
            // here.
            StateMachine.Transit<EndStageState>();
        }
    }
}
