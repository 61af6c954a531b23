/*
 * Drives the panel's open and close animations, the success and failure thumbs and the three
 * answer buttons. It raises CloseSequenceFinishEvent whenever CloseSequenceFinishExecute is
 * called.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_2
{
    public class PlayPanel : GamePanel
    {
        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;
        [SerializeField]
        private UIWidget _successThumb;
        [SerializeField]
        private UIWidget _failedThumb;
        [SerializeField]
        private UIItem[] _buttons;
        [SerializeField]
        private Color[] _buttonColors;
       
        public event Action CloseSequenceFinishEvent;        

        /// <summary>
        /// Exactly one of the two thumbs is shown.
        /// </summary>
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
        /// index selects the button and id is the value the play state compares on a pick. colorId
        /// picks the label tint from _buttonColors, independent of id.
        /// </summary>
        public void SetupButton(int index, int id, int colorId, string text)
        {
            _buttons[index].Id = id;
            _buttons[index].SetLabelColor(_buttonColors[colorId]);
            _buttons[index].SetLabelText(text);
        }
        
        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        public void CloseSequenceFinishExecute()
        {
            CloseSequenceFinishEvent?.Invoke();
        }
    }
}
