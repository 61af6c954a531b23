/*
 * Shows which cells are marked for the stage's RememberTime seconds and then moves to PlayState.
 * SetupItems shows the primary part only on items with a non-zero Id. The phase ends when the
 * timer coroutine fires or the panel raises NextEvent, and _isComplete lets only the first of the
 * two start the close sequence. The switch to PlayState waits until the memorize panel reports
 * that its close sequence has finished.
 */
namespace Games.Game_1_2_1_3
{
    using UnityEngine;
    using System.Collections;

    public class MemorizeState : GameState
    {
        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;
        private bool _isComplete;
        private IEnumerator _prepareRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");

            _game = Game as GameController;

            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            SetupItems();

            _memorizePanel.PlayOpenSequence();

            // Reset before the timer starts, so a flag left from an earlier stage cannot stop
            // Complete from running.
            _isComplete = false;

            _prepareRoutine = PrepareAsync();
            // The handle lets OnExit stop the timer if the state is left before it fires.
            StateMachine.Behaviour.StartCoroutine(_prepareRoutine);
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_prepareRoutine != null)
            {
                StateMachine.Behaviour.StopCoroutine(_prepareRoutine);
            }

            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Close();

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }

        private void SetupItems()
        {
            foreach (var i in _game.Items)
            {
                // Only marked items (Id 1) show their primary part during this phase.
                i.IsPrimaryVisible = i.Id != 0;
                i.gameObject.SetActive(true);
            }
        }

        private IEnumerator PrepareAsync()
        {
            yield return new WaitForSeconds(_game.StageConfig.RememberTime);

            // Skipped if NextEvent already completed the phase, so the close sequence starts once.
            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem item)
        {
            // Taps here are not answers, so they only play the failure click.
            _infoPanel.PlayClickSound(false);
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
