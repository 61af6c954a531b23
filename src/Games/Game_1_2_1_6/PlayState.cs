/*
 * Checks the player's taps against ItemsSequence in order, using _counter as the index of the next
 * expected item. A wrong tap fails the stage at once, while a right tap ends it only when it was
 * the last one in the sequence. Either outcome sets _isComplete, which makes later taps do
 * nothing. Half a second later the state plays the result sound, thumb and close sequence, and
 * then moves to EndStageState.
 */
using UnityEngine;

namespace Games.Game_1_2_1_6
{
    public class PlayState : GameState
    {
        private GameController _game;

        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        private int _counter;
        private bool _isValidAnswer;

        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;

            _isComplete = false;
            // The counter and the flag are reset on every entry because the same state object
            // serves every stage.
            _counter = 0;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);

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

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                var item = _game.ItemsSequence[_counter].GetComponent<UIItem>();
                // The counter advances before the tap is judged, so after the final correct tap
                // _counter equals ItemsSequence.Count.
                _counter += 1;

                ActiveAnimation.Play(selectedItem.Primary.GetComponent<Animation>(), "show_hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterForward);

                _isValidAnswer = (item.Id == selectedItem.Id);
                _infoPanel.PlayClickSound(_isValidAnswer);

                if (_isValidAnswer)
                {
                    // For a sequence 3, 7, 3, tapping 3 then 7 keeps the stage open, and the third
                    // tap on 3 brings _counter to 3 and ends the stage as a success.
                    if (_game.ItemsSequence.Count == _counter)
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
                {
                    LeanTween.delayedCall(0.5f, () => { Complete(); });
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
