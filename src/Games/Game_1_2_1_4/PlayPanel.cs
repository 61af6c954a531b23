/*
 * Provides the answering screen's gameboard position and animations, and the success or failure
 * thumb. It turns the speaker button and the animation-finished callbacks into events for
 * PlayState.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class PlayPanel : GamePanel
    {
        // указывает позицию гейм борда
        [SerializeField] Vector3 _gameboardPosition;
        public Vector3 GameboardPosition { get { return _gameboardPosition; } }

        [SerializeField] AnimationSequenceGroup _openSequence;
        [SerializeField] AnimationSequenceGroup _closeSequence;

        [SerializeField] UIWidget _successThumb;
        [SerializeField] UIWidget _failedThumb;

        public event Action SpeakerClickEvent;
        public event Action OpenSequenceFinishEvent;
        public event Action CloseSequenceFinishEvent;

        /// <summary>
        /// Exactly one thumb becomes visible. PlayState calls HideThumbs on entry so that neither
        /// thumb shows until the stage is decided.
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

        /// <summary>
        /// When the close animation ends, CloseSequenceFinishExecute fires, and PlayState uses that
        /// to move to EndStageState.
        /// </summary>
        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        /// <summary>
        /// Raises the speaker event only when a handler is attached; raising it with none would
        /// throw NullReferenceException.
        /// </summary>
        public void SpeakerClickExecute()
        {
            if (SpeakerClickEvent != null)
            {
                SpeakerClickEvent();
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
