/*
 * Plays quick direction rounds. Each round picks a random direction and a normal or reverse mode,
 * points the aircraft and tints the background, and the player then taps a direction item. A
 * correct tap reports StageSuccess and starts a new round at once, unless the timer is over. A
 * wrong tap, or a correct one after time runs out, shows the thumb and plays the close sequence,
 * whose end moves to EndStageState.
 */
using UnityEngine;

namespace Games.Game_1_2_2_1 {

    public class PlayState : GameState {

        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        private bool _isValidAnswer;
        private bool _isComplete;
        private ItemDirection _direction;
        private bool _reverse;

        public PlayState() {}

        public override void OnEnter() {
            base.OnEnter();            
            _game = Game as GameController;            
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();            
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();
            UpdateState();
            _playPanel.PlayOpenSequence();
        }

        public override void OnExit() {
            base.OnExit();
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _playPanel.Close();
            _gameboardPanel.Close();            
        }

        private void UpdateState() {
            _isComplete = false;
            // Random.Range with ints excludes the upper bound, so the direction is one of 0 to 3.
            _direction = (ItemDirection)Random.Range(0, 4);
            _reverse = Random.Range(0, 2) != 0;
            if (!_reverse) {
                _infoPanel.UpdateDescription(Game.GameName + "_Info_1");
            } else {
                _infoPanel.UpdateDescription(Game.GameName + "_Info_2");
            }
            _gameboardPanel.AircraftDirection(_direction);
            _gameboardPanel.SetBackColor(_reverse);
            _gameboardPanel.ShowItems();
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem) {            
            if (!_isComplete) {
                // Item Ids must use the same numbering as ItemDirection.
                var dir = (ItemDirection)selectedItem.Id;
                if (!_reverse) {
                    _isValidAnswer = dir == _direction;
                } else {
                    // In reverse mode the answer is the value two steps on, modulo 4: for
                    // _direction 3 that is (3 + 2) % 4 = 1.
                    _isValidAnswer = (int)dir == ((int)_direction + 2) % 4;
                }
                if (_isValidAnswer) {
                    _game.StageSuccess();
                    _isComplete = true;
                } else {
                    _game.StageFailed();
                    _isComplete = true;
                }
                if (_isComplete) {
                    Complete();
                }
            }
        }

        private void Complete() {
            // StageSuccess is reported for every correct tap, so one stage can count several
            // successes before the timer ends it.
            if (!_isValidAnswer || _game.IsTimerOver) {
                _infoPanel.PlayCompleteSound(_isValidAnswer, 0.25f);
                _playPanel.ShowThumb(_isValidAnswer);
                _playPanel.PlayCloseSequence();
            } else {
                // UpdateState resets _isComplete, so the next tap is scored.
                UpdateState();
            }
        }

        private void _playPanel_CloseSequenceFinishEvent() {
            StateMachine.Transit<EndStageState>();
        }

    }

}
