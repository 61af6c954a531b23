/*
 * Holds the board's stacking distance, one arrow per button index and one item pool per item kind,
 * and can return all pooled items at once.
 */
using UnityEngine;

namespace Games.Game_1_2_2_11
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField] private float _itemsOffset;
        [SerializeField] private Transform[] _arrows;
        [SerializeField] private ObjectsPool[] _itemsPools;
        
        public float ItemsOffset { get { return _itemsOffset; } }
        public Transform[] Arrows { get { return _arrows; } }
        public ObjectsPool[] ItemsPools { get { return _itemsPools; } }

        public void ReleasePools()
        {
            for (var i = 0; i < ItemsPools.Length; i++)
            {
                ItemsPools[i].ReleaseAll();
            }
        }
    }
}
