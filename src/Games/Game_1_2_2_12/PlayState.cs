/*
 * Runs a round of a grid game. Owls and cats are laid out on the board, and one owl is tinted with
 * a hue-shifted colour; sometimes one cat is tinted the same way as a decoy. The player must pick
 * that owl. OnEnter wires the panel events, builds the board with CreateItems and starts
 * UpdateState, which picks a new target every AnswerTime seconds through a LeanTween call bound to
 * the play panel's game object. Complete either ends the stage through the close sequence or
 * continues play, rebuilding the board on a level up. The colour pairs cycle in a shuffled order
 * that lasts as long as this state instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        /// <summary>
        /// _isValidAnswer decides the branch taken in Complete. _isComplete blocks further picks
        /// and stops the highlight loop until UpdateState clears it.
        /// </summary>
        private bool _isValidAnswer;
        private bool _isComplete;
        private int _currentId;
        private List<CharacterItem> _items;
        /// <summary>
        /// Shuffled indices into the panel colour arrays. They are built once, while null, so the
        /// colour order carries across boards; _colorIdx walks through them and wraps to 0.
        /// </summary>
        private List<int> _colorIds;
        private int _colorIdx;
        private Color _primaryColor;
        private Color _secondaryColor;
        private Color _primaryActiveColor;
        private Color _secondaryActiveColor;

        public override void OnEnter()
        {            
            base.OnEnter();
            _game = Game as GameController;
            _infoPanel.UpdateDescription($"{Game.GameName}_Info_1");

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.ChooseItemEvent += _gameboardPanel_ChooseItemEvent;
            _gameboardPanel.Open();

            _playPanel.ShowBackground(true);

            CreateItems();

            UpdateState();
        }

        public override void OnExit()
        {
            base.OnExit();

            _playPanel.ShowBackground(false);
            // Cancels the pending highlight callback so it cannot run UpdateState or Complete
            // after the state is left.
            LeanTween.cancel(_playPanel.gameObject);
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;
            _gameboardPanel.ChooseItemEvent -= _gameboardPanel_ChooseItemEvent;

            _playPanel.Close();
            _gameboardPanel.Close();
        }

        private void CreateItems()
        {
            _gameboardPanel.ReleasePools();
            _items = new List<CharacterItem>();

            // Only on first use: fills 0..PrimaryColors.Length-1 and shuffles it. Later boards
            // keep this order and the current index.
            if (_colorIds == null)
            {
                _colorIdx = 0;
                _colorIds = new List<int>();
                for (int i = 0; i < _playPanel.PrimaryColors.Length; i++)
                {
                    _colorIds.Add(i);
                }
                _colorIds.Shuffle();
            }

            // Gives the top-left cell so the grid is centred on the origin. With 4 columns and
            // offset.x 100, x = -3*100*0.5 = -150, so the columns sit at -150, -50, 50 and 150. y
            // is mirrored so that row 0 is at the top.
            var x = -(GameConfig.Columns - 1) * _gameboardPanel.ItemsOffset.x * 0.5f;
            var y = (GameConfig.Rows - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            var n = GameConfig.Columns * GameConfig.Rows;
            // The two loops yield ids 0..n-1: ids below n - Cats are owls and the last Cats ids
            // are cats. For example, n = 12 and Cats = 2 gives owls 0..9 and cats 10 and 11.
            var ids = new List<int>();
            for (int i = 0; i < n - _game.StageConfig.Cats; i++)
            {
                ids.Add(i);
            }
            for (int i = 0; i < _game.StageConfig.Cats; i++)
            {
                ids.Add(n - _game.StageConfig.Cats + i);
            }
            ids.Shuffle();
            for (int i = 0; i < n; i++)
            {
                // Row-major layout, so i = 6 with 4 columns gives column 2 and row 1.
                var j = i % GameConfig.Columns;
                var k = (i - j) / GameConfig.Columns;
                var id = ids[i];
                var characterPool = id < (n - _game.StageConfig.Cats) ? _gameboardPanel.OwlsPool : _gameboardPanel.CatsPool;

                var item = characterPool.GetObject<CharacterItem>(false);
                item.transform.localPosition = new Vector3(x + _gameboardPanel.ItemsOffset.x * j, y - _gameboardPanel.ItemsOffset.y * k);                    
                item.UIItem.Id = id;
                item.gameObject.SetActive(true);
                _items.Add(item);
            }

            // ColorStep is in degrees and becomes a hue fraction, so 36 gives 0.1. The sign is
            // flipped half the time.
            var offset = _game.StageConfig.ColorStep / 360f;
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                offset = -offset;
            }
            
            // Both colour arrays are read with the same index.
            _primaryColor = _playPanel.PrimaryColors[_colorIds[_colorIdx]];
            _secondaryColor = _playPanel.SecondaryColors[_colorIds[_colorIdx]];
            _primaryActiveColor = GetActiveColor(_primaryColor, offset);
            _secondaryActiveColor = GetActiveColor(_secondaryColor, offset);
            _colorIdx = (_colorIdx + 1) % _colorIds.Count;

            ids.Clear();

            _playPanel.PlayOpenSequence();
        }

        private void UpdateState()
        {
            _isComplete = false;
            int n = GameConfig.Columns * GameConfig.Rows;
            LeanTween.cancel(_playPanel.gameObject);
            // Integer Random.Range excludes its upper bound, so the target is always an owl id.
            _currentId = Random.Range(0, n - _game.StageConfig.Cats);
            // About a third of the time, if there are cats, one cat id also gets the active
            // colours as a decoy. Otherwise the decoy is -1, which matches no item.
            var misleading = _game.StageConfig.Cats > 0 && Random.Range(0f, 1f) < 0.33f ? Random.Range(n - _game.StageConfig.Cats, n) : -1;
            for (int i = 0; i < _items.Count; i++)
            {
                CharacterItem item = _items[i];
                if (item.UIItem.Id == _currentId || item.UIItem.Id == misleading)
                {                    
                    item.SetColors(_primaryActiveColor, _secondaryActiveColor, 0.2f);
                }
                else
                {                    
                    item.SetColors(_primaryColor, _secondaryColor, 0.2f);
                }
            }

            // If no pick arrives within AnswerTime, the round ends when the timer is over;
            // otherwise this call recurses into UpdateState with a new target.
            LeanTween.delayedCall(_playPanel.gameObject, _game.StageConfig.AnswerTime, () =>
            {
                if (_game.IsTimerOver && !_isComplete)
                {
                    Complete();
                }
                else if (!_isComplete)
                {
                    UpdateState();
                }
            });
        }                        

        /// <summary>
        /// Shifts only the hue. Mathf.Repeat wraps the result into [0,1), so 0.95 + 0.1 becomes
        /// 0.05.
        /// </summary>
        private Color GetActiveColor(Color baseColor, float offset)
        {
            Vector3 hsv;
            Color.RGBToHSV(baseColor, out hsv.x, out hsv.y, out hsv.z);
            hsv.x = Mathf.Repeat(hsv.x + offset, 1f);           
            return Color.HSVToRGB(hsv.x, hsv.y, hsv.z);
        }


        private void _gameboardPanel_ChooseItemEvent(UIItem selectedItem)
        {
            if (_isComplete)
            {
                return;
            }

            _isValidAnswer = selectedItem.Id == _currentId;            
            _infoPanel.PlayClickSound(_isValidAnswer);
            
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

            if (_isComplete)
            {                
                // This call is not bound to the panel's game object, so the cancel calls in
                // UpdateState and OnExit do not remove it.
                LeanTween.delayedCall(0.15f, () => 
                {                    
                    Complete();
                });
            }
        }

        private void Complete()
        {
            // A wrong answer or an expired timer plays the close sequence, whose finish event
            // transits to EndStageState. A correct answer with time left stays in this state.
            if (!_isValidAnswer || _game.IsTimerOver)
            {                
                _infoPanel.PlayCompleteSound(_isValidAnswer, 0.25f);
                _playPanel.ShowThumb(_isValidAnswer);
                _playPanel.PlayCloseSequence();
            }
            else
            {
                // A level up rebuilds the board, re-reading StageConfig and moving to the next
                // colour pair.
                if (_game.IsLastLevelUp)
                {                    
                    CreateItems();
                }
                UpdateState();
            }            
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            StateMachine.Transit<EndStageState>();
        }
    }
}
