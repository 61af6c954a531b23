/*
 * Exposes the board's inspector-set item spacing, colour palette and item pool, and passes item
 * taps on as ChooseItemEvent. The memorize and play states subscribe in OnEnter and unsubscribe in
 * OnExit, so only the active state's handler reacts to a tap.
 */
namespace Games.Game_1_2_1_2
{
    using System;
    using UnityEngine;

    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;

        [SerializeField]
        private Color[] _colors;

        [SerializeField]
        private ObjectsPool _itemsPool;

        public event Action<UIItem> ChooseItemEvent;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public Color[] Colors
        {
            get { return _colors; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        protected void OnDisable()
        {
        }

        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        /// <summary>
        /// Raises ChooseItemEvent for the tapped item; does nothing when no state is subscribed.
        /// </summary>
        public void ChooseItemExecute(UIItem item)
        {
            if (ChooseItemEvent != null)
            {
                ChooseItemEvent(item);
            }
        }

        public void OpenSequenceFinishExecute()
        {
        }
    }
}
