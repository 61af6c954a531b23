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
            // Rows before StagesOffset are headers and are skipped. Note that GetUpperBound is the
            // last index, not the length, so this counts one row fewer than there are from the
            // offset on: the last row, left empty by a final newline, is not a stage.
            int upper = grid.GetUpperBound(1) - StagesOffset;
            Stages = new GameStageConfig[upper];
            for (int i = 0; i < upper; i++) {
                int row = i + StagesOffset;
                // Split can give a single part if the cell has no comma; split[1] would then throw
                // IndexOutOfRangeException instead of FormatException.
                var split = grid[4, row].Split(',');
                GameStageConfig stage = new GameStageConfig();
                // The cell reference in each error is written as letter plus row + 1, to
                // match spreadsheet numbering.
                if (!Int32.TryParse(grid[3, row], out stage.ItemsCount)) throw new FormatException(String.Format("Invalid config format, cell=D{0}", row + 1));
                if (!Int32.TryParse(split[0], out stage.Columns)) throw new FormatException(String.Format("Invalid config format, cell=E{0}", row + 1));
                if (!Int32.TryParse(split[1], out stage.Rows)) throw new FormatException(String.Format("Invalid config format, cell=E{0}", row + 1));
                if (!Int32.TryParse(grid[5, row], out stage.Tips)) throw new FormatException(String.Format("Invalid config format, cell=F{0}", row + 1));
                if (!Int32.TryParse(grid[6, row], out stage.FakeItemStage)) throw new FormatException(String.Format("Invalid config format, cell=G{0}", row + 1));
                if (!Int32.TryParse(grid[7, row], out stage.RememberTime)) throw new FormatException(String.Format("Invalid config format, cell=H{0}", row + 1));
                Stages[i] = stage;
            }
            return grid;
        }
    }

}
