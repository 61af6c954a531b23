/*
 * Shows every item and grid cell for the player to memorize, then ends the phase when RememberTime
 * seconds pass or Next is pressed, whichever comes first. Both routes go through the _isComplete
 * check, so the close sequence plays only once, and its end moves to PlayState. A coroutine run on
 * the state machine's behaviour does the timing.
 */
using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_2_10 {

    public class MemorizeState : GameState {

        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;
        private bool _isComplete;
        /// <summary>
        /// Kept so that OnExit can stop the timer if the state is left before it fires.
        /// </summary>
        private IEnumerator _prepareRoutine;

        public MemorizeState() { }

        public override void OnEnter() {
            base.OnEnter();
            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");
            _game = Game as GameController;
            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();
            SetupItems();            
            _memorizePanel.PlayOpenSequence();
            _isComplete = false;
            _prepareRoutine = PrepareAsync();
            StateMachine.Behaviour.StartCoroutine(_prepareRoutine);
        }

        public override void OnExit() {
            base.OnExit();
            // Stopping the routine keeps a pending wait from calling Complete after this state has
            // been left.
            if (_prepareRoutine != null) {
                StateMachine.Behaviour.StopCoroutine(_prepareRoutine);
            }
            _gameboardPanel.Close();
            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();            
        }

        private void SetupItems() {
            foreach (var item in _game.Items) {
                item.gameObject.SetActive(true);
            }
            foreach (var gridItem in _game.GridItems) {
                gridItem.gameObject.SetActive(true);
            }
        }

        private IEnumerator PrepareAsync() {
            // RememberTime is a whole number of seconds from the stage config.
            yield return new WaitForSeconds(_game.StageConfig.RememberTime);
            if (!_isComplete) {
                _isComplete = true;
                Complete();
            }
        }

        /// <summary>
        /// Next ends memorizing early; if the timer has already completed the phase, the press is
        /// ignored.
        /// </summary>
        private void _memorizePanel_NextEvent() {
            if (!_isComplete) {
                _isComplete = true;
                Complete();
            }
        }

        private void Complete() {
            _memorizePanel.PlayCloseSequence();
        }

        private void _memorizePanel_CloseSequenceFinishEvent() {
            StateMachine.Transit<PlayState>();
        }
    
    }

}
