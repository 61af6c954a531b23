/*
 * Colours a character's sprites in two groups, either at once or by tweening, and plays one
 * randomly chosen clip each time the object is enabled.
 */
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    public class CharacterItem : MonoBehaviour
    {
        [SerializeField] private UIItem _uiItem;
        [SerializeField] private UISprite[] _primarySprites;
        [SerializeField] private UISprite[] _secondarySprites;
        
        [Space]
        [SerializeField] private Animation _animation;

        [SerializeField] private string[] _clips;

        public UIItem UIItem { get { return _uiItem; } }
        
        /// <summary>
        /// When _animation is set, _clips must hold at least one name, since the index is drawn
        /// from 0 to _clips.Length - 1.
        /// </summary>
        protected void OnEnable()
        {
            if (_animation != null)
            {
                var clip = _clips[Random.Range(0, _clips.Length)];
                _animation.Play(clip);
            }
        }
        
        public void SetColors(Color primary, Color secondary)
        {
            foreach (var sprite in _primarySprites)
            {
                sprite.color = primary;
            }

            foreach (var sprite in _secondarySprites)
            {
                sprite.color = secondary;
            }
        }
        
        /// <summary>
        /// Tweened form: each sprite fades from its colour at call time to the target over time
        /// seconds.
        /// </summary>
        public void SetColors(Color primary, Color secondary, float time)
        {
            SetColors(_primarySprites, primary, time);
            SetColors(_secondarySprites, secondary, time);
        }

        private void SetColors(UISprite[] sprites, Color color, float time)
        {
            foreach (var sprite in sprites)
            {
                TweenColor(sprite, color, time);
            }
        }

        private void TweenColor(UISprite sprite, Color color, float time)
        {
            // The tween is bound to this gameObject and writes each interpolated colour back to
            // the sprite on every update.
            LeanTween.value(gameObject, sprite.color, color, time)
                .setOnUpdate((Color c) =>
                {
                    sprite.color = c;
                });
        }
    }
}
