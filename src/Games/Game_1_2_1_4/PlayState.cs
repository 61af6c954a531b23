/*
 * Runs the answering phase, where the player must tap the buttons in the order of the stage's note
 * sequence. When the opening animation ends, the sequence plays automatically, and the speaker
 * button replays it. Each tap consumes the next expected note. A mismatch fails the stage
 * immediately, and using up the whole sequence succeeds. The result is shown after half a second,
 * and the end of the close animation moves the game to EndStageState.
 */
using UnityEngine;
using Random = UnityEngine.Random;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class PlayState : GameState
    {
        GameController _game;

        PlayPanel _playPanel;
        GameboardPanel _gameboardPanel;

        bool _isValidAnswer;
        bool _isComplete;

        public PlayState()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;

            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.SpeakerClickEvent += _playPanel_SpeakerClickEvent;
            _playPanel.OpenSequenceFinishEvent += _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ItemClickEvent += _gameboardPanel_ItemClickEvent;
            // Moves the shared gameboard from the listening layout to the answering layout.
            _gameboardPanel.transform.localPosition = _playPanel.GameboardPosition;
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
            {
                item.gameObject.SetActive(true);
            }

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            _playPanel.SpeakerClickEvent -= _playPanel_SpeakerClickEvent;
            _playPanel.OpenSequenceFinishEvent -= _playPanel_OpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _playPanel.Close();

            _gameboardPanel.ItemClickEvent -= _gameboardPanel_ItemClickEvent;
            _gameboardPanel.Close();
        }

        void _playPanel_SpeakerClickEvent()
        {
            // Notes shrinks as answers are given, so a replay plays only the notes still expected.
            _gameboardPanel.PlayNotes(_game.Notes);
        }

        void _gameboardPanel_ItemClickEvent(UIItem item)
        {
            if (!_isComplete)
            {
                // The tapped button is hidden and its collider disabled, so each button can be
                // used once, which fits the fact that notes never repeat within a stage.
                ActiveAnimation.Play(item.GetComponent<Animation>(), "btn_hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
                item.GetComponent<BoxCollider>().enabled = false;

                _gameboardPanel.PlayNote(item.Id);

                // The expected note is removed whether or not the answer matches. With Notes [2,
                // 0], tapping 2 leaves [0]; tapping 1 next is a mismatch and fails the stage.
                var noteId = _game.Notes[0];
                _game.Notes.RemoveAt(0);

                _isValidAnswer = item.Id == noteId;

                if (_isValidAnswer)
                {
                    // The stage succeeds only after every note in the sequence has been matched.
                    if (_game.Notes.Count == 0)
                    {
                        _game.StageSuccess();

                        _isComplete = true;
                    }
                }
                else
                {
                    _game.StageFailed();

                    _isComplete = true;
                }

                if (_isComplete)
                {
                    // The delay lets the tapped note and the hide animation play before the result
                    // appears.
                    LeanTween.delayedCall(0.5f, () =>
                    {
                        Complete();
                    });
                }
            }
        }

        void Complete()
        {
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);

            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }

        void _playPanel_OpenSequenceFinishEvent()
        {
            _gameboardPanel.PlayNotes(_game.Notes);
        }

        void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
    }
}
