/*
 * Provides the memorising screen's open and close animations. It raises events for the Next button
 * and for the end of the close animation, while the end of the open animation raises nothing.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    public class MemorizePanel : GamePanel
    {
        [SerializeField] AnimationSequenceGroup _openSequence;
        [SerializeField] AnimationSequenceGroup _closeSequence;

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
        /// Raises the event only when a handler is attached; raising it with none would throw
        /// NullReferenceException.
        /// </summary>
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

        public void CloseSequenceFinishExecute()
        {
            if (CloseSequenceFinishEvent != null)
            {
                CloseSequenceFinishEvent();
            }
        }
    }
}
