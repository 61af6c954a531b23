/*
 * Runs a colour-word round. The label shows a colour's name drawn in a different ink, and the
 * correct button is the one whose id equals that ink. OnEnter wires the events, calls Randomize to
 * fill the label and buttons, then plays the open sequence. The first pick is scored, and Complete
 * either plays the close sequence, whose finish event transits to EndStageState, or transits there
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_2
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        private bool _isValidAnswer;
        private bool _isComplete;
        private int _fontColorId;
        private int _colorNameId;

        /// <summary>
        /// Holds the ink of the previous round and is kept across OnEnter calls so the same ink is
        /// not shown twice in a row. -1 means there has been no round yet.
        /// </summary>
        private int _lastFontColorId = -1;

        public override void OnEnter()
        {            
            base.OnEnter();
            _infoPanel.UpdateDescription($"{Game.GameName}_Info_1");
            _game = Game as GameController;
            _isComplete = false;
         
            _playPanel = Game.Canvas.GetPanel<PlayPanel>();  
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            Randomize();

            _gameboardPanel.SetFontLabel(_fontColorId, _colorNameId);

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
        
        private void Randomize()
        {
            var fontColorIds = new List<int>();
            // Candidates are 0..2 minus the last ink, so a last ink of 1 leaves {0, 2}.
            for (int i = 0; i < 3; i++)
            {
                if (i != _lastFontColorId)
                {
                    fontColorIds.Add(i);
                }
            }
            fontColorIds.Shuffle();            
            _fontColorId = fontColorIds[0];

            var colorNameIds = new List<int>();
            // The shown name is never the ink, so an ink of 2 gives a name of 0 or 1, and reading
            // the word leads to a wrong answer.
            for (int i = 0; i < 3; i++)
            {
                if(i != _fontColorId)
                {
                    colorNameIds.Add(i);
                }
            }
            colorNameIds.Shuffle();            
            _colorNameId = colorNameIds[0];
            
            _lastFontColorId = _fontColorId;
                 
            fontColorIds.Clear();
            colorNameIds.Clear();
            
            // answerIds gives each button its answer id and text; tintIds an unrelated label tint,
            // so the button's colour cannot be used as a clue.
            var answerIds = new List<int>(new[] { 0, 1, 2 });
            answerIds.Shuffle();
            var tintIds = new List<int>(new[] { 0, 1, 2 });
            tintIds.Shuffle();
            for (int i = 0; i < 3; i++)
            {
                _playPanel.SetupButton(i, answerIds[i], tintIds[i], _gameboardPanel.Names[answerIds[i]]);
            }
           
            answerIds.Clear();
            tintIds.Clear();            
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                // Stops the pressed button from being pressed again.
                selectedItem.GetComponent<BoxCollider>().enabled = false;

                // Correct only when the button id equals the ink colour, not the word shown.
                _isValidAnswer = selectedItem.Id == _fontColorId;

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
                    Complete();
                }
            }
        }

        private void Complete()
        {
            // There is no pause before this, unlike the other games; a correct answer with time
            // left skips the close sequence.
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
