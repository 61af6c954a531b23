/*
 * Wraps two animation groups and three events for the memorize phase. MemorizeState subscribes on
 * enter and unsubscribes on exit: the open-finish event starts the path display, Next ends the
 * phase early, and close-finish moves on to PlayState.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_12
{
    public class MemorizePanel : GamePanel
    {
        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;

        public event Action NextEvent;
        public event Action OpenSequenceFinishEvent;
        public event Action CloseSequenceFinishEvent;

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        /// <summary>
        /// Raises NextEvent; with no subscriber the call does nothing.
        /// </summary>
        public void NextExecute()
        {
            if (NextEvent != null)
                NextEvent();
        }

        public void OpenSequenceFinishExecute()
        {
            if (OpenSequenceFinishEvent != null)
                OpenSequenceFinishEvent();
        }

        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
                CloseSequenceFinishEvent();
        }
    }
}
