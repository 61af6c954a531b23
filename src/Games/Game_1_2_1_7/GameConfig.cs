/*
 * Reads one RememberTime per stage from column D of the CSV grid, starting at StagesOffset, and
 * defines the 3 × 4 grid size.
 */
using System;

namespace Games.Game_1_2_1_7
{
    [Serializable]
    public class GameStageConfig
    {
        public int RememberTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 3;
        /// <summary>
        /// Columns × Rows (12) caps ItemsSequence in CreateStageState.
        /// </summary>
        public const int Rows = 4;

        public GameStageConfig[] Stages;


        public override string[,] Load(string csv)
        {
            var data = base.Load(csv);

            var position = StagesOffset;
            var count = (data.GetUpperBound(1) - position);
            Stages = new GameStageConfig[count];

            for (int i = 0; i < count; i++)
            {
                var row = (i + position);
                var config = new GameStageConfig();

                // The value stays the integer read from the sheet, with no unit conversion.
                if (!int.TryParse(data[3, row], out config.RememberTime))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", row + 1));

                Stages[i] = config;
            }

            return data;
        }
    }
}
