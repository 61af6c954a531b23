/*
 * Play overlay with a rotatable, tinted arrow, yes and no answer buttons, a success or failure
 * thumb, and open and close sequences. Button presses and sequence ends are relayed through events
 * to whichever state subscribes.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_10 {

    public class PlayPanel : GamePanel {
        
        [SerializeField]
        private AnimationSequenceGroup _openSequence;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence;
        [SerializeField]
        private UIWidget _successThumb;
        [SerializeField]
        private UIWidget _failedThumb;
        [SerializeField]
        private UIItem _arrow;

        public event Action AnswerYesEvent;
        public event Action AnswerNoEvent;
        public event Action OpenSequenceFinishEvent;
        public event Action CloseSequenceFinishEvent;

        /// <summary>
        /// Turns the arrow -90° per direction step about the view axis, so a value of 1 gives -90°
        /// and 3 gives -270°, then tints it. With force, the arrow is shown at once; otherwise its
        /// "show" animation enables it and plays.
        /// </summary>
        public void ShowArrow(ArrowDirection dir, Color color, bool force = false) {
            _arrow.transform.localRotation = Quaternion.AngleAxis(-90*(int)dir, Vector3.forward);
            _arrow.SetSpriteColor(color);
            if (force) {
                _arrow.gameObject.SetActive(true);
            } else {
                ActiveAnimation.Play(_arrow.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            }
        }

        /// <summary>
        /// With force, the arrow hides at once; otherwise the "hide" animation plays and the arrow
        /// is disabled when it ends.
        /// </summary>
        public void HideArrow(bool force = false) {
            if (force) {
                _arrow.gameObject.SetActive(false);
            } else {
                ActiveAnimation.Play(_arrow.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
            }
        }

        /// <summary>
        /// Exactly one of the two thumbs is visible afterwards.
        /// </summary>
        public void ShowThumb(bool isSuccess) {            
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);            
        }

        public void HideThumbs() {            
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
        }

        public void PlayOpenSequence() {
            _openSequence.Play();
        }

        public void PlayCloseSequence() {
            _closeSequence.Play();
        }

        /// <summary>
        /// Each Execute method below raises its event only when it has a subscriber; otherwise the
        /// call does nothing.
        /// </summary>
        public void AnswerYesExecute() {
            if (AnswerYesEvent != null) {
                AnswerYesEvent.Invoke();
            }
        }

        public void AnswerNoExecute() {
            if (AnswerNoEvent != null) {
                AnswerNoEvent.Invoke();
            }
        }

        public void OpenSequenceFinishExecute() {
            if (OpenSequenceFinishEvent != null) {
                OpenSequenceFinishEvent.Invoke();
            }
        }

        public void CloseSequenceFinishExecute() {
            if (CloseSequenceFinishEvent != null) {
                CloseSequenceFinishEvent.Invoke();
            }
        }

    }

}
