/*
 * Gives the states the board's cell spacing and item pool, and forwards item choices to whichever
 * state is subscribed.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_6
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool _itemsPool;

        public event Action<UIItem> ChooseItemEvent;

        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        public ObjectsPool ItemsPool { get { return _itemsPool; } }

        protected void OnDisable()
        {
        }

        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        public void ChooseItemExecute(UIItem item)
        {
            // Does nothing when no handler is attached. MemorizeState and PlayState attach on
            // enter and detach on exit.
            if (ChooseItemEvent != null)
                ChooseItemEvent(item);
        }

        public void OpenSequenceFinishExecute()
        {
        }
    }
}
