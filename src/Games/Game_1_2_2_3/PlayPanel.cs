/*
 * Controls the open and close animations and the result thumbs. It supplies the tint that
 * PlayState gives every item on entry, and raises CloseSequenceFinishEvent when
 * CloseSequenceFinishExecute is called.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_3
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
        private Color _itemColor;
        
        public event Action CloseSequenceFinishEvent;

        public Color ItemColor
        {
            get { return _itemColor; }
        }           

        /// <summary>
        /// Exactly one of the two thumbs becomes visible.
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
            CloseSequenceFinishEvent?.Invoke();
        }
    }
}
