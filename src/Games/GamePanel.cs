using UnityEngine;

namespace Games
{
    /// <summary>
    /// A panel of a game's canvas, shown and hidden by the states.
    /// </summary>
    public class GamePanel : MonoBehaviour
    {
        /// <summary>
        /// Shows the panel at once, with every collider below it taking taps again: the states
        /// disable the colliders of tapped items, and pools hand the same items back next stage.
        /// </summary>
        public virtual void Open()
        {
            gameObject.SetActive(true);
            foreach (var collider in GetComponentsInChildren<BoxCollider>(true))
                collider.enabled = true;
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
