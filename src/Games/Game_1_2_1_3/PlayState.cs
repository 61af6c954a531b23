/*
 * Runs the answering phase of a stage in which every item with a positive Id must be found and any
 * other item ends the stage as a failure. OnEnter counts the positive-Id items, hooks up both
 * panels, conceals each item's Primary part and starts the play panel's opening animation. Each
 * choice from the gameboard reveals that item and updates the shared item list and the remaining
 * count. Once the stage is decided, Complete runs after half a second and starts the closing
 * animation. The end of that animation moves the state machine to EndStageState.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Random = UnityEngine.Random;

using DorveViaCommon;

namespace Games.Game_1_2_1_3
{
    public class PlayState : GameState
    {
        GameController _game;

        PlayPanel _playPanel;
        GameboardPanel _gameboardPanel;

        bool _isValidAnswer;
        /// <summary>
        /// Once set, later choices are ignored, including those made during the half-second delay
        /// and the closing animation.
        /// </summary>
        bool _isComplete;

        /// <summary>
        /// Number of positive-Id items not yet chosen; when it reaches zero the stage succeeds.
        /// </summary>
        int _itemsCount;

        public PlayState()
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");

            _game = Game as GameController;

            _isComplete = false;

            // Only items with Id above zero are targets. For example, Ids {1, 0, 2, 0} give a
            // count of 2.
            _itemsCount = 0;
            foreach (var item in _game.Items)
            {
                if (item.Id > 0)
                {
                    _itemsCount++;
                }
            }

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            // Handlers are attached on every entry and detached in OnExit, so repeated stages do
            // not stack duplicate subscriptions.
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            SetupItems();

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;

            _playPanel.Close();
            _gameboardPanel.Close();
        }

        void SetupItems()
        {
            foreach (var item in _game.Items)
            {
                // The Primary child plays "hide" and is disabled when it finishes, while the item
                // itself stays active so it can still be chosen.
                ActiveAnimation.Play(item.Primary.GetComponent<Animation>(), "hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);

                item.gameObject.SetActive(true);
            }
        }

        void _gameboardPanel_ChooseItemEvent(UIItem item)
        {
            if (!_isComplete)
            {
                ActiveAnimation.Play(item.Primary.GetComponent<Animation>(), "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                // Disabling the collider stops the same item from being chosen again and
                // decrementing the count twice.
                item.GetComponent<BoxCollider>().enabled = false;

                _isValidAnswer = item.Id > 0;

                // The Contains check makes removal a no-op for an item that was already taken out
                // of the list.
                if (_game.Items.Contains(item))
                {
                    _game.Items.Remove(item);
                }

                _infoPanel.PlayClickSound(_isValidAnswer);

                if (_isValidAnswer)
                {
                    _itemsCount--;

                    // With two targets, the first correct pick leaves 1 and the second leaves 0,
                    // which reports success.
                    if (_itemsCount == 0)
                    {
                        _game.StageSuccess();

                        _isComplete = true;
                    }
                }
                else
                {
                    // A single wrong pick ends the stage, however many targets remain.
                    _game.StageFailed();

                    _isComplete = true;
                }

                if (_isComplete)
                {
                    // The delay lets the reveal animation and click sound play before the result
                    // is shown.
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

        void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
    }
}
