/*
 * Batches PlayerPrefs writes into occasional disk saves. Any change sets a flag through IsChange,
 * which creates the saver object on first use, and LateUpdate saves at most once per SAVE_DELAY
 * seconds.
 */
using UnityEngine;

namespace Game.ParamSystem
{
    /// <summary>
    /// Предотвращяет частое обращение к жесткому диску, оптимизирует сохранение данных
    /// </summary>
    public class PlayerPrefsSaver : MonoBehaviour
    {
        private const float SAVE_DELAY = 3f;

        private static PlayerPrefsSaver _saver;

        private bool _isChange = false;
        private float _saveDelay = 0f;

        public static bool IsChange
        {
            set
            {
                if (_saver == null)
                {
                    var go = new GameObject();
                    go.name = "PlayerPrefsSaver";
                    _saver = go.AddComponent<PlayerPrefsSaver>();
                }

                _saver._isChange = true;
            }
        }

        private void LateUpdate()
        {
            // A change at time 1 saves at once and blocks saving until 4; a change at 2 stays
            // flagged and is saved at 4.
            if(_isChange && _saveDelay < Time.time)
            {
                PlayerPrefs.Save();
                _isChange = false;
                _saveDelay = Time.time + SAVE_DELAY;
            }
        }

        private void Awake()
        {            
            if (_saver == null)
            {
                _saver = this;
            }
            else
            {
                // Only the first instance is kept; any extra components are destroyed.
                if (this != _saver)
                    Destroy(this);
            }
        }
    }
}
