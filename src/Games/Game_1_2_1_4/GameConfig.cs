/*
 * Reads the per-stage note settings from the grid parsed by the shared loader. In each row from
 * StagesOffset on, column D gives NotesCount and column E gives NotesPlay.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_4
{
    [Serializable]
    public class GameStageConfig
    {
        public int NotesCount;
        public int NotesPlay;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 3;
        public const int Rows = 4;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var lines = base.Load(csv);

            var levelOffset = StagesOffset;
            // For example, an upper row bound of 10 and an offset of 2 give 8 stages, read from
            // rows 2 through 9.
            var levelCount = lines.GetUpperBound(1) - levelOffset;

            Stages = new GameStageConfig[levelCount];

            for (int i = 0; i < levelCount; i++)
            {
                var line = i + levelOffset;

                var stage = new GameStageConfig();

                // The message names the spreadsheet cell: column index 3 is D, and the zero-based
                // row plus one gives the sheet row.
                if (!int.TryParse(lines[3, line], out stage.NotesCount))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", line + 1));

                if (!int.TryParse(lines[4, line], out stage.NotesPlay))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", line + 1));

                Stages[i] = stage;
            }

            return lines;
        }
    }
}
