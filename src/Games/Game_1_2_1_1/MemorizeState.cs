/*
 * Shows the laid-out items for the stage's remember time, then closes the memorize panel and moves
 * to QuestionState. Completion is triggered once, by the timer coroutine or by the Next button,
 * whichever comes first, and _isComplete guards it. The transition itself waits for the close
 * animation's finish event. OnExit stops the timer and unsubscribes, so a later entry gets no
 * stale callbacks.
 */
using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_1_1
{
    public class MemorizeState : GameState
    {
        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Set by whichever of the timer or the Next button fires first, so the close sequence is
        /// started only once.
        /// </summary>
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
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);
            
            foreach (var backpane in _game.BackpaneItems)
                backpane.gameObject.SetActive(true);

            _memorizePanel.PlayOpenSequence();
            
            _isComplete = false;
            _prepareRoutine = PrepareAsync();
            StateMachine.Behaviour.StartCoroutine(_prepareRoutine);
        }

        public override void OnExit()
        {
            base.OnExit();
            
            // Stops the timer if the state is left before it fires, so Complete cannot run after
            // exit.
            if (_prepareRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_prepareRoutine);
            
            _gameboardPanel.Close();
            
            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }
        
        private IEnumerator PrepareAsync()
        {
            // RememberTime is in seconds, and WaitForSeconds counts scaled time, so Time.timeScale
            // affects the wait.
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
        
        /// <summary>
        /// The transition happens only once the close animation has finished, and OnExit then
        /// closes both panels.
        /// </summary>
        private void _memorizePanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<QuestionState>();
        }
    }
}
