/*
 * Exposes the board's inspector-set item spacing and item pool, and passes item taps on as
 * ChooseItemEvent to the state that has subscribed. States subscribe on enter and unsubscribe on
 * exit.
 */
namespace Games.Game_1_2_1_3
{
    using System;
    using UnityEngine;

    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;

        [SerializeField]
        private ObjectsPool _itemsPool;

        public event Action<UIItem> ChooseItemEvent;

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

        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        /// <summary>
        /// Does nothing when no state is subscribed.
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
