/*
 * Fixes a 4 by 5 board and reads three whole-number settings per stage from columns D, E and F of
 * the config grid.
 */
using System;

namespace Games.Game_1_2_1_11
{
    [Serializable]
    public class GameStageConfig
    {
        public int StepsAhead;
        public int StepsSpeed;
        public int EmptyCells;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 4;
        public const int Rows = 5;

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
                
                // A cell that is not an integer stops loading with a FormatException naming it in
                // spreadsheet form, so row index 4 is reported as D5, E5 or F5.
                if (!int.TryParse(grid[3, index], out stage.StepsAhead))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", index + 1));
                if (!int.TryParse(grid[4, index], out stage.StepsSpeed))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", index + 1));
                if (!int.TryParse(grid[5, index], out stage.EmptyCells))
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", index + 1));
                
                Stages[i] = stage;
            }

            return grid;
        }
    }
}
