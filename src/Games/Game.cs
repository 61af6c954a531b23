using UnityEngine;

namespace Games
{
    /// <summary>
    /// A mini-game: the root of its prefab, with its canvas of panels below. A run starts from the
    /// description, goes from stage to stage until its time is over, and ends on the game-over
    /// panel, which restarts it or leaves the game. Each stage won or lost moves the level.
    /// </summary>
    public abstract class Game : MonoBehaviour
    {
        private GameCanvas _canvas;
        private SharedGameConfig _config;
        private float _timeLeft;
        private bool _isRunning;

        public abstract string SpreadsheetId { get; }

        /// <summary>
        /// The game's id: the tail of its namespace, e.g. "Game_1_2_1_1", which names its prefab, its
        /// config and its texts.
        /// </summary>
        public string GameName
        {
            get
            {
                var ns = GetType().Namespace;
                return ns.Substring(ns.LastIndexOf('.') + 1);
            }
        }

        public GameType GameType { get; set; }

        public GameCanvas Canvas
        {
            get
            {
                if (_canvas == null)
                    _canvas = GetComponentInChildren<GameCanvas>(true);
                return _canvas;
            }
        }

        public StateMachine StateMachine { get; private set; }

        /// <summary>
        /// 1-based; kept from run to run while the game is open.
        /// </summary>
        public int Level { get; private set; }
        public int Progress { get; private set; }
        public int Score { get; private set; }

        public bool IsLastStageSuccess { get; private set; }
        public bool IsLastLevelUp { get; private set; }
        public bool IsLastLevelDown { get; private set; }
        public bool IsLastLevelFakeDown { get; private set; }
        public bool IsTimerOver { get; private set; }

        /// <summary>
        /// Progress starts from zero at each run.
        /// </summary>
        protected bool NullProgressOnStart { get; set; }
        /// <summary>
        /// A failure takes all the progress of the level.
        /// </summary>
        protected bool NullProgressOnFailed { get; set; }

        public SharedStageConfig SharedStageConfig
        {
            get { return _config.SharedStages[Mathf.Clamp(Level, 1, _config.SharedStages.Length) - 1]; }
        }

        public GameKind GameKind
        {
            get
            {
                foreach (GameKind kind in System.Enum.GetValues(typeof(GameKind)))
                    if (GamesSystem.GetGamesByKind(kind).Exists(info => info.Name == GameName))
                        return kind;
                return GameKind.Memory;
            }
        }

        public virtual void Init(string csv)
        {
            Level = 1;
        }

        protected void LoadConfig(SharedGameConfig config, string csv)
        {
            config.Load(csv);
            _config = config;
        }

        /// <summary>
        /// Makes the StateMachine with the shared states; the game adds its own and executes it,
        /// which shows the description.
        /// </summary>
        public virtual void StartGame()
        {
            if (StateMachine != null)
                StateMachine.Terminate();

            StateMachine = new StateMachine(this);
            StateMachine.AddStates(new DescriptionState(), new EndStageState());

            Canvas.GetPanel<DescriptionPanel>().NextEvent += Run;
            Canvas.GetPanel<InfoPanel>().CloseEvent += Leave;
            Canvas.GetPanel<GameOverPanel>().RestartGameEvent += Run;
            Canvas.GetPanel<GameOverPanel>().BackClickEvent += Leave;

            var infoPanel = Canvas.GetPanel<InfoPanel>();
            infoPanel.Open();
            infoPanel.UpdateProgressColor(GameKind);
            infoPanel.UpdateTimer(_config.Duration);
            infoPanel.UpdateScore(0);
            infoPanel.UpdateProgress(this);
        }

        private void Run()
        {
            RunGame();
            StartStage();
        }

        /// <summary>
        /// A new run: score and time from the start, the game counted as started.
        /// </summary>
        public virtual void RunGame()
        {
            Canvas.GetPanel<GameOverPanel>().Close();

            Score = 0;
            if (NullProgressOnStart)
                Progress = 0;
            _timeLeft = _config.Duration;
            IsTimerOver = false;
            _isRunning = true;

            var infoPanel = Canvas.GetPanel<InfoPanel>();
            infoPanel.UpdateScore(Score);
            infoPanel.UpdateTimer(_config.Duration);
            infoPanel.UpdateProgress(this);

            GamesSystem.StartGame(GameName);
        }

        public virtual void StartStage()
        {
        }

        protected void Update()
        {
            if (!_isRunning || IsTimerOver)
                return;

            var shown = Mathf.CeilToInt(_timeLeft);
            _timeLeft -= Time.deltaTime;
            if (Mathf.CeilToInt(_timeLeft) != shown)
                Canvas.GetPanel<InfoPanel>().UpdateTimer(Mathf.Max(0, Mathf.CeilToInt(_timeLeft)));
            // The stage under way is finished; EndStageState then ends the run.
            if (_timeLeft <= 0f)
                IsTimerOver = true;
        }

        public void StageSuccess()
        {
            IsLastStageSuccess = true;
            IsLastLevelUp = IsLastLevelDown = IsLastLevelFakeDown = false;
            Score += SharedStageConfig.Points;
            Progress++;
            if (Progress >= SharedStageConfig.Passing)
            {
                Level++;
                Progress = 0;
                IsLastLevelUp = true;
            }

            UpdateInfo();
        }

        /// <summary>
        /// A failure takes one success of the level back, or all with NullProgressOnFailed; with
        /// none left the level goes down, and at level 1 it only seems to.
        /// </summary>
        public void StageFailed()
        {
            IsLastStageSuccess = false;
            IsLastLevelUp = IsLastLevelDown = IsLastLevelFakeDown = false;
            if (Progress > 0)
            {
                Progress = NullProgressOnFailed ? 0 : Progress - 1;
            }
            else if (Level > 1)
            {
                Level--;
                Progress = SharedStageConfig.Passing - 1;
                IsLastLevelDown = true;
            }
            else
            {
                IsLastLevelFakeDown = true;
            }

            UpdateInfo();
        }

        private void UpdateInfo()
        {
            var infoPanel = Canvas.GetPanel<InfoPanel>();
            infoPanel.UpdateScore(Score);
            infoPanel.UpdateProgress(this);
        }

        /// <summary>
        /// The end of a run: its result recorded by its type, then the game-over panel.
        /// </summary>
        public virtual void GameComplete()
        {
            _isRunning = false;

            if (GameType == GameType.Tournament)
            {
                GamesSystem.CompleteTournamentGame(GameName, Score);
                global::Game.Remote.Server.SetTournamentScore(User.SID.value, Score, DB.Load);
                PuzzlesSystem.CompletePuzzle(GamePuzzle.PlayInTournament);
            }
            else
            {
                GamesSystem.CompleteGame(GameName, Score, _config.ReferenceScore);
                if (GameType == GameType.Practice)
                    User.UpdateTrainingGame(GameName);
            }

            if (Score > PuzzlesSystem.WorthMoreThan300Points)
                PuzzlesSystem.CompletePuzzle(GamePuzzle.WorthMoreThan300);
            if (GamesSystem.GetGameModel(GameName).Completions >= PuzzlesSystem.PersistenceCount)
                PuzzlesSystem.CompletePuzzle(GamePuzzle.Persistence);

            var panel = Canvas.GetPanel<GameOverPanel>();
            panel.UpdateGameName(GameName);
            panel.UpdateKind(GameKind);
            panel.UpdateScore(Score);
            panel.UpdateResults(GamesSystem.GetGameModel(GameName));
            panel.UpdateProgress(GamesSystem.GetAveragePQ(GameKind));
            panel.UpdateButtonAccess(GameType != GameType.Tournament);
            panel.Open();
        }

        /// <summary>
        /// Back to the screen before the game, or the main screen when there is none.
        /// </summary>
        private void Leave()
        {
            if (UI.BackFromScreen() == null)
                UI.ShowScreen("MainScreen");
        }

        /// <summary>
        /// A game lives while its screen shows; hidden, it is gone.
        /// </summary>
        protected void OnDisable()
        {
            Destroy(gameObject);
        }

        protected void OnDestroy()
        {
            if (StateMachine != null)
                StateMachine.Terminate();
        }
    }
}
