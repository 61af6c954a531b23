/*
 * Plays the memorize panel's open and close animation groups and raises NextEvent and
 * CloseSequenceFinishEvent when their Execute methods are called. There is no open-finish event
 * here, so OpenSequenceFinishExecute raises nothing.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_7
{
    public class MemorizePanel : GamePanel
    {
        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;

        public event Action NextEvent;
        public event Action CloseSequenceFinishEvent;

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
                NextEvent();
        }

        public void OpenSequenceFinishExecute()
        {
        }

        /// <summary>
        /// MemorizeState waits on this event before moving back to CreateStageState.
        /// </summary>
        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
                CloseSequenceFinishEvent();
        }
    }
}
