/*
 * Runs the answering phase of a stage in which the player taps board items in an expected order,
 * and a line is drawn from each correct pick toward the pointer. OnEnter subscribes to the play
 * and gameboard panels and reveals every item with its primary part hidden. Each ChooseItemEvent
 * takes the next expected id from the front of the controller's Sequence and compares it with the
 * tapped item. A correct pick with ids left starts a new line that follows the pointer each frame,
 * and the next pick pins it between the two items. A wrong pick or an empty Sequence ends the
 * stage, and after the close animation the state machine moves to EndStageState.
 */
namespace Games.Game_1_2_1_12
{
    using UnityEngine;
    using System.Collections;

    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        /// <summary>
        /// Outcome of the most recent pick; Complete reads it to choose the sound and the thumb.
        /// </summary>
        private bool _isValidAnswer;
        /// <summary>
        /// Set once the stage is decided; it makes later picks return early and ends the drag loop.
        /// </summary>
        private bool _isComplete;

        /// <summary>
        /// Line sprite that currently follows the pointer, starting at the last correct item; null
        /// until the first correct pick of the stage.
        /// </summary>
        private UISprite _line;
        /// <summary>
        /// Item picked last; it becomes the fixed end of _line when the next pick pins it.
        /// </summary>
        private UIItem _prev;
        /// <summary>
        /// Handle to the running drag coroutine, kept so it can be stopped before a new one starts
        /// or when the state exits.
        /// </summary>
        private IEnumerator _updateDragRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;
            _isComplete = false;

            // Cleared so that the first pick of a stage has no segment to pin.
            _line = null;
            _prev = null;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            // Boards of size 5 or more get the alternate scale; the drag math divides by
            // CurrentScale, so both must agree.
            _gameboardPanel.SetScale(_game.StageConfig.Size >= 5);
            _gameboardPanel.Open();

            foreach (var i in _game.Items)
            {
                i.gameObject.SetActive(true);
                // The primary part stays hidden until the item is picked and its "show" animation
                // plays.
                i.IsPrimaryVisible = false;
            }

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_updateDragRoutine != null)
            {
                // The coroutine was started on the gameboard panel, so it has to be stopped there
                // as well.
                _gameboardPanel.StopCoroutine(_updateDragRoutine);
            }

            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _playPanel.Close();
            _gameboardPanel.Close();
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (_isComplete)
            {
                return;
            }

            // Disabling the collider stops the same item from being picked again and using up a
            // second id.
            selectedItem.EnableCollider = false;

            // Ids are used front to back, and one is removed on every pick, right or wrong. The
            // stage completes as soon as Sequence empties, so the _isComplete guard keeps this
            // from reading an empty list.
            var targetId = _game.Sequence[0];
            _game.Sequence.RemoveAt(0);

            _isValidAnswer = targetId == selectedItem.Id;

            selectedItem.Sprite2.color = _isValidAnswer ? _gameboardPanel.SuccessColor : _gameboardPanel.FailedColor;
            ActiveAnimation.Play(selectedItem.Primary.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

            // Pins the following line between the previous and the selected item. The sprite's
            // length runs along its local y axis, hence the -90: for a previous item at (0,0) and
            // a selection at (100,0), the angle is 0 and the rotation is -90°, which turns the
            // sprite's up axis toward +x.
            if (_line != null)
            {
                _line.transform.position = _prev.transform.position;

                var v = selectedItem.transform.position - _prev.transform.position;
                var angle = (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg);
                _line.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);

                // Height is measured in local positions because widget height is in local units;
                // the rotation above only needs a direction, so world positions do for it.
                _line.height = (int)Vector2.Distance(selectedItem.transform.localPosition, _prev.transform.localPosition);
            }

            _infoPanel.PlayClickSound(_isValidAnswer);

            // A new line is started only after a correct pick that leaves ids to match, so after a
            // wrong or final pick the segment just pinned stays as the last one.
            if (_isValidAnswer && _game.Sequence.Count > 0)
            {
                _line = _gameboardPanel.LinesPool.GetObject<UISprite>();
                _line.gameObject.SetActive(true);
                ActiveAnimation.Play(_line.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

                // The old routine must stop first, or it would keep stretching the line that was
                // just pinned.
                if (_updateDragRoutine != null)
                {
                    _gameboardPanel.StopCoroutine(_updateDragRoutine);
                }

                _updateDragRoutine = UpdateDragAsync(selectedItem, _line);
                _gameboardPanel.StartCoroutine(_updateDragRoutine);
            }

            // A wrong pick fails at once; a correct pick succeeds only when it used up the last
            // id.
            if (_game.Sequence.Count == 0 || !_isValidAnswer)
            {
                if (_isValidAnswer)
                {
                    _game.StageSuccess();
                    _isComplete = true;
                }
                else
                {
                    _game.StageFailed();
                    _isComplete = true;
                }
            }

            if (_isComplete)
            {
                // The half-second delay lets the pick's show animation and click sound play before
                // the closing steps.
                LeanTween.delayedCall(0.5f, () => Complete());
            }

            // Recorded last so that the pinning step above still sees the earlier item.
            _prev = selectedItem;
        }

        /// <summary>
        /// Each frame, maps the pointer into the gameboard panel's local space and aims and
        /// stretches the line from its start point toward it, until the stage completes or the
        /// routine is stopped.
        /// </summary>
        private IEnumerator UpdateDragAsync(UIItem selectedItem, UISprite line)
        {
            _line.transform.position = selectedItem.transform.position;

            GameObject root = NGUITools.GetRoot(selectedItem.gameObject);
            // Anchors all four sides of the gameboard panel's widget to the UI root with zero
            // insets, so the panel spans the root that the pointer mapping below scales into.
            _gameboardPanel.GetComponent<UIWidget>().SetAnchor(root, 0, 0, 0, 0);

            while (!_isComplete)
            {
                var relativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(_gameboardPanel.transform);

                // Viewport coordinates run 0..1; subtracting 0.5 centres them and multiplying by
                // the bounds gives local units. With the pointer at viewport x 0.75 and a bounds
                // width of 1000, x becomes 250, and with CurrentScale 1.25 it becomes 200.
                Vector3 position = UICamera.currentCamera.ScreenToViewportPoint((Vector3)UICamera.lastEventPosition);
                position.x = (position.x - 0.5f) * relativeWidgetBounds.size.x;
                position.y = (position.y - 0.5f) * relativeWidgetBounds.size.y;

                position /= _gameboardPanel.CurrentScale;

                Vector3 direction = position - line.transform.localPosition;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                line.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
                line.height = (int)Vector2.Distance(line.transform.localPosition, position);

                // Waits one frame between updates.
                yield return null;
            }
        }

        private void Complete()
        {
            // Cancels any tweens still running on the gameboard panel's object before the panels
            // close.
            LeanTween.cancel(_gameboardPanel.gameObject);
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            // Reached only after the close animation has finished, so the stage ends once the
            // thumb has been shown.
            StateMachine.Transit<EndStageState>();
        }
    }
}
