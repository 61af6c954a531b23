using System;

namespace Games.Game_1_2_1_12
{
    /// <summary>
    /// One stage row: D Size (the board is Size by Size), E ItemsCount (items on the path), F
    /// ShowTime (ms each step of the path is shown; kept in seconds after loading).
    /// </summary>
    [Serializable]
    public class GameStageConfig
    {
        public int Size;
        public int ItemsCount;
        public float ShowTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var data = base.Load(csv);

            // Stage rows start at sheet row index 4; rows before that are headers.
            var position = StagesOffset;
            var count = (data.GetUpperBound(1) - position);
            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var row = (i + position);
                var showTime = 0;
                var config = new GameStageConfig();

                if (!int.TryParse(data[3, row], out config.Size))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));

                if (!int.TryParse(data[4, row], out config.ItemsCount))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", row + 1));

                if (!int.TryParse(data[5, row], out showTime))
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", row + 1));

                // Milliseconds to seconds: 800 → 0.8 s.
                config.ShowTime = showTime * 0.001f;

                Stages[i] = config;
            }

            return data;
        }
    }
}
