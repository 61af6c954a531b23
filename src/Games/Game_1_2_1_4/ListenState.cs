/*
 * Runs the listening phase, where the player can tap gameboard buttons to hear their notes before
 * answering. OnEnter moves the shared gameboard into the listening layout and shows the stage's
 * items. After the opening animation on level 1, the notes are demonstrated one after another.
 * Pressing Next closes the panel, and the end of the close animation moves the game to PlayState.
 * All delayed calls are attached to the listen panel's object so they can be cancelled together.
 */
using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    public class ListenState : GameState
    {
        GameController _game;

        ListenPanel _listenPanel;
        GameboardPanel _gameboardPanel;

        /// <summary>
        /// Makes sure that repeated Next presses start the close animation only once.
        /// </summary>
        bool _isComplete;

        public ListenState()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");

            _game = Game as GameController;

            _listenPanel = Game.Canvas.GetPanel<ListenPanel>();
            _listenPanel.NextEvent += _listenPanel_NextEvent;
            _listenPanel.OpenSequenceFinishEvent += _listenPanel_OpenSequenceFinishEvent;
            _listenPanel.CloseSequenceFinishEvent += _listenPanel_CloseSequenceFinishEvent;
            _listenPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // The gameboard is shared with PlayState, which moves it to its own position.
            _gameboardPanel.transform.localPosition = _listenPanel.GameboardPosition;
            _gameboardPanel.ItemClickEvent += _gameboardPanel_ItemClickEvent;
            _gameboardPanel.Open();

            // Shows the items placed by CreateStageState, which had deactivated every gameboard
            // item.
            foreach (var item in _game.Items)
            {
                item.gameObject.SetActive(true);
            }

            _listenPanel.PlayOpenSequence();

            _isComplete = false;
        }

        public override void OnExit()
        {
            base.OnExit();

            // Cancels pending demo notes and button-release animations so that none of them fire
            // after the state has been left.
            LeanTween.cancel(_listenPanel.gameObject);

            _gameboardPanel.ItemClickEvent -= _gameboardPanel_ItemClickEvent;
            _gameboardPanel.Close();

            _listenPanel.NextEvent -= _listenPanel_NextEvent;
            _listenPanel.OpenSequenceFinishEvent -= _listenPanel_OpenSequenceFinishEvent;
            _listenPanel.CloseSequenceFinishEvent -= _listenPanel_CloseSequenceFinishEvent;
            _listenPanel.Close();
        }

        void _listenPanel_NextEvent()
        {
            if (!_isComplete)
            {
                _isComplete = true;

                Complete();
            }
        }

        void _gameboardPanel_ItemClickEvent(UIItem item)
        {
            // A tap stops the remaining demo so it does not sound over the player's chosen note.
            LeanTween.cancel(_listenPanel.gameObject);

            _gameboardPanel.PlayNote(item.Id);
        }

        void Complete()
        {
            LeanTween.cancel(_listenPanel.gameObject);

            _listenPanel.PlayCloseSequence();
        }

        void _listenPanel_OpenSequenceFinishEvent()
        {
            // The demo plays only on level 1, with one item per second: items 0, 1 and 2 start at
            // 0, 1 and 2 seconds.
            if (_game.Level == 1)
            {
                for (int i = 0; i < _game.Items.Count; i++)
                {
                    PlayDelayedNote(1.0f * i, _game.Items[i]);
                }
            }
        }

        void PlayDelayedNote(float delay, UIItem item)
        {
            LeanTween.delayedCall(_listenPanel.gameObject, delay, () =>
            {
                // The null check uses Unity's overloaded comparison, so an item destroyed before
                // the delay ends is skipped.
                if (item != null)
                {
                    _gameboardPanel.PlayNote(item.Id);

                    ActiveAnimation.Play(item.GetComponent<Animation>(), "btn_press", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);

                    // The button is shown pressed for 0.33 seconds before its release animation
                    // plays.
                    LeanTween.delayedCall(_listenPanel.gameObject, 0.33f, () =>
                    {
                        ActiveAnimation.Play(item.GetComponent<Animation>(), "btn_press_up", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
                    });
                }
            });
        }

        void _listenPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<PlayState>();
        }
    }
}
