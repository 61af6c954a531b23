/*
 * Plays the play panel's open and close animation groups and switches between the success and
 * failure thumbs. It raises CloseSequenceFinishEvent when CloseSequenceFinishExecute is called.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_7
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
            // One call leaves exactly one thumb active, chosen by isSuccess.
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }

        public void HideThumbs()
        {
            // With both thumbs off, no result shows until ShowThumb picks one.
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
            if (CloseSequenceFinishEvent != null)
                CloseSequenceFinishEvent();
        }
    }
}
