using System;
using UnityEngine;

namespace Games.Game_1_2_2_3
{
    /// <summary>
    /// One row of the find-the-duplicate game: the grid size.
    /// </summary>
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
            var list = base.Load(csv);

            // Stage rows start at table row 4; column D (index 3) holds "Columns,Rows", e.g.
            // "4,3".
            var row = 4;
            var count = list.GetUpperBound(1) - row;

            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var o = i + row;

                /**
				 * D - Columns, Rows
				 * 
				 */

                var data = list[3, o].Split(new[] { ',' });               
                var stage = new GameStageConfig();

                // A cell without a comma makes data[1] throw IndexOutOfRange rather than
                // FormatException.
                if (!int.TryParse(data[0], out stage.Columns))
                {
                    throw new FormatException($"Invalid config format, cell=D{o + 1}");
                }
                if (!int.TryParse(data[1], out stage.Rows))
                {
                    throw new FormatException($"Invalid config format, cell=D{o + 1}");
                }

                Stages[i] = stage;
            }

            return list;
        }
    }
}
