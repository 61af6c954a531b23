using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_11
{
    /// <summary>
    /// Chase: from the player's cell the enemy runs StepsAhead steps ahead, one every StepsSpeed
    /// ms, each to a side neighbour that is neither a hole nor a used cell. The player then
    /// follows its trail cell by cell (the trail is not marked) and wins on reaching it; any
    /// other cell fails the stage.
    /// </summary>
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;
        /// <summary>
        /// Indexes in UsedCells of the player's and the enemy's cells.
        /// </summary>
        private int _playerStep;
        private int _enemyStep;
        private IEnumerator _runAheadRoutine;
        
        private bool _isReady;
        private bool _isValidAnswer;
        private bool _isComplete;

        public override void OnEnter()
        {
            base.OnEnter();

            _infoPanel.UpdateDescription(Game.GameName + "_Info_1");
            
            _game = Game as GameController;
            _playerStep = 0;
            _enemyStep = 0;

            _isReady = false;
            _isComplete = false;

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();
            
            foreach (var item in _game.Cells)
                item.gameObject.SetActive(true);
            Place(_gameboardPanel.Player, _game.UsedCells[0]);
            Place(_gameboardPanel.Enemy, _game.UsedCells[0]);

            _playPanel.PlayOpenSequence();

            _runAheadRoutine = RunAheadAsync();
            StateMachine.Behaviour.StartCoroutine(_runAheadRoutine);
        }

        /// <summary>
        /// The sprite goes onto the cell, so it stays on it while the board moves or scales.
        /// </summary>
        private void Place(UISprite sprite, int cellId)
        {
            sprite.transform.SetParent(FindCell(cellId).transform, false);
            sprite.transform.localPosition = Vector3.zero;
        }

        private UIItem FindCell(int id)
        {
            return _game.Cells.Find(c => c.Id == id);
        }

        private IEnumerator RunAheadAsync()
        {
            for (int i = 0; i < _game.StageConfig.StepsAhead; i++)
            {
                yield return new WaitForSeconds(_game.StageConfig.StepsSpeed / 1000f);
                MoveEnemy();
            }

            _infoPanel.UpdateDescription(Game.GameName + "_Info_2");
            _isReady = true;
        }

        /// <summary>
        /// One step to a random side neighbour that is neither a hole nor used; a cornered enemy
        /// stays where it is, so it may end fewer than StepsAhead steps ahead.
        /// </summary>
        private void MoveEnemy()
        {
            var current = FindCell(_game.UsedCells[_enemyStep]);
            var free = new List<UIItem>();
            foreach (var cell in _game.Cells)
            {
                if (Mathf.Abs(cell.X - current.X) + Mathf.Abs(cell.Y - current.Y) == 1 && !_game.UsedCells.Contains(cell.Id))
                    free.Add(cell);
            }

            if (free.Count == 0)
                return;

            var next = free[Random.Range(0, free.Count)];
            _game.UsedCells.Add(next.Id);
            _enemyStep++;
            Place(_gameboardPanel.Enemy, next.Id);
        }

        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (_isComplete)
                return;

            // Taps while the enemy runs ahead are not moves.
            if (!_isReady)
            {
                _infoPanel.PlayClickSound(false);
                return;
            }

            _isValidAnswer = selectedItem.Id == _game.UsedCells[_playerStep + 1];
            _infoPanel.PlayClickSound(_isValidAnswer);

            if (_isValidAnswer)
            {
                _playerStep++;
                Place(_gameboardPanel.Player, selectedItem.Id);

                // Caught: the player stands on the enemy's cell.
                if (_playerStep == _enemyStep)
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
                LeanTween.delayedCall(0.5f, () => Complete());
        }

        private void Complete()
        {
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
                    
            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }
        
        private void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
        
        public override void OnExit()
        {
            base.OnExit();

            if (_runAheadRoutine != null)
                StateMachine.Behaviour.StopCoroutine(_runAheadRoutine);
            
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;
            _playPanel.Close();
            _gameboardPanel.Close();
        }
    }
}
