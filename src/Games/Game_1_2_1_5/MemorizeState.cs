/*
 * Runs the memorize phase of a stage. It opens the memorize and gameboard panels, activates every
 * item, and tweens each item whose Id is 1 to a random spot on the board. The phase ends once,
 * either when the RememberTime wait in PrepareAsync runs out or when the panel raises NextEvent.
 * Both paths share the _isComplete flag, so the close sequence plays only once. When the close
 * sequence reports it has finished, the state moves to PlayState, and OnExit stops the timer and
 * removes its event subscriptions.
 */
using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_1_5
{
    public class MemorizeState : GameState
    {
        private GameController _game;

        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// Guards Complete so the timer and NextEvent cannot both start the close sequence. It is
        /// reset in OnEnter before the timer starts.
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

            _memorizePanel.PlayOpenSequence();
            MoveStars();

            _isComplete = false;
            _prepareRoutine = PrepareAsync();
            StateMachine.Behaviour.StartCoroutine(_prepareRoutine);
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_prepareRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_prepareRoutine);

            _gameboardPanel.Close();

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }

        private void MoveStars()
        {
            // Half of a three-offset span: with ItemsOffset.x = 100 the x target lies between -150
            // and 150, and the y range follows the same rule.
            var width = 3 * _gameboardPanel.ItemsOffset.x * 0.5f;
            var height = 3 * _gameboardPanel.ItemsOffset.y * 0.5f;

            foreach (var item in _game.Items)
            {
                if (item.Id == 1)
                {
                    var randomPosition = (Vector3)(Random.insideUnitCircle * _gameboardPanel.RandomPosition);
                    // Each move lasts between RememberTime + 0.2 and twice RememberTime, so with
                    // RememberTime 3 a tween takes 3.2 to 6 seconds.
                    var duration = Random.Range(_game.StageConfig.RememberTime + 0.2f, _game.StageConfig.RememberTime * 2f);
                    var position = new Vector3(Random.Range(-width, width), Random.Range(-height, height)) + randomPosition;
                    LeanTween.moveLocal(item.gameObject, position, duration);
                }
            }
        }

        private IEnumerator PrepareAsync()
        {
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

        private void _memorizePanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<PlayState>();
        }
    }
}
