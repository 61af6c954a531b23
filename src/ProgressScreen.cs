/*
 * Drives a progress screen of four swipeable pages of PQ graphs. Show sets the overall progress
 * and loads graph data for the current date range; the date button cycles that range and reloads.
 * Horizontal drags move one page at a time with a tween, and a flag blocks further swipes until it
 * ends.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class ProgressScreen : BaseScreen {
    [SerializeField]
    private ProgressIndexCategory _progressCategory;

    [SerializeField]
    private ProgressCategory[] _categories;

    [SerializeField]
    private UIBreadcrumbs _breadcrumbs;

    [SerializeField]
    private Transform _container;

    [SerializeField]
    private float _distance;

    [SerializeField]
    private UIWidget _draggable;

    /// <summary>
    /// Static, so the chosen range persists across instances and across visits to the screen.
    /// </summary>
    private static DateRange _currentDateRange = DateRange.Daily;

    [Space]
    [SerializeField]
    private UIIconButton[] _dateRangeButtons;

    [SerializeField]
    private string[] _dateRangeSprites;

    /// <summary>
    /// Page index, kept in 0..3 by ProcessDrag; it sets the container offset.
    /// </summary>
    private int _currentGroup;

    private bool _isDragging;

    [SerializeField]
    private float _dragThreshold = 1;

    [SerializeField]
    private float _dragTime = 1;

    [Space]
    [SerializeField, SoundGroup]
    private string _swipeSound = "[None]";

    public override void Show() {
        base.Show();
        _progressCategory.SetProgress(GamesSystem.GetPreviousTotalAveragePQ(), GamesSystem.GetTotalAveragePQ());
        UpdateGraphs();
    }

    protected void OnEnable() {
        // Clears the flag so swiping starts unblocked each time the screen is enabled.
        _isDragging = false;
        UIEventListener.Get(_draggable.gameObject).onDrag += DragHandler;
        foreach (UIIconButton item in _dateRangeButtons) {
            UIEventListener.Get(item.gameObject).onClick += DateRangeChangeHandler;
        }
    }

    protected void OnDisable() {
        // Leaving returns to the first page, so the next Show starts there unless a page was set.
        SetPage(0);
        UIEventListener.Get(_draggable.gameObject).onDrag -= DragHandler;
        foreach (UIIconButton item in _dateRangeButtons) {
            UIEventListener.Get(item.gameObject).onClick -= DateRangeChangeHandler;
        }
    }

    public void SetPage(int page) {
        _currentGroup = page;
    }

    /// <summary>
    /// Every category is reinitialised with the same data before the container jumps straight to
    /// the page, without a tween.
    /// </summary>
    private void ShowGroupPage(int group, Dictionary<int, PQModel> data) {
        _progressCategory.Init();
        for (int i = 0; i < _categories.Length; i++) {
            _categories[i].Init(data, _currentDateRange);
        }
        _currentGroup = group;
        // The container moves left one _distance per page, e.g. page 2 with distance 800 puts it
        // at x = -1600.
        _container.transform.localPosition = Vector3.left * _currentGroup * _distance;
        _breadcrumbs.SetPage(_currentGroup);

        if(_currentGroup == 0) {
            _progressCategory.OnMainPageShow();
        }
    }

    /// <summary>
    /// Each range asks PQSystem for a different count: 6 daily, 42 weekly, 180 monthly.
    /// </summary>
    private void UpdateGraphs() {
        switch (_currentDateRange) {
            case DateRange.Daily:
                ShowGroupPage(_currentGroup,PQSystem.GetRange(6,false, DateRange.Daily));
                break;

            case DateRange.Weekly:
                ShowGroupPage(_currentGroup,PQSystem.GetRange(42,false, DateRange.Weekly));
                break;

            case DateRange.Monthly:
                ShowGroupPage(_currentGroup, PQSystem.GetRange(180, false, DateRange.Monthly));
                break;
        }
    }

    private void ProcessDrag(Vector2 delta) {
        if (_isDragging) {
            return;
        }

        if (Mathf.Abs(delta.x) > _dragThreshold) {
            var oldGroup = _currentGroup;
            // A rightward drag (positive x) goes back one page and a leftward drag goes forward
            // one. E.g. at page 0 a rightward drag gives -1, clamped to 0, which equals the old
            // page, so nothing moves.
            _currentGroup = Mathf.Clamp(_currentGroup - (int)Mathf.Sign(delta.x), 0, 3);

            if (oldGroup == _currentGroup) {
                return;
            }

            // Set before the tween starts and cleared in its completion callback, so one drag
            // gesture advances at most one page.
            _isDragging = true;
            if (_breadcrumbs != null) {
                _breadcrumbs.Page = _currentGroup;
            }

            LeanTween.moveLocal(_container.gameObject, Vector3.left * _currentGroup * _distance, _dragTime).setOnComplete(() => { _isDragging = false; });

            MasterAudio.PlaySound(_swipeSound);
        }
    }

    private void DragHandler(GameObject go, Vector2 delta) {
        ProcessDrag(delta);
    }

    private void DateRangeChangeHandler(GameObject go) {
        // Cycles through integer values 0, 1, 2 and wraps, e.g. 2 becomes 0. _dateRangeSprites
        // needs an entry for each of these values.
        _currentDateRange = (DateRange)(((int)_currentDateRange + 1) % 3);
        foreach (UIIconButton item in _dateRangeButtons) {
            item.SetSprite(_dateRangeSprites[(int)_currentDateRange]);
        }
        UpdateGraphs();
    }

    public void ShareExecute() {
        ShareIntent.ShareGame();
    }
}
