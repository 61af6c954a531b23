/*
 * Reads each stage's item count from column D into Stages after the shared loader has parsed the
 * CSV.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_11
{
    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;
    }
    
    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int ItemsRows = 3;
        
        public GameStageConfig[] Stages;
        
        public override string[,] Load(string csv)
        {
            var matrix = base.Load(csv);
            
            // Counts from StagesOffset up to, but not including, the last row index: an upper
            // bound of 10 with StagesOffset 2 gives 8 stages.
            var count = matrix.GetUpperBound(1) - StagesOffset;
            
            Stages = new GameStageConfig[count];
            
            for (var i = 0; i < count; i++)
            {
                var row = i + StagesOffset;
                var stage = new GameStageConfig();

                // A cell that is not an integer aborts loading and names the cell, with the row
                // shown 1-based.
                if (!int.TryParse(matrix[3, row], out stage.ItemsCount))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));
                }

                Stages[i] = stage;
            }

            return matrix;
        }
    }
}
