/*
 * Play overlay that runs open and close animation sequences, shows a success or failure thumb at
 * the end, and reports the close sequence's end through CloseSequenceFinishEvent, which PlayState
 * uses to move on.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_1 {

    public class PlayPanel : GamePanel {
        
        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;
        [SerializeField]
        private UIWidget _successThumb;
        [SerializeField]
        private UIWidget _failedThumb;

        public event Action CloseSequenceFinishEvent;

        /// <summary>
        /// Exactly one of the two thumbs is visible afterwards.
        /// </summary>
        public void ShowThumb(bool isSuccess) {            
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);            
        }

        /// <summary>
        /// Called on entering play so that a thumb from the previous stage is not left showing.
        /// </summary>
        public void HideThumbs() {            
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
        }

        public void PlayOpenSequence() {
            _openSequence.Play();
        }

        public void PlayCloseSequence() {
            _closeSequence.Play();
        }

        public void CloseSequenceFinishExecute() {
            if (CloseSequenceFinishEvent != null) {
                CloseSequenceFinishEvent.Invoke();
            }
        }

    }

}
