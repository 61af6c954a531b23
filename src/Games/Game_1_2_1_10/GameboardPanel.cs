/*
 * Provides the board's cell spacing and item pool, and turns item taps into ChooseItemEvent for
 * PlayState.
 */
using UnityEngine;

namespace Games.Game_1_2_1_10
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool _itemsPool;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        protected void OnDisable()
        {
        }

        /// <summary>
        /// CreateStageState calls this before placing the items of a new stage.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }
        
        public event System.Action<UIItem> ChooseItemEvent;

        /// <summary>
        /// Raises ChooseItemEvent only when a handler is subscribed.
        /// </summary>
        public void ChooseItemExecute(UIItem item)
        {
            if (ChooseItemEvent != null)
                ChooseItemEvent(item);
        }

        public void OpenSequenceFinishExecute()
        {
        }
    }
}
