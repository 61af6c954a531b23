/*
 * Exposes the board spacing, the sprite names from which one item each is created, and the item
 * pool. It passes chosen items on through ChooseItemEvent.
 */
using UnityEngine;
using System;

namespace Games.Game_1_2_1_7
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

        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        public string[] Sprites { get { return _sprites; } }
        public ObjectsPool ItemsPool { get { return _itemsPool; } }

        public void ReleasePools()
        {
            // Returns every pooled item. CreateStageState calls this before building a new board.
            ItemsPool.ReleaseAll();
        }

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
