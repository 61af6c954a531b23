using System.Collections.Generic;
using UnityEngine;

namespace Games.Game_1_2_1_12
{
    public class GameController : Game
    {
        public override string SpreadsheetId
        {
            get { throw new System.NotImplementedException(); }
        }

        public GameConfig Config { get; protected set; }

        public GameStageConfig StageConfig
        {
            get { return Config.Stages[Mathf.Clamp(Level, 1, Config.Stages.Length) - 1]; }
        }

        public List<UIItem> Items { get; private set; }
        public List<int> Sequence { get; private set; }
    }
}
