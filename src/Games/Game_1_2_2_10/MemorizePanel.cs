/*
 * Memorize overlay that plays its open and close animation sequences and relays Next presses and
 * the close sequence's end to subscribers. MemorizeState uses the first to end memorizing early
 * and the second to move to PlayState.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_10 {

    public class MemorizePanel : GamePanel {

        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;

        public event Action NextEvent;
        public event Action CloseSequenceFinishEvent;

        public void PlayCloseSequence() {
            _closeSequence.Play();
        }

        public void PlayOpenSequence() {
            _openSequence.Play();
        }

        public void NextExecute() {
            // Without subscribers, the call does nothing.
            if (NextEvent != null) {
                NextEvent.Invoke();
            }
        }

        public void OpenSequenceFinishExecute() {}

        public void CloseSequenceFinishExecute() {
            if (CloseSequenceFinishEvent != null) {
                CloseSequenceFinishEvent.Invoke();
            }
        }

    }

}
