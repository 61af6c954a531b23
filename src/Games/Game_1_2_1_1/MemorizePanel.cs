/*
 * Wraps the memorize screen's open and close animations and turns UI callbacks into events:
 * NextExecute raises NextEvent and CloseSequenceFinishExecute raises CloseSequenceFinishEvent, and
 * MemorizeState uses both to leave the memorize phase.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_1_1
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

        /// <summary>
        /// Raises NextEvent only when a handler is subscribed.
        /// </summary>
        public void NextExecute()
        {
            if (NextEvent != null)
                NextEvent();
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
