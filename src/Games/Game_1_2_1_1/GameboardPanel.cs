/*
 * Holds the board's item spacing and the pools for items, backpanes and question markers that the
 * stage states take objects from.
 */
using UnityEngine;

namespace Games.Game_1_2_1_1
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool[] _itemsPools;
        [SerializeField]
        private ObjectsPool _backpanesPool;
        [SerializeField] 
        private ObjectsPool _questionsPool;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public ObjectsPool[] ItemsPools
        {
            get { return _itemsPools; }
        }

        public ObjectsPool BackpanesPool
        {
            get { return _backpanesPool; }
        }
        
        public ObjectsPool QuestionsPool
        {
            get { return _questionsPool; }
        }

        /// <summary>
        /// Calls ReleaseAll on every item pool and on the backpane and question pools, and
        /// CreateStageState calls it before building a new board.
        /// </summary>
        public void ReleasePools()
        {
            for (int i = 0; i < ItemsPools.Length; i++)
                ItemsPools[i].ReleaseAll();
            
            BackpanesPool.ReleaseAll();
            QuestionsPool.ReleaseAll();
        }
    }
}
