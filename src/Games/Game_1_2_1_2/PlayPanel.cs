/*
 * Controls the play screen: its open and close animations, the success and failure thumbs shown
 * when a stage ends, and CloseSequenceFinishEvent, which PlayState uses to move to EndStageState.
 * HideThumbs on entry and ShowThumb at the end keep at most one thumb visible.
 */
namespace Games.Game_1_2_1_2
{
    using System;
    using UnityEngine;

    public class PlayPanel : GamePanel
    {
        public event Action CloseSequenceFinishEvent;

        [SerializeField]
        private AnimationSequenceGroup _openSequence;

        [SerializeField]
        private AnimationSequenceGroup _closeSequence;

        [SerializeField]
        private UIWidget _successThumb;

        [SerializeField]
        private UIWidget _failedThumb;

        /// <summary>
        /// Turns on exactly one of the two thumbs, based on the stage result.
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
            {
                CloseSequenceFinishEvent();
            }
        }
    }
}
