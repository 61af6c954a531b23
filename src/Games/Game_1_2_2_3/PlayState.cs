/*
 * Runs the pick on a board built by CreateStageState, showing every item in the panel tint on
 * entry. The first pick is scored and the pair is revealed in colour. Half a second later Complete
 * either plays the close sequence, whose finish event transits to EndStageState, or transits there
 * directly.
 */
using UnityEngine;

namespace Games.Game_1_2_2_3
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
            _game = Game as GameController;
            _infoPanel.UpdateDescription($"{Game.GameName}_Info_1");
            _isComplete = false;
            
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();            
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
            {                
                item.gameObject.SetActive(true);
                item.SetSpriteColor(_playPanel.ItemColor);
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

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                selectedItem.GetComponent<BoxCollider>().enabled = false;

                // Either item of the pair counts as correct, since both carry Id 1.
                _isValidAnswer = selectedItem.Id == 1;
                _infoPanel.PlayClickSound(_isValidAnswer);
                var found = false;

                // Reveals both pair items whatever was picked, switching each to its "_color"
                // sprite with a white tint; found is set if the pair uses the bird sprite.
                foreach (var item in _game.Items)
                {                  
                    if (item.Id == 1)
                    {
                        if (item.GetSprite() == PuzzlesSystem.FindBirdsSpriteName)
                        {
                            found = true;
                        }
                        item.SetSprite($"{item.GetSprite()}_color", true);
                        item.SetSpriteColor(Color.white);
                    }
                }

                // Counted once per stage, whether the answer was right or wrong.
                if (found)
                {
                    _game.BonusBirdsCount++;
                }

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
                    // The pause lets the revealed pair be seen before Complete.
                    LeanTween.delayedCall(0.5f, () =>
                    {
                        Complete();
                    });
                }
            }
        }        

        private void Complete()
        {
            if (!_isValidAnswer || _game.IsTimerOver)
            {
                _infoPanel.PlayCompleteSound(_isValidAnswer, 0.25f);
                _playPanel.ShowThumb(_isValidAnswer);
                _playPanel.PlayCloseSequence();
            }
            else
            {                
                StateMachine.Transit<EndStageState>();
            }            
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
    }
}
