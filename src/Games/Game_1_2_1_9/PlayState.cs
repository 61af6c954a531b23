/*
 * Runs the recall round: the board is refilled with a mix of sprites kept from the last set and
 * unseen ones, and the player must tap the kept ones. Correct taps count up to _repeat for
 * success, while a single tap on an unseen sprite fails the stage. Either way, a delayed Complete
 * shows the thumb and plays the close sequence, whose end moves to EndStageState. _previousItems
 * holds the old set that taps are checked against, while CurrentItems is rewritten here as the set
 * for the next round.
 */
using UnityEngine;

namespace Games.Game_1_2_1_9 {

    public class PlayState : GameState {

        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        private bool _isValidAnswer;
        private bool _isComplete;
        private int _answers;
        /// <summary>
        /// Id of the most recent tap. It keeps its value across entries of this state object, and
        /// -1 matches no sprite index, so the first UpdateItems removes nothing.
        /// </summary>
        private int _lastItem = -1;
        /// <summary>
        /// Number of correct taps needed to win, picked anew on each entry in UpdateItems.
        /// </summary>
        private int _repeat;
        private System.Collections.Generic.List<int> _previousItems;

        public PlayState() { }

        public override void OnEnter() {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");
            _game = Game as GameController;
            _isComplete = false;
            _answers = 0;            
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();            
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();
            UpdateItems();
            SetupItems();            
            _playPanel.PlayOpenSequence();
        }

        public override void OnExit() {
            base.OnExit();
            _previousItems?.Clear();
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _playPanel.Close();
            _gameboardPanel.Close();            
        }

        private void UpdateItems() {
            // Random.Range with ints excludes its upper bound, hence the +1 so that RepeatItemsMax
            // can be chosen.
            _repeat = Random.Range(_game.StageConfig.RepeatItemsMin, _game.StageConfig.RepeatItemsMax + 1);            
            // Snapshot taken before CurrentItems is cut, so it still holds every old sprite,
            // including _lastItem; taps are checked against it.
            _previousItems = new System.Collections.Generic.List<int>(_game.CurrentItems);
            var unseenSprites = new System.Collections.Generic.List<int>();            
            for (int i = 0; i < _gameboardPanel.Sprites.Length; i++) {
                if (!_game.CurrentItems.Contains(i)) {
                    unseenSprites.Add(i);
                }
            }
            unseenSprites.Shuffle();
            // Dropping the last pick can leave fewer than _repeat carried items; _repeat is cut to
            // them, as _repeat correct taps are required to win.
            _game.CurrentItems.Remove(_lastItem);
            _repeat = Mathf.Min(_repeat, _game.CurrentItems.Count);
            // Randomly drops carried items until _repeat remain. Example: old set {3,7,1,9},
            // _lastItem 7, _repeat 2; removing 7 leaves {3,1,9}, and one more random removal
            // leaves two.
            while (_game.CurrentItems.Count > _repeat) {
                _game.CurrentItems.RemoveAt(Random.Range(0, _game.CurrentItems.Count));
            }
            int offset = 0;
            // Fills back up to ItemsCount with unseen sprites. This needs enough sprites outside
            // the old set, or unseenSprites[offset] goes out of range.
            while (_game.CurrentItems.Count < _game.StageConfig.ItemsCount) {
                _game.CurrentItems.Add(unseenSprites[offset++]);
            }
            unseenSprites.Clear();
            // Shuffles so that kept and new sprites land on random board positions.
            _game.CurrentItems.Shuffle();
        }

        private void SetupItems() {
            for (int i = 0; i < _game.CurrentItems.Count; i++) {                
                _game.Items[i].Id = _game.CurrentItems[i];
                _game.Items[i].SetSprite(_gameboardPanel.Sprites[_game.Items[i].Id], true);
                _game.Items[i].SetSprite2Color(_gameboardPanel.NormalColor);
                _game.Items[i].SetActive(true);
            }            
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem) {
            if (!_isComplete) {
                selectedItem.SetSprite2Color(_gameboardPanel.ActiveColor);
                // Disabling the collider stops the same item from being counted twice toward
                // _answers.
                selectedItem.EnableCollider = false;
                _lastItem = selectedItem.Id;
                _answers++;
                _isValidAnswer = _previousItems.Contains(selectedItem.Id);
                _infoPanel.PlayClickSound(_isValidAnswer);
                if (_isValidAnswer) {
                    if (_answers >= _repeat) {
                        _game.StageSuccess();
                        _isComplete = true;
                    }
                } else {                    
                    // Any wrong tap ends the stage at once, however many correct answers came
                    // before, and the bonus is lost.
                    _game.IsBonusValid = false;
                    _game.StageFailed();
                    _isComplete = true;
                }
                if (_isComplete) {
                    // Complete runs 0.5 seconds later; meanwhile _isComplete already blocks
                    // further taps.
                    LeanTween.delayedCall(0.5f, () => {
                        Complete();
                    });
                }                
            }
        }

        private void Complete() {
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }

        private void _playPanel_CloseSequenceFinishEvent() {
            StateMachine.Transit<EndStageState>();
        }

    }

}
