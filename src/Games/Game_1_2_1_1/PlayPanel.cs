/*
 * Drives the play screen's open and close animations and its result thumbs. It forwards item taps
 * (ChooseItemExecute) and the end of the close animation to PlayState as events.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_1_1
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

        public event Action<UIItem> ChooseItemEvent;

        public event Action CloseSequenceFinishEvent;

        protected void OnDisable()
        {
        }

        /// <summary>
        /// Exactly one thumb is visible afterwards: true shows the success thumb and hides the
        /// failed one, false the reverse.
        /// </summary>
        public void ShowThumb(bool isSuccess)
        {
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }

        /// <summary>
        /// Turns both thumbs off, and PlayState calls this on entry so no earlier result stays
        /// visible.
        /// </summary>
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
        /// Forwards the tapped item to ChooseItemEvent when a handler is subscribed.
        /// </summary>
        public void ChooseItemExecute(UIItem item)
        {
            if (ChooseItemEvent != null)
                ChooseItemEvent(item);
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
