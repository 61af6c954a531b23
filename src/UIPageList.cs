/*
 * A horizontal pager: a drag on the draggable widget moves one page, tweening the container's
 * local x to minus page times _distance and updating the breadcrumbs. _isDragging stays set until
 * OnMoveEnd, so drags during a move are ignored. Subclasses hook OnMoveStart and OnMoveEnd.
 */
using UnityEngine;

public class UIPageList : MonoBehaviour {

	public int CurrentPage { get; private set; }

	[SerializeField]
	private float _distance;

	[SerializeField]
	private float _dragThreshold = 1f;

	[SerializeField]		
	private float _dragTime = 1f;
	
	[SerializeField]
	private UIBreadcrumbs _breadcrumbs;

	[SerializeField]
	private UIWidget _draggable;

	[SerializeField]
	private GameObject _container;

	[SerializeField, DarkTonic.MasterAudio.SoundGroup]
	private string _swipeSound = "[None]";

	protected int PageCount;

	// is dragging
	private bool _isDragging;
	public bool IsDragging {
		get {
			return _isDragging;
		}
	}

	protected virtual void Awake() {
		// Defaults to three pages; SetPageCount also writes to _breadcrumbs, so that reference
		// must be set.
		SetPageCount(3);
	}

	protected virtual void OnEnable() {
		_isDragging = false;
		SetPage(0, false);
	}

	protected virtual void Start() {
		UIEventListener.Get(_draggable.gameObject).onDrag += DragHandler;
	}
	
	public void DragHandler(GameObject go, Vector2 delta) {
		ProcessDrag(delta);
	}
	
	protected void SetPageCount(int count) {
		PageCount = count;
		_breadcrumbs.PagesCount = count;
	}
	
	private void ProcessDrag(Vector2 delta) {
		if (_isDragging)
			return;
		
		if (Mathf.Abs(delta.x) > _dragThreshold) {
			// A positive x drag goes back a page and a negative one goes forward; e.g. page 1 with
			// delta.x 5 and threshold 1 gives page 0. At an edge the clamp returns the current
			// page, so SetPage returns early, but the swipe sound still plays.
			SetPage(Mathf.Clamp(CurrentPage - (int)Mathf.Sign(delta.x), 0, PageCount - 1), true);
			DarkTonic.MasterAudio.MasterAudio.PlaySound(_swipeSound);
		}
	}
	
	public virtual void SetPage(int page, bool anim) {
		// Because of this early return, OnEnable's SetPage(0, false) does not reposition the
		// container when CurrentPage is already 0.
		if (page == CurrentPage)
			return;

		CurrentPage = Mathf.Clamp(page, 0, PageCount - 1);
		if (anim) {
			_isDragging = true;
			LeanTween.moveLocal(_container, Vector3.left * (CurrentPage * _distance), _dragTime).setOnComplete(OnMoveEnd);
			if (_breadcrumbs != null) {
				_breadcrumbs.Page = CurrentPage;
			}
			OnMoveStart();
		} else {
			_container.transform.localPosition = Vector3.left * (CurrentPage * _distance);
			if (_breadcrumbs != null) {
				_breadcrumbs.SetPage(CurrentPage);
			}
		}
	}

	protected virtual void OnMoveStart() {

	}
	
	protected virtual void OnMoveEnd() {
		_isDragging = false;
	}
}
