/*
 * Runs a sorting round in which a column of GameConfig.ItemsRows items is kept full and the player
 * presses the button matching the bottom item. OnEnter subscribes, fills the column through
 * UpdateGame and plays the open sequence. Each press takes the bottom item off, scores it and
 * either refills the column or schedules Complete, which happens on a wrong answer or when the
 * timer is over. Complete plays the close sequence, whose end event moves to EndStageState.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Games.Game_1_2_2_11
{
    public class PlayState : GameState
    {
        /// <summary>
        /// Choosing the button with this Id clears IsBonusValid for the run, whether or not the
        /// choice was right.
        /// </summary>
        private const int TriangleId = 2;

        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        /// <summary>
        /// Items on the board, bottom first; index 0 is the one the player must match.
        /// </summary>
        private List<UIItem> _items = new List<UIItem>();
        private bool _isValidAnswer;
        /// <summary>
        /// Ignores further presses once the round is ending, until OnEnter clears it.
        /// </summary>
        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");

            _isComplete = false;
            
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.ChooseItemEvent += _playPanel_ChooseItemEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();

            UpdateGame();

            foreach (var item in _items)
            {
                item.gameObject.SetActive(true);
            }
            
            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            _items.Clear();
            
            _playPanel.ChooseItemEvent -= _playPanel_ChooseItemEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _playPanel.Close();
            _gameboardPanel.Close();
        }

        private void UpdateGame()
        {
            UpdateItems();
            UpdateButtons();
        }
        
        private void UpdateItems()
        {
            // Refills up to ItemsRows items, each kind a random pool index below ItemsCount, so
            // ItemsPools needs at least ItemsCount entries.
            while (_items.Count < GameConfig.ItemsRows)
            {
                var index = Random.Range(0, _game.StageConfig.ItemsCount);
                var pool = _gameboardPanel.ItemsPools[index];
                var item = pool.GetObject<UIItem>(false);
                
                ActiveAnimation.Play(item.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward,
                    AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                
                // A new item starts one slot above its final place and slides down with the rest:
                // after a removal, items at slots 1 and 2 plus a new one at slot 3 all tween to 0,
                // 1 and 2.
                item.transform.localPosition = Vector3.up * ((_items.Count + 1) * _gameboardPanel.ItemsOffset);
                _items.Add(item);
            }

            for (var i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                var position = Vector3.up * (i * _gameboardPanel.ItemsOffset);
                LeanTween.moveLocal(item.gameObject, position, 0.15f);
            }
        }

        private void UpdateButtons()
        {
            // Arrows and buttons with an index below ItemsCount are shown, animating in only if
            // they were hidden; the rest are hidden, so with ItemsCount 2 only two buttons remain.
            for (var i = 0; i < GameConfig.ItemsRows; i++)
            {
                if (i < _game.StageConfig.ItemsCount)
                {
                    if (!_gameboardPanel.Arrows[i].gameObject.activeSelf)
                    {
                        ActiveAnimation.Play(_gameboardPanel.Arrows[i].GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward,
                            AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                    }
                    
                    if (!_playPanel.Buttons[i].gameObject.activeSelf)
                    {
                        ActiveAnimation.Play(_playPanel.Buttons[i].GetComponent<Animation>(), "btn_show", AnimationOrTween.Direction.Forward,
                            AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                    }
                }
                
                _gameboardPanel.Arrows[i].SetActive(i < _game.StageConfig.ItemsCount);
                _playPanel.Buttons[i].SetActive(i < _game.StageConfig.ItemsCount);
            }
        }

        private void _playPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                // The bottom item leaves the list before scoring, so the following UpdateGame
                // shifts the others down and adds one on top.
                var targetItem = _items[0];
                _items.RemoveAt(0);

                if (selectedItem.Id == TriangleId)
                {
                    _game.IsBonusValid = false;
                }
                
                ActiveAnimation.Play(targetItem.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward,
                    AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
                // The item fades while moving in world space toward the pressed button over 0.15
                // seconds.
                LeanTween.move(targetItem.gameObject, selectedItem.transform.position, 0.15f);
                
                // Correct only when the pressed button's Id equals the item's Id.
                _isValidAnswer = targetItem.Id == selectedItem.Id;
                
                _infoPanel.PlayClickSound(_isValidAnswer);
                
                if (_isValidAnswer)
                {
                    _game.StageSuccess();

                    // A right answer keeps the round going unless the timer has run out; a wrong
                    // one always ends it.
                    if (Game.IsTimerOver)
                    {
                        _isComplete = true;
                    }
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
                else
                {
                    UpdateGame();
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
            StateMachine.Transit<EndStageState>();
        }
    }
}
