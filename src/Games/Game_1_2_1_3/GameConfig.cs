/*
 * Parses this game's stage rows from the CSV after the base loader has built the raw cell grid.
 * For each row, column D holds the marked item count, column E a "columns,rows" pair and column F
 * the remember time in seconds. A cell that does not parse as an integer throws FormatException
 * naming that cell.
 */
namespace Games.Game_1_2_1_3
{
    using System;
    using UnityEngine;

    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;

        public int RememberTime;

        public int Columns;

        public int Rows;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var rawData = base.Load(csv);
            var startCheckRow = StagesOffset;
            // Reads rows StagesOffset through GetUpperBound(1)-1.
            var rowsCount = rawData.GetUpperBound(1) - startCheckRow;

            Stages = new GameStageConfig[rowsCount];

            for (int i = 0; i < rowsCount; i++)
            {
                var currentRow = i + startCheckRow;
                // Column E packs the grid size as "columns,rows": "4,3" gives 4 columns and 3
                // rows.
                var components = rawData[4, currentRow].Split(new []{','});
                var stageConfig = new GameStageConfig();

                if (!int.TryParse(rawData[3, currentRow], out stageConfig.ItemsCount))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", currentRow + 1));
                }

                // A failure in either part of the pair reports cell E, since both come from that
                // one cell.
                if (!int.TryParse(components[0], out stageConfig.Columns))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", currentRow + 1));
                }

                if (!int.TryParse(components[1], out stageConfig.Rows))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", currentRow + 1));
                }

                if (!int.TryParse(rawData[5, currentRow], out stageConfig.RememberTime))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", currentRow + 1));
                }

                Stages[i] = stageConfig;
            }

            return rawData;
        }
    }
}
