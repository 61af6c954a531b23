/*
 * Runs a grid game in rounds. The current token's arrow is shown, and the player answers yes or no
 * to whether a step that way stays on the board. OnEnter subscribes to the play panel and calls
 * UpdateStage, which lays out the tokens and picks the arrow through NextStep. A press goes to
 * Answer, which scores the step and moves or hides the token. Half a second later Complete either
 * starts the next round with UpdateStage or plays the close sequence, and the end of that sequence
 * picks the next state. _isValidStep and _currentItem carry over between rounds, and a coroutine
 * may move a decoy token until Complete or OnExit stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Games.Game_1_2_2_10
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        /// <summary>
        /// Set by Answer to whether the press matched the step's validity; Complete reads it after
        /// the delay to choose between another round and closing.
        /// </summary>
        private bool _isValidAnswer;
        private bool _isComplete;
        /// <summary>
        /// Whether the last step asked about stayed on the board; it defaults to false, so before
        /// any answer NextStep picks from the valid directions.
        /// </summary>
        private bool _isValidStep;
        private ArrowDirection _dir;
        /// <summary>
        /// Index into _game.Items of the token being asked about; Answer advances it modulo the
        /// count, so with 3 tokens it cycles 0, 1, 2, 0.
        /// </summary>
        private int _currentItem;
        /// <summary>
        /// Kept so the decoy coroutine is started at most once and can be stopped in Complete and
        /// OnExit.
        /// </summary>
        private IEnumerator _fakeItemRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");
            _game = Game as GameController;
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.HideArrow(true);
            // Each handler added here is removed in OnExit, so entering the state again does not
            // stack duplicate subscriptions.
            _playPanel.AnswerYesEvent += _playPanel_AnswerYesEvent;
            _playPanel.AnswerNoEvent += _playPanel_AnswerNoEvent;
            _playPanel.OpenSequenceFinishEvent += _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();
            
            // Runs before the open sequence so the tokens and the arrow are in place when the
            // panel animates in.
            UpdateStage();
            
            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            // The decoy loop only ends when it is stopped, so it is halted before the panels
            // close.
            if (_fakeItemRoutine != null)
            {
                StateMachine.Behaviour.StopCoroutine(_fakeItemRoutine);
            }
            _fakeItemRoutine = null;
            
            _playPanel.AnswerYesEvent -= _playPanel_AnswerYesEvent;
            _playPanel.AnswerNoEvent -= _playPanel_AnswerNoEvent;
            _playPanel.OpenSequenceFinishEvent -= _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _playPanel.Close();
            _gameboardPanel.Close();
        }

        private void UpdateStage()
        {
            _isComplete = false;

            // At progress zero (a new run, a new level, or a failure that took the last success
            // back) the first token is the one asked about; otherwise the index carries over.
            if (_game.Progress == 0)
            {
                _currentItem = 0;
            }

            SetupItems();
            NextStep();
            
            // On the round whose progress equals Tips the tokens are shown and then faded out; on
            // later rounds SetupItems keeps them inactive.
            if (_game.Progress == _game.StageConfig.Tips)
            {
                foreach (var item in _game.Items)
                {
                    ActiveAnimation.Play(item.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward,
                        AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);
                }
            }

            // Starts the decoy once progress reaches one below FakeItemStage, so FakeItemStage 3
            // starts it at progress 2. A value of 0 or less turns it off, and the null check
            // prevents a second start.
            if (_fakeItemRoutine == null && _game.StageConfig.FakeItemStage > 0 &&
                _game.Progress >= _game.StageConfig.FakeItemStage - 1)
            {
                _fakeItemRoutine = FakeItemAsync();
                StateMachine.Behaviour.StartCoroutine(_fakeItemRoutine);
            }
        }

        private void SetupItems()
        {
            foreach (var item in _game.Items)
            {
                if (item != null)
                {
                    // Tokens are visible while progress is at most Tips; above that they are
                    // hidden but keep the X and Y that Answer still uses.
                    item.gameObject.SetActive(_game.Progress <= _game.StageConfig.Tips);
                }
            }
            
            foreach (var item in _game.GridItems)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }

        private void NextStep()
        {
            var item = _game.Items[_currentItem];
            // After an off-board step the next arrow comes from the valid directions; after a
            // valid step it is any of the four, so an answer of no can be right.
            if (!_isValidStep)
            {
                _dir = FindValidDir(item.X, item.Y);
            }
            else
            {
                // Random.Range(0, 4) gives an int from 0 to 3, cast to a direction that may point
                // off the board.
                _dir = (ArrowDirection) Random.Range(0, 4);
            }
            
            _playPanel.ShowArrow(_dir, item.GetSpriteColor(), false);
        }

        private void MoveTo(UIItem item, int x, int y)
        {
            // Centres the grid: with 3 columns and an x offset of 100, offsetX is -100, so column
            // 0 sits at -100 and column 2 at 100. Rows take the opposite sign, so row 0 is at the
            // top, matching North decreasing y.
            var offsetX = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var offsetY = (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            
            var position = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x * x, offsetY - _gameboardPanel.ItemsOffset.y * y);
            
            // The grid coordinates change at once while the 0.15-second tween runs, so the next
            // check starts from the new cell.
            item.X = x;
            item.Y = y;
            LeanTween.moveLocal(item.gameObject, position, 0.15f);
        }

        private void Answer(bool yes)
        {
            if (!_isComplete)
            {
                var item = _game.Items[_currentItem];
                
                var x = item.X;
                var y = item.Y;
                
                // Validity is measured from the token's current cell, and x and y are stepped only
                // on yes, so a correct no leaves the token in place.
                _isValidStep = IsValidDir(_dir, x, y);
                
                if (yes)
                {
                    Dir(_dir, ref x, ref y);
                }

                // The answer is correct when it matches the step. For example, a token in column 0
                // shown West would leave the board, so no is right.
                _isValidAnswer = (_isValidStep && yes) || (!_isValidStep && !yes);
                
                if (_isValidAnswer)
                {
                    MoveTo(item, x, y);
                }
                else 
                {
                    ActiveAnimation.Play(item.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward,
                        AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);
                }

                // The index advances on either outcome; it returns to the first token only when
                // UpdateStage sees progress at zero.
                _currentItem = ++_currentItem % _game.Items.Count;

                // Every answer ends the round: the result goes to the controller, and after 0.5
                // seconds Complete decides what follows.
                if (_isValidAnswer)
                {
                    _game.StageSuccess();
                    _isComplete = true;
                }
                else
                {
                    _game.StageFailed();
                    _isComplete = true;
                }

                if (_isComplete)
                {
                    LeanTween.delayedCall(0.5f, Complete);
                }
            }
        }

        /// <summary>
        /// Moves a coordinate pair by one cell: North and South change y, East and West change x,
        /// and any other value leaves both unchanged.
        /// </summary>
        private void Dir(ArrowDirection dir, ref int x, ref int y)
        {
            switch (dir)
            {
                case ArrowDirection.North:
                    y -= 1;
                    break;
                case ArrowDirection.East:
                    x += 1;
                    break;
                case ArrowDirection.South:
                    y += 1;
                    break;
                case ArrowDirection.West:
                    x -= 1;
                    break;
            }
        }
        
        /// <summary>
        /// Steps copies of x and y and checks the result against Columns and Rows; on a 3-column
        /// board a token at (2, 0) is invalid both East and North.
        /// </summary>
        private bool IsValidDir(ArrowDirection dir, int x, int y)
        {
            Dir(dir, ref x, ref y);
                    
            if (x < 0 || x >= _game.StageConfig.Columns)
            {
                return false;
            }

            if (y < 0 || y >= _game.StageConfig.Rows)
            {
                return false;
            }

            return true;
        }
        
        private ArrowDirection FindValidDir(int x, int y)
        {
            var dirs = new List<ArrowDirection>
            {
                ArrowDirection.North,
                ArrowDirection.East,
                ArrowDirection.South,
                ArrowDirection.West
            };

            // Shuffling first means the valid direction returned is a random one among those that
            // fit.
            dirs.Shuffle();
            
            // first check valid directions
            foreach (var dir in dirs)
            {
                if (IsValidDir(dir, x, y))
                {
                    return dir;
                }
            }
            
            // return random invalid direction
            return (ArrowDirection) Random.Range(0, 4);
        }
        
        private void _playPanel_AnswerYesEvent()
        {
            Answer(true);
        }

        private void _playPanel_AnswerNoEvent()
        {
            Answer(false);
        }
        
        private void Complete()
        {
            // The run closes on a wrong answer, when the timer is over, or on the last level up;
            // otherwise the next round starts without leaving the state.
            if (!_isValidAnswer || _game.IsTimerOver || _game.IsLastLevelUp)
            {
                _infoPanel.PlayCompleteSound(_isValidAnswer, 0.25f);
                _playPanel.ShowThumb(_isValidAnswer);
                _playPanel.PlayCloseSequence();

                if (_fakeItemRoutine != null)
                {
                    StateMachine.Behaviour.StopCoroutine(_fakeItemRoutine);
                    _fakeItemRoutine = null;
                }
            }
            else
            {
                UpdateStage();
            }
        }

        private void _playPanel_OpenSequenceFinishEvent()
        {
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            // Goes to EndStageState at a level boundary, after a failed stage or when time is out;
            // otherwise PlayState is entered again.
            if (_game.IsLastLevelUp || _game.IsLastLevelDown || !_game.IsLastStageSuccess ||
                Game.IsTimerOver)
            {
                StateMachine.Transit<EndStageState>();
            }
            else
            {
                StateMachine.Transit<PlayState>();
            }
        }

        /// <summary>
        /// Takes a pooled decoy in FakeColor at FakeItemDepth, places it on a random cell with the
        /// MoveTo layout, and moves it one step every 0.8 to 1.2 seconds.
        /// </summary>
        private IEnumerator FakeItemAsync()
        {
            var offsetX = -(_game.StageConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var offsetY = (_game.StageConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            
            // The int overload of Random.Range excludes its upper bound, so x is 0 to Columns - 1
            // and y is 0 to Rows - 1.
            var x = Random.Range(0, _game.StageConfig.Columns);
            var y = Random.Range(0, _game.StageConfig.Rows);
            
            var item = _gameboardPanel.ItemsPool.GetObject<UIItem>(false);
            item.SetSpriteColor(_gameboardPanel.FakeColor);
            item.Sprite.depth = _gameboardPanel.FakeItemDepth;
            
            item.transform.localPosition = new Vector3(offsetX + _gameboardPanel.ItemsOffset.x * x, offsetY - _gameboardPanel.ItemsOffset.y * y);
            ActiveAnimation.Play(item.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward,
                AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            
            // Loops while the state machine and its behaviour exist; normally it ends through
            // StopCoroutine.
            while (StateMachine != null && StateMachine.Behaviour != null)
            {
                var dir = FindValidDir(x, y);
                
                Dir(dir, ref x, ref y);

                MoveTo(item, x, y);
                
                yield return new WaitForSeconds(Random.Range(0.8f, 1.2f));
            }
        }
    }
}
