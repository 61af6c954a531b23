/*
 * Plays the memorize screen's open and close animations and raises NextEvent and
 * CloseSequenceFinishEvent for MemorizeState. Each Execute method does nothing when no handler is
 * attached.
 */
namespace Games.Game_1_2_1_3
{
    using System;
    using UnityEngine;

    public class MemorizePanel : GamePanel
    {
        public event Action NextEvent;
        public event Action CloseSequenceFinishEvent;

        [SerializeField]
        private AnimationSequenceGroup _openSequence;

        [SerializeField]
        private AnimationSequenceGroup _closeSequence;

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        public void NextExecute()
        {
            if (NextEvent != null)
            {
                NextEvent();
            }
        }

        public void OpenSequenceFinishExecute()
        {
        }

        /// <summary>
        /// MemorizeState moves on to PlayState only when this event is raised.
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
