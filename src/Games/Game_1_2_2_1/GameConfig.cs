/*
 * Config types for this game: a stage carries no settings, and Load returns the grid parsed by
 * SharedGameConfig unchanged.
 */
using System;

namespace Games.Game_1_2_2_1 {
    
    [Serializable]
    public class GameStageConfig {       
    }

    [Serializable]
    public class GameConfig : SharedGameConfig {
        public GameStageConfig[] Stages;
        public override string[,] Load(string csv) {
            return base.Load(csv);
        }
    }

}
