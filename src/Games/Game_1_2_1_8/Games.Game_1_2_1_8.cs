/*
 * Builds and runs a stage in which items are laid out in two columns, each paired with a coloured
 * number, and the player later sees the items one at a time and presses the button carrying the
 * matching number. GameConfig reads the per-stage item count from the sheet, and GameController
 * keeps the Items, Numbers and Buttons lists that the states fill and read. CreateStageState
 * releases the pools, builds numbers, items and buttons, and goes straight to MemorizeState.
 * MemorizeState shows every item with its number until NextEvent. PlayState then shows one item
 * per entry, scores one press and re-enters itself until a level change or the timer ends the
 * stage.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Games.Game_1_2_1_8
{
    // Config
    [System.Serializable]
    public class GameStageConfig
    {
        /// <summary>
        /// Number of items on the board for the stage, read from sheet column D.
        /// </summary>
        public int ItemsCount;
    }

    [System.Serializable]
    public class GameConfig : SharedGameConfig
    {
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var points = base.Load(csv);
            int offset = StagesOffset;
            // The rows from offset up to the upper bound minus one become stages, one config per
            // row.
            int stagesCount = points.GetUpperBound(1) - offset;

            // Stages
            Stages = new GameStageConfig[stagesCount];
            for (int i = 0; i < stagesCount; i++)
            {
                int line = i + offset;

                var config = new GameStageConfig();
                // points[3, line] is column D; line + 1 turns the zero-based row into the sheet's
                // one-based row for the error message.
                if (!int.TryParse(points[3, line], out config.ItemsCount))
                    throw new System.FormatException(string.Format("Invalid config format, cell=D{0}", line + 1));

                Stages[i] = config;
            }

            return points;
        }
    }

    // Game
    public class GameController : Game
    {
        // Spreadsheet params
        public override string SpreadsheetId => "904671824";

        public GameConfig Config { get; protected set; }
        /// <summary>
        /// Level is clamped to 1..Stages.Length before becoming an index, so Level 0 uses the first
        /// stage and any level past the table reuses the last. With 5 stages, Level 7 gives index
        /// 4.
        /// </summary>
        public GameStageConfig StageConfig => Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1];

        public List<UIItem> Items { get; private set; }
        /// <summary>
        /// Numbers[i] and Buttons[i] both carry label i + 1 and belong to the item whose Id is i.
        /// PlayState later reorders Items, so items are matched by Id, not by position.
        /// </summary>
        public List<UIItem> Numbers { get; private set; }
        public List<UIItem> Buttons { get; private set; }

        public override void Init(string csv)
        {
            base.Init(csv);
            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();
            // Set after base.StartGame, so that call still sees the previous value.
            NullProgressOnStart = true;

            Items = new List<UIItem>();
            Numbers = new List<UIItem>();
            Buttons = new List<UIItem>();

            var states = new IStateMachineState[]
            {
                new CreateStageState(),
                new MemorizeState(),                
                new PlayState()
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        public override void StartStage()
        {
            base.StartStage();

            // Emptied before CreateStageState refills them. CreateItems only tops Items up to
            // ItemsCount, so leftover entries would otherwise be kept.
            Items.Clear();
            Numbers.Clear();
            Buttons.Clear();

            StateMachine.Transit<CreateStageState>();
        }
    }

    // Gameboard panel
    public class GameboardPanel : GamePanel
    {
        [SerializeField]
        private Vector2 _itemsOffset = Vector2.zero;
        [SerializeField]
        private Vector2 _buttonsOffset = Vector2.zero;
        [SerializeField]
        private float _itemsSpacing;
        [SerializeField]
        private Vector3 _itemPosition;
        [SerializeField]
        private Color[] _colors;
        [SerializeField]
        private UIItem[] _items;
        [SerializeField]
        private ObjectsPool _numbersPool = null;
        [SerializeField]
        private ObjectsPool _buttonsPool = null;

        public Vector2 ItemsOffset => _itemsOffset;
        public Vector2 ButtonsOffset => _buttonsOffset;

        public float ItemsSpacing => _itemsSpacing;
        public Vector3 ItemPosition => _itemPosition;

        public Color[] Colors => _colors;

        public ObjectsPool NumbersPool => _numbersPool;
        public ObjectsPool ButtonsPool => _buttonsPool;

        public UIItem[] Items => _items;

        public void ReleasePools()
        {
            // Returns every pooled number and button; the Items array is serialized on the panel
            // and is not pooled.
            NumbersPool.ReleaseAll();
            ButtonsPool.ReleaseAll();
        }
    }

    // Memorize panel
    public class MemorizePanel : GamePanel
    {
        [SerializeField]
        private AnimationSequenceGroup _openSequence = null;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence = null;

        public event System.Action NextEvent;
        public event System.Action CloseSequenceFinishEvent;

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        // Events API
        public void NextExecute()
        {
            NextEvent?.Invoke();
        }

        /// <summary>
        /// Raises nothing, so nothing runs when the open sequence ends.
        /// </summary>
        public void OpenSequenceFinishExecute()
        { }

        public void CloseSequenceFinishExecute()
        {
            CloseSequenceFinishEvent?.Invoke();
        }
    }

    // Play panel
    public class PlayPanel : GamePanel
    {
        [SerializeField]
        private AnimationSequenceGroup _openSequence = null;
        [SerializeField]
        private AnimationSequenceGroup _closeSequence = null;
        [SerializeField]
        private UIWidget _successThumb = null;
        [SerializeField]
        private UIWidget _failedThumb = null;

        public event System.Action<UIItem> ChooseItemEvent;
        public event System.Action OpenSequenceFinishEvent;
        public event System.Action CloseSequenceFinishEvent;

        protected void OnDisable()
        {
        }

        public void ShowThumb(bool isSuccess)
        {
            // Exactly one thumb is left active, the one matching the result.
            _successThumb.SetActive(isSuccess);
            _failedThumb.SetActive(!isSuccess);
        }

        public void HideThumbs()
        {
            _successThumb.SetActive(false);
            _failedThumb.SetActive(false);
        }

        public void PlayOpenSequence()
        {
            _openSequence.Play();
        }

        public void PlayCloseSequence()
        {
            _closeSequence.Play();
        }

        // Events API
        public void ChooseItemExecute(UIItem item)
        {
            ChooseItemEvent?.Invoke(item);
        }

        public void OpenSequenceFinishExecute()
        {
            OpenSequenceFinishEvent?.Invoke();
        }

        public void CloseSequenceFinishExecute()
        {
            CloseSequenceFinishEvent?.Invoke();
        }
    }



    // Create stage
    public class CreateStageState : GameState
    {
        private GameController _game;
        private GameboardPanel _gameboardPanel;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            // The previous stage's numbers and buttons go back to their pools before new ones are
            // taken.
            _gameboardPanel.ReleasePools();

            CreateLevel();

            // Goes straight on to MemorizeState; this state has no visible phase of its own.
            StateMachine.Transit<MemorizeState>();
        }

        /// <summary>
        /// Items sit in two columns, so 5 items give ceil(5 / 2) = 3 rows; buttons sit three per
        /// row, so 5 items give ceil(5 / 3) = 2 button rows.
        /// </summary>
        public int ItemsRowsCount => Mathf.CeilToInt(_game.StageConfig.ItemsCount / 2f);
        public int ButtonsRowsCount => Mathf.CeilToInt(_game.StageConfig.ItemsCount / 3f);

        private void CreateLevel()
        {
            CreateItems();
            CreateButtons();
        }

        /// <summary>
        /// Takes ItemsCount random items from the panel's fixed set and lays them out column by
        /// column, filling the left column top to bottom and then the right. ItemsCount must not
        /// exceed the panel's Items length.
        /// </summary>
        private void CreateItems()
        {
            int rowsCount = ItemsRowsCount;

            var items = new List<UIItem>(_gameboardPanel.Items);
            items.Shuffle();

            // Adds items until the list holds ItemsCount, which relies on StartStage having
            // emptied Items.
            while (_game.Items.Count < _game.StageConfig.ItemsCount)
            {
                _game.Items.Add(items[0]);
                items.RemoveAt(0);
            }

            items.Clear();

            // xStart is half a step, so columns 0 and 1 land at -ItemsOffset.x/2 and
            // +ItemsOffset.x/2. yStart puts the first row at the top of a block centred on zero;
            // for example, 3 rows with offset.y 80 give y = 80, 0, -80.
            float xStart = _gameboardPanel.ItemsOffset.x * 0.5f;
            float yStart = (rowsCount - 1) * _gameboardPanel.ItemsOffset.y * 0.5f;
            var colors = new List<Color>(_gameboardPanel.Colors);

            for (int i = 0, index = 0; i < 2; i++)
            {
                for (int j = 0; j < rowsCount; j++)
                {
                    float x = i * _gameboardPanel.ItemsOffset.x - xStart;
                    float y = yStart - j * _gameboardPanel.ItemsOffset.y;

                    // Create number item
                    UIItem number = _gameboardPanel.NumbersPool.GetObject<UIItem>(false);
                    // Colours are reshuffled at the start of every block of Colors.Length numbers,
                    // so numbers within one block never share a colour. Colors must not be empty.
                    if (index % colors.Count == 0)
                        colors.Shuffle();

                    number.SetSpriteColor(colors[index % colors.Count]);
                    number.SetLabelText((index + 1).ToString());
                    // The number sits ItemsSpacing left of the cell point, and its item the same
                    // distance right.
                    number.transform.localPosition = new Vector3(x - _gameboardPanel.ItemsSpacing, y);

                    _game.Numbers.Add(number);

                    // Create item
                    var item = _game.Items[index];
                    // The item's Id is its layout index, which is also the index of its number and
                    // button, so a press is correct when button.Id equals item.Id.
                    item.Id = index;
                    item.transform.localPosition = new Vector3(x + _gameboardPanel.ItemsSpacing, y);

                    // break leaves only the inner loop, and the outer loop then ends because the
                    // right column is the last. With 5 items and 3 rows, the right column holds
                    // indices 3 and 4.
                    if (++index >= _game.StageConfig.ItemsCount)
                        break;
                }
            }
        }

        /// <summary>
        /// Lays out buttons three per row, labelled 1 to ItemsCount. Each button takes the colour
        /// of the number with the same index, so it looks like that item's number.
        /// </summary>
        private void CreateButtons()
        {
            int rowsCount = ButtonsRowsCount;
            int count = _game.StageConfig.ItemsCount;

            float yStart = (rowsCount - 1) * _gameboardPanel.ButtonsOffset.y * 0.5f;

            for (int i = 0, index = 0; i < rowsCount; i++)
            {
                // count is the number of buttons still to place, so a short last row is centred on
                // its own width. With 5 items and ButtonsOffset.x 100, the first row has xStart
                // 100 and x = -100, 0, 100; the second starts with count 2, xStart 50 and x = -50,
                // 50.
                float xStart = (Mathf.Clamp(count, 0, 3) - 1) * _gameboardPanel.ButtonsOffset.x * 0.5f;

                for (int j = 0; j < 3; j++)
                {
                    float x = j * _gameboardPanel.ButtonsOffset.x - xStart;
                    float y = yStart - i * _gameboardPanel.ButtonsOffset.y;

                    // Create button item
                    UIItem button = _gameboardPanel.ButtonsPool.GetObject<UIItem>(false);
                    button.Id = index;
                    button.SetSpriteColor(_game.Numbers[index].GetSpriteColor());
                    button.SetLabelText((index + 1).ToString());
                    button.transform.localPosition = new Vector3(x, y);

                    _game.Buttons.Add(button);

                    // count reaches 0 on the last button. index is bumped only after this check,
                    // so it stays in step with the buttons placed.
                    if (--count == 0)
                        break;

                    index++;
                }
            }
        }
    }

    // Memorize items
    public class MemorizeState : GameState
    {
        private GameController _game;
        private MemorizePanel _memorizePanel;
        private GameboardPanel _gameboardPanel;

        private bool _isComplete;

        /// <summary>
        /// There is no timer here; only NextEvent ends this phase.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _infoPanel.UpdateDescription($"{Game.GameName}_Info_1");

            _memorizePanel = Game.Canvas.GetPanel<MemorizePanel>();
            _memorizePanel.NextEvent += _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent += _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();

            foreach (var item in _game.Items)
                item.gameObject.SetActive(true);

            foreach (var item in _game.Numbers)
                item.gameObject.SetActive(true);

            _memorizePanel.PlayOpenSequence();

            _isComplete = false;
        }

        public override void OnExit()
        {
            base.OnExit();

            _gameboardPanel.Close();
            // Items are hidden on exit so PlayState can reveal them one at a time with the show
            // animation.
            foreach (var item in _game.Items)
                item.gameObject.SetActive(false);

            _memorizePanel.NextEvent -= _memorizePanel_NextEvent;
            _memorizePanel.CloseSequenceFinishEvent -= _memorizePanel_CloseSequenceFinishEvent;
            _memorizePanel.Close();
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

    // Play
    public class PlayState : GameState
    {
        private GameController _game;
        private PlayPanel _playPanel;
        private GameboardPanel _gameboardPanel;

        private bool _isValidAnswer;
        private bool _isComplete;

        private int _current;

        public override void OnEnter()
        {
            base.OnEnter();

            _game = Game as GameController;
            _infoPanel.UpdateDescription($"{Game.GameName}_Info_2");

            _isComplete = false;

            // The position and order are reset only at zero progress or after a level-down.
            // Otherwise the next item follows on from where the previous entry left _current in
            // the shuffled order.
            if (_game.Progress == 0 || _game.IsLastLevelDown)
            {
                _current = 0;
                RandomizeItems();
            }

            _playPanel = Game.Canvas.GetPanel<PlayPanel>();
            _playPanel.HideThumbs();
            // The first item appears only when the open sequence finishes, through
            // OnOpenSequenceFinishEvent.
            _playPanel.ChooseItemEvent += OnChooseItemEvent;
            _playPanel.OpenSequenceFinishEvent += OnOpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent += _playPanel_CloseSequenceFinishEvent;
            _playPanel.Open();

            _gameboardPanel = Game.Canvas.GetPanel<GameboardPanel>();
            _gameboardPanel.Open();

            foreach (var item in _game.Buttons)
                item.gameObject.SetActive(true);

            _playPanel.PlayOpenSequence();
        }

        public override void OnExit()
        {
            base.OnExit();

            _playPanel.ChooseItemEvent -= OnChooseItemEvent;
            _playPanel.OpenSequenceFinishEvent -= OnOpenSequenceFinishEvent;
            _playPanel.CloseSequenceFinishEvent -= _playPanel_CloseSequenceFinishEvent;

            _playPanel.Close();
            _gameboardPanel.Close();
        }

        /// <summary>
        /// Reorders Items by shuffling a copy and writing it back; Ids are untouched, so items
        /// still match their buttons.
        /// </summary>
        private void RandomizeItems()
        {
            var items = new List<UIItem>(_game.Items);
            items.Shuffle();

            _game.Items.Clear();
            _game.Items.AddRange(items);

            items.Clear();
        }

        private void ShowNextItem()
        {
            var item = _game.Items[_current];
            // Every shown item is moved to the same ItemPosition before its show animation.
            item.transform.localPosition = _gameboardPanel.ItemPosition;

            var animation = item.GetComponent<Animation>();
            ActiveAnimation.Play(animation, "show", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        }

        private void OnOpenSequenceFinishEvent()
        {
            ShowNextItem();
        }

        private void OnChooseItemEvent(UIItem selectedItem)
        {
            if (!_isComplete)
            {
                // Prepare info
                var currentItem = _game.Items[_current];

                // The result is taken before _current advances. After the last item, the order is
                // reshuffled and starts again from 0.
                _isValidAnswer = currentItem.Id == selectedItem.Id;
                _current++;

                if (_current >= _game.Items.Count)
                {
                    _current = 0;
                    RandomizeItems();
                }

                var currentAnimation = currentItem.GetComponent<Animation>();
                // The item just answered is hidden and disabled once the hide animation finishes.
                ActiveAnimation.Play(currentAnimation, "hide", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);

                _infoPanel.PlayClickSound(_isValidAnswer);

                // Game info
                if (_isValidAnswer)
                {
                    _game.StageSuccess();
                    // Both branches end this entry, so only one press per item is scored; Complete
                    // follows 0.5 s later through LeanTween.
                    _isComplete = true;
                }
                else
                {
                    _game.StageFailed();
                    _isComplete = true;
                }

                if (_isComplete)
                {
                    LeanTween.delayedCall(0.5f, () =>
                    {
                        Complete();
                    });
                }
            }
        }

        private void Complete()
        {
            _infoPanel.PlayCompleteSound(_isValidAnswer, 0.75f);
            _playPanel.ShowThumb(_isValidAnswer);
            _playPanel.PlayCloseSequence();
        }

        private void _playPanel_CloseSequenceFinishEvent()
        {
            // Ends the stage when the level changed in either direction or time is up. Otherwise
            // it re-enters PlayState, whose open sequence shows the next item.
            if (_game.IsLastLevelUp || _game.IsLastLevelDown || Game.IsTimerOver)
                StateMachine.Transit<EndStageState>();
            else
                StateMachine.Transit<PlayState>();
        }
    }
}
