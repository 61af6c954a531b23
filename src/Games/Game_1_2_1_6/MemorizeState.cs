/*
 * Shows the sequence the player must memorize. After the memorize panel's open sequence finishes,
 * ShowItemsAsync lights each item of ItemsSequence in turn, then waits ShowDelay and closes the
 * panel. NextEvent can end this early, and _isComplete makes sure only one of the two paths plays
 * the close sequence. When the close sequence finishes, the state moves to PlayState, and OnExit
 * stops the coroutine and drops every subscription.
 */
using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_1_6
{
    public class MemorizeState : GameState
    {
        private GameController _game;

        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        private bool _isComplete;
        private IEnumerator _showItemsRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");

            _game = Game as GameController;

            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.OpenSequenceFinishEvent += _memorizePanel_OpenSequenceFinishEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);

            _memorizePanel.PlayOpenSequence();

            // StartGame creates this state object once and reuses it for every stage, so the flag
            // must be reset on each entry.
            _isComplete = false;
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_showItemsRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_showItemsRoutine);

            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Close();

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.OpenSequenceFinishEvent -= _memorizePanel_OpenSequenceFinishEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }

        private IEnumerator ShowItemsAsync()
        {
            foreach (var item in _game.ItemsSequence)
            {
                // Both the primary and secondary visuals are shown, but only the primary is hidden
                // after ShowTime, so the secondary stays visible.
                ActiveAnimation.Play(item.Primary.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                ActiveAnimation.Play(item.Secondary.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

                yield return new WaitForSeconds(_game.StageConfig.ShowTime);
                ActiveAnimation.Play(item.Primary.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
            }

            // The total showing time is Count × ShowTime + ShowDelay; four items at 0.8 s with a 1
            // s delay take 4.2 s.
            yield return new WaitForSeconds(_game.StageConfig.ShowDelay);

            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem item)
        {
            // Taps during memorization are not judged; they only play the click sound with false.
            _infoPanel.PlayClickSound(false);
        }

        private void _memorizePanel_OpenSequenceFinishEvent()
        {
            // A repeated open-finish restarts the showing instead of running two coroutines.
            if (_showItemsRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_showItemsRoutine);

            _showItemsRoutine = ShowItemsAsync();
            StateMachine.Behaviour.StartCoroutine(_showItemsRoutine);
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
            StateMachine.Transit<PlayState>();
        }
    }
}
