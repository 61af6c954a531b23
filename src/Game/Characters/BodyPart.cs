namespace Game.Characters
{
    using UnityEngine;

    /// <summary>
    /// One slot of the character (head, torso or legs); shows the named part in the man's or the
    /// woman's version, e.g. "m_head_03".
    /// </summary>
    public class BodyPart : MonoBehaviour {
        [SerializeField]
        private UISprite _sprite;

        public void Set(string partName, bool isMan) {
            this._sprite.spriteName = (isMan ? "m_" : "w_") + partName;
        }
    }
}
