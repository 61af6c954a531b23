using System;

namespace Games.Game_1_2_2_10 {
    
    /// <summary>
    /// One spreadsheet row per stage. Columns and Rows come from a single "c,r" cell, and
    /// RememberTime is in seconds.
    /// </summary>
    [Serializable]
    public class GameStageConfig {
        public int ItemsCount;
        public int Columns;
        public int Rows;
        public int Tips;
        public int FakeItemStage;
        public int RememberTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig {
        public GameStageConfig[] Stages;
        public override string[,] Load(string csv) {
            var grid = base.Load(csv);
            // Columns before index 4 of the second dimension are headers and are skipped.
            const int cellOffset = 4;
            // Note that GetUpperBound is the last index, not the length, so this counts one column
            // fewer than there are after the offset.
            int upper = grid.GetUpperBound(1) - cellOffset;
            Stages = new GameStageConfig[upper];
            for (int i = 0; i < upper; i++) {
                int cellIndex = i + cellOffset;
                // Split can give a single part if the cell has no comma; split[1] would then throw
                // IndexOutOfRangeException instead of FormatException.
                var split = grid[4, cellIndex].Split(',');
                GameStageConfig stage = new GameStageConfig();
                // The cell reference in each error is written as letter plus cellIndex + 1, to
                // match spreadsheet numbering.
                if (!Int32.TryParse(grid[3, cellIndex], out stage.ItemsCount)) throw new FormatException(String.Format("Invalid config format, cell=D{0}", cellIndex + 1));
                if (!Int32.TryParse(split[0], out stage.Columns)) throw new FormatException(String.Format("Invalid config format, cell=E{0}", cellIndex + 1));
                if (!Int32.TryParse(split[1], out stage.Rows)) throw new FormatException(String.Format("Invalid config format, cell=E{0}", cellIndex + 1));
                if (!Int32.TryParse(grid[5, cellIndex], out stage.Tips)) throw new FormatException(String.Format("Invalid config format, cell=F{0}", cellIndex + 1));
                if (!Int32.TryParse(grid[6, cellIndex], out stage.FakeItemStage)) throw new FormatException(String.Format("Invalid config format, cell=G{0}", cellIndex + 1));
                if (!Int32.TryParse(grid[7, cellIndex], out stage.RememberTime)) throw new FormatException(String.Format("Invalid config format, cell=H{0}", cellIndex + 1));
                Stages[i] = stage;
            }
            return grid;
        }
    }

}
