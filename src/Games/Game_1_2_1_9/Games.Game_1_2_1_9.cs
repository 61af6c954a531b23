/*
 * Holds the config, controller and panels for a game whose stages run through CreateStageState,
 * MemorizeState and PlayState. For each stage, GameConfig reads an item count and a min,max pair.
 * GameController keeps Items, CurrentItems and two flags across stages, and on game completion may
 * award a puzzle bonus. The panels expose public Execute methods that raise events for the states,
 * and the play panel shows a success or failure thumb.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Games.Game_1_2_1_9
{
    // Config
    [System.Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;
        public int RepeatItemsMin;
        public int RepeatItemsMax;
    }

    [System.Serializable]
    public class GameConfig : SharedGameConfig
    {
        /// <summary>
        /// Board width in items.
        /// </summary>
        public const int Columns = 3;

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
                // Column E holds two comma-separated numbers; for example, "2,4" gives
                // RepeatItemsMin 2 and RepeatItemsMax 4, and either failing reports cell E.
                var parsed = points[4, line].Split(new [] { ',' });

                var config = new GameStageConfig();
                // Column D is the item count; line + 1 is the sheet's one-based row.
                if (!int.TryParse(points[3, line], out config.ItemsCount))
                    throw new System.FormatException(string.Format("Invalid config format, cell=D{0}", line + 1));

                if (!int.TryParse(parsed[0], out config.RepeatItemsMin))
                    throw new System.FormatException(string.Format("Invalid config format, cell=E{0}", line + 1));

                if (!int.TryParse(parsed[1], out config.RepeatItemsMax))
                    throw new System.FormatException(string.Format("Invalid config format, cell=E{0}", line + 1));

                Stages[i] = config;
            }

            return points;
        }
    }

    // Game
    public class GameController : Game
    {
        // Spreadsheet params
        public override string SpreadsheetId => "1920902881";

        public GameConfig Config { get; protected set; }
        /// <summary>
        /// Level is clamped to 1..Stages.Length, so Level 0 uses the first stage and levels past
        /// the table reuse the last.
        /// </summary>
        public GameStageConfig StageConfig => Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1];

        public List<UIItem> Items { get; private set; }
        /// <summary>
        /// Created in RunGame rather than StartGame, so it is null until a run starts.
        /// </summary>
        public List<int> CurrentItems { get; private set; }

        public bool FirstTimePlay { get; private set; }
        public bool IsBonusValid { get; set; }

        public override void Init(string csv)
        {
            base.Init(csv);
            // Unlike StartGame, this sets NullProgressOnStart before the config loads and before
            // any game starts.
            NullProgressOnStart = true;
            Config = new GameConfig();
            LoadConfig(Config, csv);
        }

        public override void StartGame()
        {
            base.StartGame();

            Items = new List<UIItem>();

            var states = new IStateMachineState[]
            {
                new CreateStageState(),
                new MemorizeState(),                
                new PlayState()
            };

            StateMachine.AddStates(states);
            StateMachine.Execute();
        }

        /// <summary>
        /// Resets per-run state: FirstTimePlay becomes true, CurrentItems gets a fresh list and the
        /// bonus becomes available again.
        /// </summary>
        public override void RunGame()
        {
            base.RunGame();
            FirstTimePlay = true;
            CurrentItems = new List<int>();
            IsBonusValid = true;
        }

        public override void StartStage()
        {
            base.StartStage();
            StateMachine.Transit<CreateStageState>();
            // Cleared only after the Transit call returns, so code run inside that call still sees
            // the value RunGame set.
            FirstTimePlay = false;
        }

        public override void GameComplete()
        {
            base.GameComplete();

            // The bonus window appears only when IsBonusValid is still true, Level is at least 3
            // and CompletePuzzle returns true.
            if (IsBonusValid)
            {
                if (Level >= 3)
                {
                    if (PuzzlesSystem.CompletePuzzle(GamePuzzle.PicsWithoutError))
                        UIPuzzleBonus.ShowBonusWindow();
                }
            }
        }
    }

    // Gameboard panel
    public class GameboardPanel : GamePanel
    {
        public event System.Action<UIItem> ChooseItemEvent;

        [SerializeField]
        private Vector2 _itemsOffset = Vector2.zero;
        [SerializeField]
        private string[] _sprites;
        [SerializeField]
        private ObjectsPool _itemsPool = null;
        [SerializeField]
        private Color _normalColor, _activeColor;

        public Vector2 ItemsOffset => _itemsOffset;

        public string[] Sprites => _sprites;

        public ObjectsPool ItemsPool => _itemsPool;

        public Color NormalColor => _normalColor;
        public Color ActiveColor => _activeColor;

        protected void OnDisable()
        {
        }

        /// <summary>
        /// Returns every pooled item before a stage is rebuilt.
        /// </summary>
        public void ReleasePools()
        {
            ItemsPool.ReleaseAll();
        }

        // Events API
        public void ChooseItemExecute(UIItem item)
        {
            // Forwards a UI pick to whichever state has subscribed.
            ChooseItemEvent?.Invoke(item);
        }

        public void OpenSequenceFinishExecute()
        {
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

        public event System.Action CloseSequenceFinishEvent;

        public void ShowThumb(bool isSuccess)
        {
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
        public void CloseSequenceFinishExecute()
        {
            CloseSequenceFinishEvent?.Invoke();
        }
    }
}
