/*
 * Holds this game's per-stage settings, parsed from the shared CSV after the base loader has
 * filled the raw cell grid. Each row from StagesOffset on becomes one GameStageConfig, read from
 * columns D and E.
 */
namespace Games.Game_1_2_1_2
{
    using System;

    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;

        public int RememberTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        /// <summary>
        /// The grid size is fixed for every stage rather than read from the table.
        /// </summary>
        public const int Columns = 3;
        public const int Rows = 4;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var rawData = base.Load(csv);
            var startCheckRow = StagesOffset;
            // Reads rows StagesOffset through GetUpperBound(1)-1: with an upper bound of 10 and an
            // offset of 2, that is 8 stages, rows 2 to 9.
            var rowsCount = rawData.GetUpperBound(1) - startCheckRow;

            Stages = new GameStageConfig[rowsCount];

            for (int i = 0; i < rowsCount; i++)
            {
                var currentRow = i + startCheckRow;
                var stageConfig = new GameStageConfig();

                if (!int.TryParse(rawData[3, currentRow], out stageConfig.ItemsCount))
                {
                    // Column index 3 is spreadsheet column D, and currentRow + 1 turns the 0-based
                    // row into the sheet's 1-based row number.
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", currentRow + 1));
                }

                if (!int.TryParse(rawData[4, currentRow], out stageConfig.RememberTime))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", currentRow + 1));
                }

                Stages[i] = stageConfig;
            }

            return rawData;
        }
    }
}
