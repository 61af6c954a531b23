/*
 * Controls the play panel's open and close animations and its success and failure thumbs. It
 * raises CloseSequenceFinishEvent when CloseSequenceFinishExecute is called.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_4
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
     
        public event Action CloseSequenceFinishEvent;        

        public void ShowThumb(bool isSuccess)
        {
            // Shows exactly one thumb according to isSuccess.
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }

        public void HideThumbs()
        {
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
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
