using System;
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// Board of the path game: the items and the lines between them, the tap colours and two
    /// scales, the alternate one for boards of 5 or more; forwards item taps as ChooseItemEvent.
    /// </summary>
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset;
        [SerializeField]
        private ObjectsPool _itemsPool;
        [SerializeField]
        private ObjectsPool _linesPool;
        [SerializeField]
        private Color _successColor;
        [SerializeField]
        private Color _failedColor;
        [SerializeField]
        private float _scale = 1f;
        [SerializeField]
        private float _alternateScale = 1f;

        private float _currentScale = 1f;

        public event Action<UIItem> ChooseItemEvent;

        public Vector2 ItemsOffset
        {
            get { return _itemsOffset; }
        }

        public ObjectsPool ItemsPool
        {
            get { return _itemsPool; }
        }

        public ObjectsPool LinesPool
        {
            get { return _linesPool; }
        }

        public Color SuccessColor
        {
            get { return _successColor; }
        }

        public Color FailedColor
        {
            get { return _failedColor; }
        }

        /// <summary>
        /// The scale set by SetScale.
        /// </summary>
        public float CurrentScale
        {
            get { return _currentScale; }
        }

        public void SetScale(bool alternate)
        {
            _currentScale = alternate ? _alternateScale : _scale;
            transform.localScale = new Vector3(_currentScale, _currentScale, 1f);
        }

        /// <summary>
        /// Returns the items and the lines drawn in the last stage to their pools.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
            LinesPool.ReleaseAll();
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
