/*
 * Holds two thumb widgets, of which ShowThumb leaves exactly one active and HideThumbs none, plus
 * the open and close animation groups. The only event, CloseSequenceFinishEvent, is raised by
 * CloseSequenceFinishExecute, and only when a handler is attached.
 */
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// Result panel for the path: thumbs plus the open and close animations.
    /// </summary>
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

        public event System.Action CloseSequenceFinishEvent;

        /// <summary>
        /// True activates the success thumb and hides the failed one, and false does the reverse,
        /// so the two are never shown together.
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
                CloseSequenceFinishEvent();
        }
    }
}
