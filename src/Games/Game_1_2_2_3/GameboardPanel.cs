/*
 * Exposes the grid spacing, sprite names and item pool that CreateStageState builds the board
 * from, and forwards item picks to ChooseItemEvent subscribers.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_3
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private string[] _sprites;
        [SerializeField]
        private ObjectsPool _itemsPool;

        public event Action<UIItem> ChooseItemEvent;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public string[] Sprites
        {
            get { return _sprites; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        /// <summary>
        /// Called before each board is built, so the pool's items are returned first.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        public void ChooseItemExecute(UIItem item)
        {
            ChooseItemEvent?.Invoke(item);
        }

        public void OpenSequenceFinishExecute()
        {            
        }
    }
}
