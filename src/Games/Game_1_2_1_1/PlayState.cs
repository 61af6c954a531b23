/*
 * Runs the recall phase: question markers cover the board and the player taps choices that must
 * match the hidden items in board order. Each tap is checked against the front of
 * GameController.Items. The matching marker is hidden, and either the real item or the chosen kind
 * is revealed in its place. A wrong tap fails the stage at once and matching every item succeeds.
 * The result appears half a second later, and the close animation's finish moves to EndStageState.
 */
using UnityEngine;

namespace Games.Game_1_2_1_1
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        
        private bool _isValidAnswer;
        /// <summary>
        /// Blocks further taps once the result is decided, including during the half-second delay.
        /// </summary>
        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_3");
            
            _game = Game as GameController;
            
            _isComplete = false;
            
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.ChooseItemEvent += _playPanel_ChooseItemEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();
            
            foreach (var backpane in _game.BackpaneItems)
                backpane.gameObject.SetActive(true);
            foreach (var question in _game.QuestionItems)
                question.gameObject.SetActive(true);

            _playPanel.PlayOpenSequence();
        }

        private void _playPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                // Items is consumed from the front, so answers are checked in placement order:
                // with ids [2, 0, 1], a tap of 2 is correct and leaves [0, 1].
                var item = _game.Items[0];
                _game.Items.RemoveAt(0);

                _isValidAnswer = item.Id == selectedItem.Id;
                // A wrong pick takes a new object from the pool at index selectedItem.Id and
                // places it where the expected item was, showing what the player chose.
                var bottleItem = _isValidAnswer
                    ? item.gameObject
                    : _gameboardPanel.ItemsPools[selectedItem.Id].GetObject().gameObject;
                
                bottleItem.transform.localPosition = item.transform.localPosition;
                ActiveAnimation.Play(bottleItem.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward,
                    AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

                // QuestionItems was filled alongside Items, so index 0 is the marker over the item
                // just checked.
                var questionItem = _game.QuestionItems[0];
                _game.QuestionItems.RemoveAt(0);
                ActiveAnimation.Play(questionItem.gameObject.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward,
                    AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
                
                if (_isValidAnswer)
                {
                    // Success needs every item matched, and a correct tap with items still left
                    // keeps the stage going.
                    if (_game.Items.Count == 0)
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

                // Waits 0.5 seconds before the result sound, thumb and close animation, while the
                // show and hide animations started above are running.
                if (_isComplete)
                    LeanTween.delayedCall(0.5f, () => Complete());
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

        /// <summary>
        /// Unsubscribes before closing so the shared panels stop calling into this state.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            
            _playPanel.ChooseItemEvent -= _playPanel_ChooseItemEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _playPanel.Close();
            
            _gameboardPanel.Close();
        }
    }
}
