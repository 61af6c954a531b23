/*
 * Shows a title and a description split into swipeable pages. UpdateDescription cuts the text into
 * pages, goes back to the first page, sizes the breadcrumbs and may open the swipe tutorial
 * tooltip. OnEnable hooks DragHandler to drags on the draggable widget and OnDisable unhooks it.
 * Each drag marks the swipe tutorial done and passes its delta to ProcessDrag, which turns at most
 * one page per drag event.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Games {
    public class DescriptionPanel : GamePanel {
        [SerializeField]
        UILabel         _title;
        [SerializeField]
        UILabel         _description;
        [SerializeField]
        UIWidget        _descriptionContainer;
        [SerializeField]
        protected UIWidget _draggable;
        [SerializeField]
        private UIBreadcrumbs _breadcrumbs;
        [Space]
        [SerializeField]
        float           _dragThreshold = 1f;
        [SoundGroupAttribute]
        [SerializeField]
        string          _swipeSound = "[None]";

        public event Action NextEvent;
        // PRIVATE SECTION //
        private int _currentPage;
        /// <summary>
        /// Pages from the last UpdateDescription. ProcessDrag indexes into this, so a description
        /// must be set before drags arrive.
        /// </summary>
        private string[] _descriptions;

        protected void OnEnable() {
            _currentPage = 0;
            UIEventListener.Get(_draggable.gameObject).onDrag += DragHandler;
        }

        protected void OnDisable() {
            UIEventListener.Get(_draggable.gameObject).onDrag -= DragHandler;
        }

        public void UpdateTitle(string text) {
            _title.text = text;
        }

        public void UpdateDescription(string text) {
            // Splits on "$$" and drops empty pieces, so "Intro$$$$Rules$$" gives two pages,
            // "Intro" and "Rules". The breadcrumbs show only when there is more than one page.
            _descriptions= text.Split(new[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
            _breadcrumbs.gameObject.SetActive(_descriptions.Length > 1);
            _breadcrumbs.PagesCount = _descriptions.Length;
            // A new text starts from its first page, whether or not the panel was re-enabled.
            _currentPage = 0;
            _breadcrumbs.SetPage(0);
            _description.text = _descriptions[_currentPage].Trim();
            if (_descriptions.Length>1 && !TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToReadTheFullDescription)) {
                TutorialTooltipWindow.Open(GameTutorial.SwipeLeftToReadTheFullDescription, 198, -18, TutorialTooltipWindow.CornerDirection.Bottom);
            }
        }

        private void ProcessDrag(Vector2 delta) {
            if (Mathf.Abs(delta.x) > _dragThreshold) {
                var prev = _currentPage;
                // A leftward drag (negative x) moves forward: page 0 with delta.x = -3 becomes 0 -
                // (-1) = 1. The clamp keeps the index within the pages, so a swipe past either end
                // leaves it unchanged.
                _currentPage = Mathf.Clamp(_currentPage-(int)Mathf.Sign(delta.x), 0, _descriptions.Length - 1);
                // At either end the page didn't change, so the text, animation and sound are
                // skipped.
                if (prev == _currentPage) {
                    return;
                }
                if (_breadcrumbs != null) {
                    _breadcrumbs.Page = _currentPage;
                }
                _description.text = _descriptions[_currentPage].Trim();
                ActiveAnimation.Play(_descriptionContainer.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                MasterAudio.PlaySound(_swipeSound);
            }
        }

        void DragHandler(GameObject go, Vector2 delta) {
            // Any drag, even one below the threshold, marks the swipe tutorial complete.
            if (!TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToReadTheFullDescription)) {
                TutorialSystem.CompleteTutorial(GameTutorial.SwipeLeftToReadTheFullDescription);
            }
            ProcessDrag(delta);
        }

        public void NextExecute() {
            if (NextEvent != null) NextEvent();
        }

        public void OpenSequenceFinishExecute() {
        }
    }

}
