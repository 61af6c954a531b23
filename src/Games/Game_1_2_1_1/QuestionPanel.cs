/*
 * Shows the question screen: question text whose colour placeholders are filled from a shuffled
 * palette, answer buttons labelled with numbers, and success and failure thumbs. QuestionState
 * fills the text and buttons before calling Open. AnswerExecute and CloseSequenceFinishExecute
 * turn UI callbacks into the events QuestionState listens to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_1
{
    public class QuestionPanel : GamePanel
    {
        [SerializeField] 
        private UILabel _question;
        [SerializeField]
        private UIItem[] _buttons;
        /// <summary>
        /// Palette for the question and the buttons, which needs at least three entries for the
        /// placeholders and one per button.
        /// </summary>
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private AnimationSequence _closeSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeButtonsSequence;
        [SerializeField]
        private UIWidget _successThumb;
        [SerializeField]
        private UIWidget _failedThumb;

        public event Action<int> AnswerEvent;

        public event Action CloseSequenceFinishEvent;

        public void ShowThumb(bool isSuccess)
        {
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }

        public void HideThumbs()
        {
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
        }

        /// <summary>
        /// Starts the panel's close animation and the buttons' close animation together.
        /// </summary>
        public void PlayCloseSequence()
        {
            _closeSequence.Play();
            _closeButtonsSequence.Play();
        }
        
        public void UpdateQuestion(string text)
        {
            // Shuffles a copy so the serialized palette order is left unchanged.
            var colors = new List<Color>(_colors);
            colors.Shuffle();

            // COLOR_1 to COLOR_3 become six-digit hex RGB strings with no leading '#', so pure red
            // becomes FF0000.
            text = text.Replace("COLOR_1", ColorUtility.ToHtmlStringRGB(colors[0]))
                .Replace("COLOR_2", ColorUtility.ToHtmlStringRGB(colors[1]))
                .Replace("COLOR_3", ColorUtility.ToHtmlStringRGB(colors[2]));
            _question.text = text;
            colors.Clear();
        }

        public void UpdateButtons(List<int> answers)
        {
            // Shuffled again on its own, so the button colours do not follow the colours used in
            // the question text.
            var colors = new List<Color>(_colors);
            colors.Shuffle();

            for (int i = 0; i < _buttons.Length; i++)
            {
                // answers needs at least as many entries as there are buttons, and each button's
                // Id is the number it shows, which HideButton later matches.
                _buttons[i].Id = answers[i];
                _buttons[i].SetLabelText(_buttons[i].Id.ToString());
                _buttons[i].SetLabelColor(colors[i]);
                _buttons[i].gameObject.SetActive(true);
            }

            colors.Clear();
        }

        public void HideButton(int id)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].Id == id)
                {
                    ActiveAnimation.Play(_buttons[i].GetComponent<Animation>(), "btn_hide", AnimationOrTween.Direction.Forward,
                        AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
                    // Only the first button with a matching Id is hidden.
                    return;
                }
            }
        }

        public void AnswerExecute(int answer)
        {
            if (AnswerEvent != null)
                AnswerEvent(answer);
        }

        public void OpenSequenceFinishExecute()
        {
        }
        
        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
                CloseSequenceFinishEvent();
        }
    }
}
