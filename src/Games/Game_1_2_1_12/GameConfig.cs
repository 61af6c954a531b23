using System;

namespace Games.Game_1_2_1_12
{
    [Serializable]
    public class GameStageConfig
    {
        public int Size;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            throw new NotImplementedException();
        }
    }
}
