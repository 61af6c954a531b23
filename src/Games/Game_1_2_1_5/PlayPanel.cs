/*
 * Provides the memory game's answering-screen animations and its success and failure thumbs. It
 * turns the animation-finished callbacks into events for the play state.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    public class PlayPanel : GamePanel
    {
        [SerializeField] AnimationSequenceGroup _openSequence;
        [SerializeField] AnimationSequenceGroup _closeSequence;

        [SerializeField] UIWidget _successThumb;
        [SerializeField] UIWidget _failedThumb;

        public event Action OpenSequenceFinishEvent;
        public event Action CloseSequenceFinishEvent;

        /// <summary>
        /// Exactly one thumb becomes visible, chosen by isSuccess. HideThumbs clears both so that
        /// neither shows before the stage is decided.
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

        public void OpenSequenceFinishExecute()
        {
            if (OpenSequenceFinishEvent != null)
            {
                OpenSequenceFinishEvent();
            }
        }

        /// <summary>
        /// Raises the event only when a handler is attached; raising it with none would throw
        /// NullReferenceException.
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
