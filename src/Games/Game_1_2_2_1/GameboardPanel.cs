/*
 * Board view with an aircraft sprite and a background sprite. The aircraft is turned to one of
 * four directions, the background is tinted to mark normal or reverse mode, and both are shown
 * with their "show" animations. Taps on items reach PlayState through ChooseItemExecute and
 * ChooseItemEvent.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_1 {

    public class GameboardPanel : GamePanel {

        [SerializeField]
        private UISprite _aircraft;
        [SerializeField]
        private UISprite _back;
        [SerializeField]
        private Color[] _colors;

        public event Action<UIItem> ChooseItemEvent;

        public Color[] Colors { get { return _colors; } }

        public void ShowItems() {
            ActiveAnimation.Play(_aircraft.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            ActiveAnimation.Play(_back.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        }

        /// <summary>
        /// Left is the sprite as authored. Right mirrors it horizontally, Up rotates it -90° about
        /// the view axis, and Down rotates it 90° and flips it vertically. A value outside the four
        /// cases leaves no rotation and no flip.
        /// </summary>
        public void AircraftDirection(ItemDirection direction) {
            Quaternion rotation = Quaternion.identity;
            UIBasicSprite.Flip flip = UIBasicSprite.Flip.Nothing;
            switch (direction) {
                case ItemDirection.Up:
                    rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    flip = UIBasicSprite.Flip.Nothing;
                    break;
                case ItemDirection.Right:
                    rotation = Quaternion.AngleAxis(0, Vector3.forward);
                    flip = UIBasicSprite.Flip.Horizontally;
                    break;
                case ItemDirection.Down:
                    rotation = Quaternion.AngleAxis(90, Vector3.forward);
                    flip = UIBasicSprite.Flip.Vertically;
                    break;
                case ItemDirection.Left:
                    rotation = Quaternion.AngleAxis(0, Vector3.forward);
                    flip = UIBasicSprite.Flip.Nothing;
                    break;
            }
            _aircraft.transform.localRotation = rotation;
            _aircraft.flip = flip;
        }

        public void SetBackColor(bool reverse) {
            // _colors needs at least two entries: index 0 for normal mode and index 1 for reverse
            // mode.
            _back.color = reverse ? _colors[1] : _colors[0];
        }

        public void ChooseItemExecute(UIItem item) {
            // With no subscriber, as after PlayState has exited, a tap is ignored.
            if (ChooseItemEvent != null) {
                ChooseItemEvent.Invoke(item);
            }
        }

        public void OpenSequenceFinishExecute() {}

    }

}
