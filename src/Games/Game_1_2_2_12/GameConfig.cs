/*
 * Parses the stage table: from each stage row it reads the cat count, the answer time and the
 * colour step, while the board size is fixed at 4 by 5.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_12
{
    [Serializable]
    public class GameStageConfig
    {
        public int Cats;
        public float AnswerTime;
        public int ColorStep;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 4;
        public const int Rows = 5;
        
        public GameStageConfig[] Stages;
        
        public override string[,] Load(string csv)
        {
            var matrix = base.Load(csv);
            
            // With an upper bound of 10 and StagesOffset 2, this reads rows 2 through 9.
            var count = matrix.GetUpperBound(1) - StagesOffset;
            
            Stages = new GameStageConfig[count];
            
            for (var i = 0; i < count; i++)
            {
                var row = i + StagesOffset;
                var stage = new GameStageConfig();

                // A cell that fails to parse stops loading and names that cell, with the row shown
                // 1-based.
                if (!int.TryParse(matrix[3, row], out stage.Cats))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));
                }

                int t;
                // Column E holds milliseconds and is scaled below, so 1500 becomes an AnswerTime
                // of 1.5 seconds.
                if (!int.TryParse(matrix[4, row], out t))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", row + 1));
                }

                if (!int.TryParse(matrix[5, row], out stage.ColorStep))
                {
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", row + 1));
                }
                
                stage.AnswerTime = t * 0.001f;

                Stages[i] = stage;
            }

            return matrix;
        }
    }
}
