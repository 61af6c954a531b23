/*
 * Parses per-stage settings out of the CSV matrix returned by the base loader, reading column D as
 * ItemsCount and column E as RememberTime on each stage row.
 */
using System;

namespace Games.Game_1_2_1_1
{
    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;
        public int RememberTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 3;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var matrix = base.Load(csv);

            var offset = StagesOffset;
            // GetUpperBound gives the last row index, so a last index of 9 with StagesOffset 2
            // gives 7 stages, read from rows 2 to 8.
            var stageCount = matrix.GetUpperBound(1) - offset;

            Stages = new GameStageConfig[stageCount];

            for (var i = 0; i < stageCount; i++)
            {
                var row = i + offset;

                var config = new GameStageConfig();

                if (!int.TryParse(matrix[3, row], out config.ItemsCount))
                {
                    // row + 1 turns the zero-based row into a spreadsheet row, so row 5 is
                    // reported as D6.
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));
                }

                if (!int.TryParse(matrix[4, row], out config.RememberTime))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", row + 1));
                }

                Stages[i] = config;
            }

            return matrix;
        }
    }
}
