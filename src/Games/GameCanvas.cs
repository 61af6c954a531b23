using UnityEngine;

namespace Games
{
    /// <summary>
    /// Holds a game's panels, shown or not.
    /// </summary>
    public class GameCanvas : MonoBehaviour
    {
        public T GetPanel<T>() where T : GamePanel
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
