/*
 * Runs the recall phase. Item labels are replaced with "?" and the player must tap items in the
 * order of their ids. Each tap removes the front of the controller's Items list, which
 * CreateStageState filled in id order, and compares the two ids. A wrong tap fails the stage at
 * once; emptying the list with correct taps succeeds. Half a second after the outcome, the thumb
 * and close sequence play, and the close-finish event moves to EndStageState.
 */
using UnityEngine;

namespace Games.Game_1_2_1_2
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        private bool _isValidAnswer;
        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;
            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            // Labels are masked before the items are enabled, so the numbers are not shown for a
            // frame.
            HideItemLabels();
            foreach (var i in _game.Items)
            {
                i.gameObject.SetActive(true);
            }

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

        private void HideItemLabels()
        {
            foreach (var i in _game.Items)
            {
                i.SetLabelText("?");
            }
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (_isComplete)
            {
                return;
            }

            // Items is used up as a queue; the stage ends when it empties, so the _isComplete
            // guard keeps this from reading an empty list.
            var targetItem = _game.Items[0];
            _game.Items.RemoveAt(0);
            // Disabling the collider stops a repeat tap on the same item, and the label shows the
            // item's real id.
            selectedItem.GetComponent<BoxCollider>().enabled = false;
            selectedItem.SetLabelText(selectedItem.Id.ToString());

            _isValidAnswer = targetItem.Id == selectedItem.Id;

            _infoPanel.PlayClickSound(_isValidAnswer);

            // Example: with ids 1, 2, 3, tapping 1 and then 3 compares 2 with 3 on the second tap
            // and fails the stage.
            if (_isValidAnswer)
            {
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

            if (_isComplete)
            {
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
    }
}
