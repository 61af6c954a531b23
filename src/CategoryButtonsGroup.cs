/*
 * Lays out one page of game icon buttons in a grid centred on this object and passes their clicks
 * and drags on to listeners. Init drops the previous buttons and pool contents and asks
 * GamesSystem for a slice of games of one kind. It then places each pooled UIIconButton row by row
 * and tints its second sprite by availability. Each button's UIEventListener callbacks go through
 * private handlers that raise ClickEvent with the button and DraggedEvent with the drag delta.
 * _items remembers the subscribed buttons so Unsubscribe can detach them before the next Init or
 * on disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CategoryButtonsGroup : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private Vector2 _itemsOffset;
	[SerializeField]
	private ObjectsPool _pool;
	[SerializeField]
	[Space]
	private int _gamesStart;
	[SerializeField]
	private int _gamesCount;
	[SerializeField]
	private int _columns = 1;
	[SerializeField]
	private int _rows = 1;
	[SerializeField]
	private Color _normalColor;
	[SerializeField]
	private Color _inactiveColor;

	private List<UIIconButton> _items = new List<UIIconButton>();
	#endregion

	#region Properties
	public event System.Action<UIIconButton> ClickEvent;
	public event System.Action<Vector2> DraggedEvent;
	#endregion

	#region Public methods
	public void Init(GameKind gameKind)
	{
		// Must run before _items is cleared, because Unsubscribe walks that list to find the
		// buttons to detach.
		Unsubscribe();
		_items.Clear();
		_pool.ReleaseAll();
		// Half the grid span, subtracted so the grid centres on this object; e.g. 3 columns at
		// offset 100 gives 100, so the columns sit at x -100, 0 and 100.
		var halfWidth = (_columns - 1) * _itemsOffset.x * 0.5f;
		var halfHeight = (_rows - 1) * _itemsOffset.y * 0.5f;
		var list = GamesSystem.GetGamesByKind(gameKind, _gamesStart, _gamesCount);
		for (int i = 0; i < list.Count; i++)
		{
			var x = i % _columns;
			var y = (i - x) / _columns;
			var isAvailable = GamesSystem.IsGameAvailable(list[i].Name);
			var item = _pool.GetObject<UIIconButton>();
			item.transform.localPosition = new Vector3(x * _itemsOffset.x - halfWidth, -y * _itemsOffset.y + halfHeight);
			item.Id = list[i].Name;
			item.SetSprite(list[i].Name);
			item.Sprite2.color = isAvailable ? _normalColor : _inactiveColor;
			item.gameObject.SetActive(true);
			UIEventListener.Get(item.gameObject).onClick += ItemClickHandler;
			UIEventListener.Get(item.gameObject).onDrag += ItemDragHandler;
			_items.Add(item);
		}
	}
	#endregion

	#region MonoBehaviour methods
	protected void OnEnable()
	{
	}

	protected void OnDisable()
	{
		Unsubscribe();
		_items.Clear();
	}
	#endregion

	#region Private methods
	private void Unsubscribe()
	{
		foreach (var item in _items)
		{
			UIEventListener.Get(item.gameObject).onClick -= ItemClickHandler;
			UIEventListener.Get(item.gameObject).onDrag -= ItemDragHandler;
		}
	}

	private void ItemClickHandler(GameObject go)
	{
		if (ClickEvent != null)
			ClickEvent(go.GetComponent<UIIconButton>());
	}

	private void ItemDragHandler(GameObject go, Vector2 delta)
	{
		if (DraggedEvent != null)
			DraggedEvent(delta);
	}
	#endregion
}
