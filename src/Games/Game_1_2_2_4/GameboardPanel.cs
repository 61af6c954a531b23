/*
 * Exposes the inspector-set grid spacing, textures, primary and secondary mask materials, colours
 * and item pool to other code. It forwards item picks to ChooseItemEvent subscribers.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_4
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private Texture2D[] _textures;
        [SerializeField]
        private Material[] _primaryMasks;
        [SerializeField]
        private Material[] _secondaryMasks;
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private ObjectsPool _itemsPool;

        public event Action<UIItem> ChooseItemEvent;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public Texture2D[] Textures
        {
            get { return _textures; }
        }

        public Material[] PrimaryMasks
        {
            get { return _primaryMasks; }
        }

        public Material[] SecondaryMasks
        {
            get { return _secondaryMasks; }
        }

        public Color[] Colors
        {
            get { return _colors; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        /// <summary>
        /// Returns every item that was taken from ItemsPool.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        public void ChooseItemExecute(UIItem item)
        {
            // With no subscribers, the null-conditional call does nothing.
            ChooseItemEvent?.Invoke(item);
        }

        public void OpenSequenceFinishExecute()
        {            
        }
    }
}
