/*
 * Exposes the board's cell spacing, its item pool and the player and enemy sprites, and raises
 * ChooseItemEvent when a cell is tapped.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_1_11
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool _itemsPool;
        [SerializeField]
        private UISprite _player;
        [SerializeField] 
        private UISprite _enemy;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        public UISprite Player
        {
            get { return _player; }
        }

        public UISprite Enemy
        {
            get { return _enemy; }
        }

        protected void OnDisable()
        {
        }

        /// <summary>
        /// Only the item pool is released, while the player and enemy sprites are serialized
        /// references that stay as they are.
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
