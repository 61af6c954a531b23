/*
 * Plays the play panel's open and close animation groups and shows one of two result thumbs. It
 * raises CloseSequenceFinishEvent when CloseSequenceFinishExecute is called, and PlayState uses
 * that event to move to EndStageState.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_6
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
            // Exactly one thumb is active after this call: the success thumb when isSuccess is
            // true, the failure thumb otherwise.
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
            if (CloseSequenceFinishEvent != null)
                CloseSequenceFinishEvent();
        }
    }
}
