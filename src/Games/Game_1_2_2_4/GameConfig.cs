/*
 * Parses the CSV into one stage entry per row after the shared header rows: item count from D,
 * texture count from E and grid size from F.
 */
using System;

namespace Games.Game_1_2_2_4
{
    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;
        public int TexCount;
        public int Columns;
        public int Rows;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Items = 3;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var matrix = base.Load(csv);

            // The stage count is the matrix's last row index minus StagesOffset.
            var count = matrix.GetUpperBound(1) - StagesOffset;

            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var row = i + StagesOffset;

                /**
				 * D - ItemsCount
				 * E - TexCount
				 * F - Columns, Rows
				 * 
				 */

                var data = matrix[5, row].Split(new[] { ',' });
                var stage = new GameStageConfig();

                // Column indices 3, 4 and 5 are D, E and F. F holds "columns,rows", already split
                // into data, so "3,2" gives 3 columns and 2 rows. The messages name row + 1
                // because the matrix row is zero-based.
                if (!int.TryParse(matrix[3, row], out stage.ItemsCount))
                {
                    throw new FormatException($"Invalid config format, cell=D{row + 1}");
                }
                if (!int.TryParse(matrix[4, row], out stage.TexCount))
                {
                    throw new FormatException($"Invalid config format, cell=E{row + 1}");
                }
                if (!int.TryParse(data[0], out stage.Columns))
                {
                    throw new FormatException($"Invalid config format, cell=F{row + 1}");
                }
                if (!int.TryParse(data[1], out stage.Rows))
                {
                    throw new FormatException($"Invalid config format, cell=F{row + 1}");
                }

                Stages[i] = stage;
            }

            return matrix;
        }
    }
}
