/*
 * Holds the scene-assigned layout values, colour set and object pools that CreateStageState uses
 * to build each stage's items and buttons. It forwards button choices to the subscribed state.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    public class GameboardPanel : GamePanel
    {
        [SerializeField] Vector2 _itemsOffset;
        public Vector2 ItemsOffset { get { return _itemsOffset; } }
        /// <summary>
        /// Sets the radius of the random offset added to each item's grid cell, so
        /// Random.insideUnitCircle × RandomPosition stays within this distance.
        /// </summary>
        [SerializeField] float _randomPosition;
        public float RandomPosition { get { return _randomPosition; } }
        /// <summary>
        /// Buttons take colours in blocks of Colors.Count, with a reshuffle before each block, so
        /// no colour repeats within a block.
        /// </summary>
        [SerializeField] Color[] _colors;
        public Color[] Colors { get { return _colors; } }

        [SerializeField] ObjectsPool _itemsPool;
        public ObjectsPool ItemsPool { get { return _itemsPool; } }

        [SerializeField] ObjectsPool _buttonsPool;
        public ObjectsPool ButtonsPool { get { return _buttonsPool; } }

        public event Action<UIItem> ChooseItemEvent;

        protected void OnDisable()
        {
        }

        /// <summary>
        /// Called at the start of each stage so that the previous stage's pooled items and buttons
        /// are released and can be reused.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
            ButtonsPool.ReleaseAll();
        }

        /// <summary>
        /// Raised by a tapped numbered button and passed to the play state.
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
