/*
 * Fixes a 4 by 4 board and reads one item count per stage from the config grid.
 */
using System;

namespace Games.Game_1_2_1_10
{
    [Serializable]
    public class GameStageConfig
    {
        public int ItemsCount;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 4;
        public const int Rows = 4;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            string[,] grid = base.Load(csv);

            int offset = StagesOffset;
            
            // Stage count is the grid's last row index minus StagesOffset, and stage i reads row i
            // + offset.
            int stages = grid.GetUpperBound(1) - offset;
            Stages = new GameStageConfig[stages];

            for (int i = 0; i < stages; i++)
            {
                var index = i + offset;
                var stage = new GameStageConfig();
                
                // Column index 3 is spreadsheet column D, and the error names the 1-based row, so
                // offset 2 and i = 0 report D3.
                if (!int.TryParse(grid[3, index], out stage.ItemsCount))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", index + 1));
                
                Stages[i] = stage;
            }

            return grid;
        }
    }
}
