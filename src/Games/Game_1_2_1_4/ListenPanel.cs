/*
 * Exposes the listening screen's layout values and its two animations. It turns the Next button
 * and the animation-finished callbacks into events that ListenState subscribes to.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class ListenPanel : GamePanel
    {
        // указывает позицию гейм борда
        [SerializeField] Vector3 _gameboardPosition;
        public Vector3 GameboardPosition { get { return _gameboardPosition; } }

        [SerializeField] AnimationSequenceGroup _openSequence;
        [SerializeField] AnimationSequenceGroup _closeSequence;

        [SerializeField] float _demoPlayDelay = 1f;
        public float DemoPlayDelay { get { return _demoPlayDelay; } }

        public event Action NextEvent;
        public event Action OpenSequenceFinishEvent;
        public event Action CloseSequenceFinishEvent;

        /// <summary>
        /// When the close animation ends, CloseSequenceFinishExecute fires, and ListenState uses
        /// that to move on to playing.
        /// </summary>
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
            // Each Execute method checks for subscribers first, because raising an event with none
            // would throw NullReferenceException.
            if (NextEvent != null)
            {
                NextEvent();
            }
        }

        public void OpenSequenceFinishExecute()
        {
            if (OpenSequenceFinishEvent != null)
            {
                OpenSequenceFinishEvent();
            }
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
