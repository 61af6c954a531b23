/*
 * Board settings set in the Inspector: item spacing, the item and grid-cell pools, the item
 * colours, and colour and depth values for items. ReleasePools returns every pooled object of both
 * pools so that a new stage builds from scratch.
 */
using UnityEngine;

namespace Games.Game_1_2_2_10 {

    /// <summary>
    /// Plain record of an id and a grid cell; the parameterless constructor leaves all three at
    /// zero.
    /// </summary>
    public class Item {
        public int Id;
        public int X;
        public int Y;
        public Item() { }
        public Item(int id, int x, int y) {
            Id = id;
            X = x;
            Y = y;
        }
    }

    public class GameboardPanel : GamePanel {

        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool _itemsPool;
        [SerializeField]
        private ObjectsPool _gridItemsPool;
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private Color _fakeColor;        
        [SerializeField]
        private int _normalItemDepth;
        [SerializeField]
        private int _fakeItemDepth;
        
        /// <summary>
        /// Step between neighbouring cells; layouts subtract the y step per row, so rows go down.
        /// </summary>
        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        public ObjectsPool ItemsPool { get { return _itemsPool; } }
        public ObjectsPool GridItemsPool { get { return _gridItemsPool; } }
        public Color[] Colors { get { return _colors; } }
        public Color FakeColor { get { return _fakeColor; } }
        public int NormalItemDepth { get { return _normalItemDepth; } }
        public int FakeItemDepth { get { return _fakeItemDepth; } }
        public void ReleasePools() {
            ItemsPool.ReleaseAll();
            GridItemsPool.ReleaseAll();
        }

    }

}
