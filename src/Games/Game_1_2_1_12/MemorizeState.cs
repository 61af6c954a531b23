using System.Collections;
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// Memorize phase: lights the path item by item, ShowTime apart, joining each to the one before
    /// with a line, and keeps the whole path shown for one more ShowTime; the Next button skips
    /// ahead. Sequence is only read here.
    /// </summary>
    public class MemorizeState : GameState
    {
        private GameController _game;

        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        private bool _isComplete;
        private IEnumerator _showPathRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");

            _game = Game as GameController;

            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.OpenSequenceFinishEvent += _memorizePanel_OpenSequenceFinishEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // Taps during memorizing are not answers; they only play the wrong-click sound.
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);

            _memorizePanel.PlayOpenSequence();

            _isComplete = false;
        }

        public override void OnExit()
        {
            base.OnExit();

            if (_showPathRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_showPathRoutine);

            // The path is drawn again by the player in PlayState.
            _gameboardPanel.LinesPool.ReleaseAll();

            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Close();

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.OpenSequenceFinishEvent -= _memorizePanel_OpenSequenceFinishEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
        }

        private IEnumerator ShowPathAsync()
        {
            UIItem prev = null;
            foreach (var id in _game.Sequence)
            {
                var item = _game.Items.Find(i => i.Id == id);
                if (prev != null)
                    DrawLine(prev, item);

                ActiveAnimation.Play(item.Primary.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                prev = item;

                yield return new WaitForSeconds(_game.StageConfig.ShowTime);
            }

            yield return new WaitForSeconds(_game.StageConfig.ShowTime);

            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        /// <summary>
        /// A line from one item to the next, as PlayState draws it: placed on the first item,
        /// turned so its height runs along the segment, as long as the segment.
        /// </summary>
        private void DrawLine(UIItem from, UIItem to)
        {
            var line = _gameboardPanel.LinesPool.GetObject<UISprite>();
            line.gameObject.SetActive(true);
            line.transform.localPosition = from.transform.localPosition;

            var v = to.transform.localPosition - from.transform.localPosition;
            var angle = (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg);
            line.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
            line.height = (int)Vector2.Distance(to.transform.localPosition, from.transform.localPosition);

            ActiveAnimation.Play(line.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem item)
        {
            _infoPanel.PlayClickSound(false);
        }

        /// <summary>
        /// The path is shown only after the open animation, so its first item is not hidden
        /// behind it.
        /// </summary>
        private void _memorizePanel_OpenSequenceFinishEvent()
        {
            if (_showPathRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_showPathRoutine);

            _showPathRoutine = ShowPathAsync();
            StateMachine.Behaviour.StartCoroutine(_showPathRoutine);
        }

        private void _memorizePanel_NextEvent()
        {
            if (!_isComplete)
            {
                _isComplete = true;
                Complete();
            }
        }

        private void Complete()
        {
            _memorizePanel.PlayCloseSequence();
        }

        private void _memorizePanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<PlayState>();
        }
    }
}
