/*
 * Shows the chosen sprites for the player to memorize, then waits for the memorize panel's Next to
 * play its close sequence; when that sequence finishes, it moves to PlayState. Taps on the board
 * in this phase only play the wrong-answer click sound. Handlers are hooked up on enter and
 * removed on exit, since both panels are shared with other states.
 */
using UnityEngine;

namespace Games.Game_1_2_1_9 {
    public class MemorizeState : GameState {

        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;
        private bool _isComplete;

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
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();
            SetupItems();            
            _memorizePanel.PlayOpenSequence();
            _isComplete = false;
        }

        public override void OnExit() {
            base.OnExit();
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Close();
            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();            
        }

        /// <summary>
        /// Taps are not scored while memorizing; passing false plays the same click PlayState uses
        /// for a wrong answer.
        /// </summary>
        private void _gameboardPanel_ChooseItemEvent(UIItem item) {
            _infoPanel.PlayClickSound(false);
        }

        private void SetupItems() {
            // Items[i] must exist for each entry of CurrentItems; CreateStageState makes both
            // lists ItemsCount long.
            for (int i = 0; i < _game.CurrentItems.Count; i++) {                
                _game.Items[i].Id = _game.CurrentItems[i];
                _game.Items[i].SetSprite(_gameboardPanel.Sprites[_game.Items[i].Id], true);
                _game.Items[i].SetSprite2Color(_gameboardPanel.NormalColor);
                _game.Items[i].SetActive(true);
            }            
        }

        private void _memorizePanel_NextEvent() {
            // _isComplete makes a repeated Next start the close sequence only once.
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
