/*
 * Lays out 16 puzzle icons from a pool in a centered grid, dims unsolved ones, and re-raises item
 * clicks as ClickEvent. Init rebuilds the whole set. After the component is disabled, Init must be
 * called again to fill the grid, since OnDisable drops the handlers and the item list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleGroup : MonoBehaviour
{
    public event Action<UIIconButton> ClickEvent;

    [SerializeField] private Vector2 _itemsOffset;
    [SerializeField] private ObjectsPool _pool;
    [SerializeField] private AnimationSequence _sequence;
    /// <summary>
    /// _columns must be at least 1, because Init divides by it.
    /// </summary>
    [SerializeField] private int _columns = 1;
    [SerializeField] private int _rows = 1;
    private const int PuzzlesCount = 16;

    private List<UIIconButton> _items = new List<UIIconButton>();

    public List<UIIconButton> Items
    {
        get { return _items; }
    }

    public void Init()
    {
        // Handlers come off before the list is cleared and the items released, so reused pool
        // objects do not carry a second handler.
        Unsubscribe();
        _items.Clear();
        _pool.ReleaseAll();

        // Half the grid span centers it on the origin: 4 columns at offset 100 give xOffset 150
        // and x positions -150, -50, 50, 150.
        float xOffset = (_columns - 1) * _itemsOffset.x * 0.5f;
        float yOffset = (_rows - 1) * _itemsOffset.y * 0.5f;

        for (int i = 0; i < PuzzlesCount; i++)
        {
            int puzzle = i + 1;

            int column = i % _columns;
            // Items fill left to right, then downward; index 5 with 4 columns is column 1, row 1.
            int row = (i - column) / _columns;

            // Puzzle numbers 1 to 16 are cast directly to GamePuzzle.
            bool isComplete = PuzzlesSystem.IsPuzzleComplete((GamePuzzle) puzzle);

            var item = _pool.GetObject<UIIconButton>(active: false);
            item.transform.localPosition = new Vector3(column * _itemsOffset.x - xOffset,
                -row * _itemsOffset.y + yOffset);
            item.Id = "Puzzle_" + puzzle;
            item.SetSprite(item.Id);
            // Unsolved items keep their label and a dark tint; solved ones show the sprite in full
            // color.
            item.Label.gameObject.SetActive(!isComplete);
            item.Sprite.color = isComplete ? Color.white : new Color(0.2f, 0.2f, 0.2f);
            item.gameObject.SetActive(true);
            UIEventListener.Get(item.gameObject).onClick += ItemClickHandler;
            _items.Add(item);
        }

        _sequence.Play();
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
        Unsubscribe();
        _items.Clear();
    }

    private void Unsubscribe()
    {
        foreach (var item in _items)
        {
            UIEventListener.Get(item.gameObject).onClick -= ItemClickHandler;
        }
    }

    private void ItemClickHandler(GameObject go)
    {
        var item = go.GetComponent<UIIconButton>();
        // Raised only when something subscribes; the item is null if the clicked object has no
        // UIIconButton.
        if (ClickEvent != null)
        {
            ClickEvent(item);
        }
    }
}
