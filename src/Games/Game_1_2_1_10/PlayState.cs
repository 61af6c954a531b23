/*
 * Runs a search on covered items: one unfound item is secretly chosen as the target and the player
 * taps items to find it. Tapping the target marks it found and draws a new target, while tapping
 * another item briefly flashes its second sprite. Tapping an item already tapped since the last
 * find, or one already found, fails the stage. Finding every item succeeds, the result shows after
 * half a second, and the close animation's finish moves to EndStageState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_10
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        /// <summary>
        /// Ids tapped since the last find plus every found id, and tapping any of them again is a
        /// failure.
        /// </summary>
        private List<int> _selectedItems;
        /// <summary>
        /// Ids found so far, and the stage succeeds when this count reaches Items.Count.
        /// </summary>
        private List<int> _coinsItems;
        
        private bool _isValidAnswer;
        private bool _isComplete;

        /// <summary>
        /// Id of the current target, drawn at random from the ids not yet found.
        /// </summary>
        private int _currentId;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");
            
            _game = Game as GameController;
            _selectedItems = new List<int>();
            _coinsItems = new List<int>();

            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();
            
            SetupItems();
            UpdateItems();
            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);

            _playPanel.PlayOpenSequence();
        }

        private void SetupItems()
        {
            // Items start with both their primary and second sprites hidden.
            foreach (var item in _game.Items)
            {
                item.IsPrimaryVisible = false;
                item.Sprite2.gameObject.SetActive(false);
            }
        }

        private void UpdateItems()
        {
            // Needs at least one unfound id, and the tap handler checks this with its count test
            // before calling.
            var ids = new List<int>();
            foreach (var item in _game.Items)
            {
                if (!_coinsItems.Contains(item.Id))
                {
                    ids.Add(item.Id);
                }
            }
            ids.Shuffle();
            _currentId = ids[0];
            ids.Clear();
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                int id = selectedItem.Id;

                bool isCoins = false;
                // With ids 1, 2 and 3 and target 2: tapping 1 records it, and tapping 1 again
                // fails. Tapping 2 instead finds it, resets the taps to {2} and draws the next
                // target from 1 and 3.
                if (_selectedItems.Contains(id))
                {
                     _isValidAnswer = false;
                }
                else
                {
                    _isValidAnswer = true;
                    
                    _infoPanel.UpdateDescription(Game.GameName + "_Info_2");
                    
                    _selectedItems.Add(id);

                    isCoins = id == _currentId;
                    if (isCoins)
                    {
                        _coinsItems.Add(id);
                        // Resets the taps to just the found ids, so other items may be tapped
                        // again while found ones stay forbidden.
                        _selectedItems = new List<int>(_coinsItems);
                        // A new target is drawn only while an item is still unfound, which keeps
                        // UpdateItems away from an empty list.
                        if (_coinsItems.Count < _game.Items.Count)
                            UpdateItems();

                        // A found target flashes its primary sprite, and any other item flashes
                        // Sprite2 instead.
                        ActiveAnimation.Play(selectedItem.Primary.GetComponent<Animation>(), "show_hide", AnimationOrTween.Direction.Forward,
                            AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);
                    }
                    else
                    {
                        ActiveAnimation.Play(selectedItem.Sprite2.GetComponent<Animation>(), "show_hide", AnimationOrTween.Direction.Forward,
                            AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);
                    }
                }

                // Sound index 0 marks a found target and 1 another valid tap, while a repeated tap
                // uses the bool overload with false.
                if (_isValidAnswer)
                    _infoPanel.PlayClickSound(isCoins ? 0 : 1);
                else
                    _infoPanel.PlayClickSound(false);

                if (_isValidAnswer)
                {
                    // Success needs every item found, and a repeated tap ends the stage at once.
                    if (_coinsItems.Count == _game.Items.Count)
                    {
                        _game.StageSuccess();
                        _isComplete = true;
                    }
                }
                else
                {
                    _game.StageFailed();
                    _isComplete = true;
                }

                if (_isComplete)
                    LeanTween.delayedCall(0.5f, () => Complete());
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
        
        public override void OnExit()
        {
            base.OnExit();

            // Empties the lists of this round, and OnEnter creates fresh ones on the next entry.
            _coinsItems.Clear();
            _selectedItems.Clear();
            
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _playPanel.Close();
            _gameboardPanel.Close();
        }
    }
}
