/*
 * Parses the CSV into one stage entry per row after the shared header rows, reading the grid size
 * from column D.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_3
{
    [Serializable]
    public class GameStageConfig
    {        
        public int Columns; // D
        public int Rows; // D
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {        
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var matrix = base.Load(csv);

            // Stages are the rows from StagesOffset up to one before the last row index, so a last
            // index of 10 with offset 2 gives 8 stages.
            var count = matrix.GetUpperBound(1) - StagesOffset;

            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var row = i + StagesOffset;

                /**
				 * D - Columns, Rows
				 * 
				 */

                var data = matrix[3, row].Split(new[] { ',' });               
                var stage = new GameStageConfig();

                // data is column D split on commas as "columns,rows", so "4,3" gives 4 columns and
                // 3 rows. The matrix row is zero-based, so the error names row + 1.
                if (!int.TryParse(data[0], out stage.Columns))
                {
                    throw new FormatException($"Invalid config format, cell=D{row + 1}");
                }
                if (!int.TryParse(data[1], out stage.Rows))
                {
                    throw new FormatException($"Invalid config format, cell=D{row + 1}");
                }

                Stages[i] = stage;
            }

            return matrix;
        }
    }
}
