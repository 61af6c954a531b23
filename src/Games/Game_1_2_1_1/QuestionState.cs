/*
 * Asks a generated question between memorizing and recall, and only the first answer counts. A
 * wrong answer records the stage as failed. After the close animation the state moves to PlayState
 * on a correct answer or to EndStageState on a wrong one. A correct answer records nothing here,
 * because stage success is decided in PlayState.
 */
using System.Collections.Generic;

namespace Games.Game_1_2_1_1
{
    public class QuestionState : GameState
    {
        private QuestionPanel _questionPanel;

        private bool _isComplete;
        private bool _isValidAnswer;
        
        private string _question;
        private int _validAnswer;
        private List<int> _answers;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            // Fills _question, _validAnswer and _answers: an answer of 1..10 built of three coloured
            // numbers, with three choices.
            QuestionUtils.CreateSimpleQuestion(10, 3, 3, out _question, out _validAnswer, out _answers, true);

            _isComplete = false;
            _questionPanel = Game.Canvas.GetPanel<QuestionPanel>();
            _questionPanel.UpdateQuestion(_question);
            _questionPanel.UpdateButtons(_answers);
            _questionPanel.HideThumbs();
            _questionPanel.AnswerEvent += _questionPanel_AnswerEvent;
            _questionPanel.CloseSequenceFinishEvent += _questionPanel_CloseSequenceFinishEvent;
            _questionPanel.Open();
        }

        private void _questionPanel_AnswerEvent(int id)
        {
            if (!_isComplete)
            {
                // Later taps made during the close animation are ignored.
                _isComplete = true;
                _isValidAnswer = id == _validAnswer;
                if (!_isValidAnswer)
                    Game.StageFailed();

                // Hides the tapped button whether the answer was right or wrong.
                _questionPanel.HideButton(id);
                
                _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
                
                _questionPanel.ShowThumb(_isValidAnswer);
                _questionPanel.PlayCloseSequence();
            }
        }
        
        private void _questionPanel_CloseSequenceFinishEvent()
        {
            // _isValidAnswer was set before the close sequence started, so it holds the answer
            // that triggered the close.
            if (_isValidAnswer)
                StateMachine.Transit<PlayState>();
            else
                StateMachine.Transit<EndStageState>();
        }

        public override void OnExit()
        {
            base.OnExit();

            _questionPanel.AnswerEvent -= _questionPanel_AnswerEvent;
            _questionPanel.CloseSequenceFinishEvent -= _questionPanel_CloseSequenceFinishEvent;
            _questionPanel.Close();
        }
    }
}
