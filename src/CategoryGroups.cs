/*
 * Shows pages of game buttons for one GameKind side by side and moves between them with horizontal
 * drags. Awake collects every child CategoryButtonsGroup. Open fills each group with the kind's
 * games, spaces the groups _distance apart and subscribes to their events, and drags on _draggable
 * also reach ProcessDrag. A large enough drag moves one page, tweens the container, moves the
 * breadcrumbs, raises SwitchGroupEvent and plays the swipe sound, and later drags are ignored
 * until the tween ends. A clicked icon starts training if the game is available, opens the Puzzles
 * screen for the configured puzzle game, or else opens the purchase window.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CategoryGroups : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private GameKind _kind;
	[SerializeField]
	private Transform _container;
	[SerializeField]
	private AnimationSequenceGroup _sequenceGroup;
	[SerializeField]
	private float _distance;
	[SerializeField]
	private UIBreadcrumbs _breadcrumbs; 
	[SerializeField]
	private UIWidget _draggable;
	[SerializeField]
	private float _dragThreshold = 1f;
	[SerializeField]
	private float _dragTime = 1f;

	[SerializeField]
	[SoundGroup]
	string _swipeSound = "[None]";	
	
	private int _currentGroup;
	private CategoryButtonsGroup[] _groups;
	private bool _isDragging;
	#endregion

	#region Properties
	public event System.Action SwitchGroupEvent;
	public GameKind Kind { get { return _kind; } }
	#endregion

	#region MonoBehaviour methods
	protected void Awake()
	{
		_groups = transform.GetComponentsInChildren<CategoryButtonsGroup>();
		_currentGroup = 0;
		// The breadcrumbs show two active markers whatever number of groups was found.
		_breadcrumbs.PagesCount = 2;
	}

	protected void OnEnable()
	{
		_isDragging = false;
		UIEventListener.Get(_draggable.gameObject).onDrag += DragHandler;
	}

	protected void OnDisable()
	{
		UIEventListener.Get(_draggable.gameObject).onDrag -= DragHandler;
		Unsubscribe();
	}
	#endregion

	#region PublicMethods
	public void ResetPage()
	{
		_currentGroup = 0;
		_breadcrumbs.SetPage(_currentGroup);
		_container.transform.localPosition = Vector3.zero;
	}

	public void Open(bool playSequence = true)
	{
		gameObject.SetActive(true);
		// Removes handlers added by an earlier Open, so each group event reaches these handlers
		// once.
		Unsubscribe();
		for (int i = 0; i < _groups.Length; i++)
		{
			_groups[i].Init(Kind);
			_groups[i].transform.localPosition = Vector3.right * i * _distance;
			_groups[i].ClickEvent += CategoryGroups_ClickEvent;
			_groups[i].DraggedEvent += CategoryGroups_DraggedEvent;
		}
		if (playSequence)
			PlaySequence();
	}

	public void PlaySequence()
	{
		if (_sequenceGroup != null)
		{
			_sequenceGroup.Play();
		}
	}
	#endregion

	#region Private methods
	private void Unsubscribe()
	{
		for (int i = 0; i < _groups.Length; i++)
		{
			_groups[i].ClickEvent -= CategoryGroups_ClickEvent;
			_groups[i].DraggedEvent -= CategoryGroups_DraggedEvent;
		}
	}

	private void ProcessDrag(Vector2 delta)
	{
		if (_isDragging)
			return;
		if (Mathf.Abs(delta.x) > _dragThreshold)
		{
			var oldGroup = _currentGroup;
			// A rightward drag (positive x) goes back a page and a leftward one goes forward; e.g.
			// page 0 with delta.x 5 gives -1, which clamps to 0, so the method returns without
			// moving.
			_currentGroup = Mathf.Clamp(_currentGroup - (int)Mathf.Sign(delta.x), 0, _groups.Length - 1);
			if (oldGroup == _currentGroup)
				return;
			_isDragging = true;
			if (_breadcrumbs != null)
				_breadcrumbs.Page = _currentGroup;
			// Group i sits at i * _distance, so shifting the container left by the same amount
			// brings the chosen group to the origin; the completion callback lifts the drag lock.
			LeanTween.moveLocal(_container.gameObject, Vector3.left * (_currentGroup * _distance), _dragTime).setOnComplete(() => _isDragging = false);
			if (SwitchGroupEvent != null)
				SwitchGroupEvent();
			MasterAudio.PlaySound(_swipeSound);
		}
	}
	#endregion

	#region Events
	private void CategoryGroups_ClickEvent(UIIconButton item)
	{
		var isPuzzles = GamesSystem.GamesConfig.PuzzleGame == item.Id;
		var isAvailable = GamesSystem.IsGameAvailable(item.Id);
		if (isAvailable)
		{
			GameScreen.StartGame(item.Id, GameType.Training);
		}
		else if (isPuzzles)
		{
			UI.ShowScreen("Puzzles");
		}
		else
		{
			PurchaseGameWindow.Open(item.Id, GameType.Training);
		}
	}

	private void CategoryGroups_DraggedEvent(Vector2 delta)
	{
		ProcessDrag(delta);
	}
	#endregion

	#region Drag
	private void DragHandler(GameObject go, Vector2 delta)
	{
		ProcessDrag(delta);
	}
	#endregion

	#region Popups
	public void ShowLibraryPopupExecute()
	{
		PopupWindow.Open(string.Empty, Localization.Get(Kind + "_Description"));
	}
	#endregion
}
