using System;
using System.Collections.Generic;
using System.Text;

namespace Games
{
    /// <summary>
    /// The columns every stage row starts with: A the level, B the successes that pass it, C the
    /// points a won stage scores.
    /// </summary>
    [Serializable]
    public class SharedStageConfig
    {
        public int Level;
        public int Passing;
        public int Points;
    }

    /// <summary>
    /// A game's config sheet exported as CSV. Rows 0-3 are headers; among them a row "Time,<s>"
    /// gives the run's length in seconds and a row "Reference,<score>" the score a run is measured
    /// against for the PQ. Stage rows start at row 4; the last row, which a final newline leaves
    /// empty, is not a stage.
    /// </summary>
    [Serializable]
    public class SharedGameConfig
    {
        public const int StagesOffset = 4;

        public int Duration;
        public int ReferenceScore;
        public SharedStageConfig[] SharedStages;

        /// <summary>
        /// Returns matrix[column, row]: the rows split on newlines, the cells on commas outside
        /// "quotes", short rows padded with empty cells.
        /// </summary>
        public virtual string[,] Load(string csv)
        {
            var rows = new List<List<string>>();
            foreach (var line in csv.Split('\n'))
                rows.Add(SplitRow(line.TrimEnd('\r')));

            var columns = 0;
            foreach (var row in rows)
                columns = Math.Max(columns, row.Count);

            var matrix = new string[columns, rows.Count];
            for (var r = 0; r < rows.Count; r++)
                for (var c = 0; c < columns; c++)
                    matrix[c, r] = c < rows[r].Count ? rows[r][c] : string.Empty;

            for (var r = 0; r < StagesOffset && r <= matrix.GetUpperBound(1); r++)
            {
                if (matrix[0, r] == "Time")
                    Duration = ParseCell(matrix, 1, r);
                if (matrix[0, r] == "Reference")
                    ReferenceScore = ParseCell(matrix, 1, r);
            }

            if (Duration <= 0 || ReferenceScore <= 0)
                throw new FormatException("Invalid config format, a header row \"Time\" or \"Reference\" is missing");

            var stageCount = matrix.GetUpperBound(1) - StagesOffset;
            if (stageCount < 1)
                throw new FormatException("Invalid config format, no stage rows");

            SharedStages = new SharedStageConfig[stageCount];
            for (var i = 0; i < stageCount; i++)
            {
                var row = i + StagesOffset;
                SharedStages[i] = new SharedStageConfig
                {
                    Level = ParseCell(matrix, 0, row),
                    Passing = ParseCell(matrix, 1, row),
                    Points = ParseCell(matrix, 2, row)
                };
                if (SharedStages[i].Passing < 1)
                    throw new FormatException(string.Format("Invalid config format, cell=B{0}", row + 1));
            }

            return matrix;
        }

        private static int ParseCell(string[,] matrix, int column, int row)
        {
            int value;
            if (column > matrix.GetUpperBound(0) || !int.TryParse(matrix[column, row], out value))
                throw new FormatException(string.Format("Invalid config format, cell={0}{1}", (char)('A' + column), row + 1));
            return value;
        }

        private static List<string> SplitRow(string line)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                }
                else
                    cell.Append(c);
            }
            cells.Add(cell.ToString());
            return cells;
        }
    }
}
