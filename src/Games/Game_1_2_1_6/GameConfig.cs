/*
 * Reads per-stage settings for this game from the CSV grid returned by the shared loader, building
 * one GameStageConfig per row from StagesOffset on.
 */
using System;

namespace Games.Game_1_2_1_6
{
    [Serializable]
    public class GameStageConfig
    {
        public float ShowTime;
        public float ShowDelay;
        public int Step;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        /// <summary>
        /// Grid width that CreateStageState uses to turn a cell index into a column and a row.
        /// </summary>
        public const int Columns = 3;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var data = base.Load(csv);

            var position = StagesOffset;
            // With an upper bound of 12 and a StagesOffset of 2, ten stages are read, from rows 2
            // to 11.
            var count = (data.GetUpperBound(1) - position);
            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var row = (i + position);
                var showTime = 0;
                var showDelay = 0;
                var config = new GameStageConfig();

                // The message names the spreadsheet cell, with row + 1 giving the one-based row
                // number.
                if (!int.TryParse(data[3, row], out showTime))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));

                if (!int.TryParse(data[4, row], out showDelay))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", row + 1));

                if (!int.TryParse(data[5, row], out config.Step))
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", row + 1));

                // Columns D and E hold whole milliseconds, so 1500 becomes 1.5 seconds.
                config.ShowTime = showTime * 0.001f;
                config.ShowDelay = showDelay * 0.001f;

                Stages[i] = config;
            }

            return data;
        }
    }
}
