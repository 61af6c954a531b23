/*
 * Board panel holding the cell spacing and two object pools; a chosen board item is passed on
 * through ChooseItemEvent.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    public class GameboardPanel : GamePanel
    {
        public event Action<UIItem> ChooseItemEvent;
        
        [SerializeField] private Vector2 _itemsOffset;
        [SerializeField] private ObjectsPool _owlsPool;
        [SerializeField] private ObjectsPool _catsPool;

        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        public ObjectsPool OwlsPool { get { return _owlsPool; } }
        public ObjectsPool CatsPool { get { return _catsPool; } }
            
        /// <summary>
        /// Returns every object of both pools.
        /// </summary>
        public void ReleasePools()
        {
            OwlsPool.ReleaseAll();
            CatsPool.ReleaseAll();
        }
        
        /// <summary>
        /// With no subscriber the call does nothing.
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
