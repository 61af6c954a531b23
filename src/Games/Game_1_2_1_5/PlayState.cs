/*
 * Drives the answer phase. It opens the play and gameboard panels, activates every button, and
 * starts the ExecuteTime countdown only after the play panel's open sequence finishes. The first
 * tap or the timeout, whichever comes first, settles the stage through StageSuccess or StageFailed
 * and sets _isComplete, so later taps and a late timer do nothing. Complete then plays the result
 * sound, shows the matching thumb and plays the close sequence, whose finish event moves the state
 * machine to EndStageState.
 */
using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_1_5
{
    /// <summary>
    /// Play phase: the player taps one numbered button; the answer is right only if its Id equals
    /// the item count. Running out of time counts as a failure.
    /// </summary>
    public class PlayState : GameState
    {
        private GameController _game;

        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Complete reads this to pick the sound and the thumb. The timeout path sets it to false,
        /// so an unanswered stage shows as failed.
        /// </summary>
        private bool _isValidAnswer;

        private bool _isComplete;

        private IEnumerator _executeTimeRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;

            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            // Keeps both result thumbs hidden until Complete picks one.
            _playPanel.HideThumbs();
            _playPanel.OpenSequenceFinishEvent += _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Buttons)
                item.gameObject.SetActive(true);

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Stopping the countdown here keeps it from reporting a failure after the state has
            // been left.
            if (_executeTimeRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_executeTimeRoutine);

            _playPanel.OpenSequenceFinishEvent -= _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;

            _playPanel.Close();
            _gameboardPanel.Close();
        }

        private IEnumerator ExecuteTimeAsync()
        {
            yield return new WaitForSeconds(_game.StageConfig.ExecuteTime);

            if (!_isComplete)
            {
                _isComplete = true;
                _isValidAnswer = false;
                _game.StageFailed();

                Complete();
            }
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem item)
        {
            if (!_isComplete)
            {
                // The tapped button plays btn_hide and is disabled once the forward play ends.
                ActiveAnimation.Play(item.GetComponent<Animation>(), "btn_hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);

                // Correct when the tapped Id equals Items.Count. For example, with 4 items, only
                // the button with Id 4 is correct.
                _isValidAnswer = (item.Id == _game.Items.Count);
                _infoPanel.PlayClickSound(_isValidAnswer);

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
                    // Complete runs 0.5 seconds after the tap, so the button animation and click
                    // sound start before the close sequence.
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

        private void _playPanel_OpenSequenceFinishEvent()
        {
            // Restarts the countdown instead of stacking a second one if the open sequence reports
            // finishing more than once.
            if (_executeTimeRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_executeTimeRoutine);

            _executeTimeRoutine = ExecuteTimeAsync();
            StateMachine.Behaviour.StartCoroutine(_executeTimeRoutine);
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
    }
}
