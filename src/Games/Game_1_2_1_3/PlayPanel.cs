/*
 * Controls the play screen: its open and close animations, the success and failure thumbs shown
 * when a stage ends, and CloseSequenceFinishEvent for the state that subscribes. HideThumbs clears
 * both thumbs, and ShowThumb turns on exactly one of them, based on the result.
 */
namespace Games.Game_1_2_1_3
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

        /// <summary>
        /// Raises CloseSequenceFinishEvent; does nothing when no handler is attached.
        /// </summary>
        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
            {
                CloseSequenceFinishEvent();
            }
        }
    }
}
