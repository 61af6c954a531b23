/*
 * Reads the per-stage settings of the memory game from the grid parsed by the shared loader. For
 * each row from StagesOffset on, it reads min/max ranges from columns D and E and two integers
 * from columns F and G. It stores the results in Stages, one entry per row.
 */
using System;

using UnityEngine;

using DorveViaCommon;

namespace Games.Game_1_2_1_5
{
    [Serializable]
    public class GameStageConfig
    {
        /// <summary>
        /// The min/max pairs are used as inclusive bounds: CreateStageState passes Max + 1 to
        /// Random.Range, whose integer upper bound is exclusive.
        /// </summary>
        public int ItemsCountMin;
        public int ItemsCountMax;
        public int ActivesCountMin;
        public int ActivesCountMax;
        /// <summary>
        /// Holds the column F value scaled by one thousandth.
        /// </summary>
        public float RememberTime;
        public int ExecuteTime;
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {
        public const int Columns = 3;
        public const int Rows = 4;

        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            var lines = base.Load(csv);

            var levelOffset = StagesOffset;
            var levelCount = lines.GetUpperBound(1) - levelOffset;

            Stages = new GameStageConfig[levelCount];

            for (int i = 0; i < levelCount; i++)
            {
                var line = i + levelOffset;

                // Cells D and E each hold two comma-separated integers. For example, "3,6" gives
                // min 3 and max 6.
                var itemsFields = lines[3, line].Split(',');
                var activesFields = lines[4, line].Split(',');

                var stage = new GameStageConfig();

                if (!int.TryParse(itemsFields[0], out stage.ItemsCountMin))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", line + 1));

                if (!int.TryParse(itemsFields[1], out stage.ItemsCountMax))
                    throw new FormatException(string.Format("Invalid config format, cell=D{0}", line + 1));

                if (!int.TryParse(activesFields[0], out stage.ActivesCountMin))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", line + 1));

                if (!int.TryParse(activesFields[1], out stage.ActivesCountMax))
                    throw new FormatException(string.Format("Invalid config format, cell=E{0}", line + 1));

                // The cell is parsed into a local integer because the target field is a float that
                // needs scaling.
                int rememberTime;
                if (!int.TryParse(lines[5, line], out rememberTime))
                    throw new FormatException(string.Format("Invalid config format, cell=F{0}", line + 1));

                // Column G is stored unscaled, unlike column F.
                if (!int.TryParse(lines[6, line], out stage.ExecuteTime))
                    throw new FormatException(string.Format("Invalid config format, cell=G{0}", line + 1));

                // A cell value of 2500 becomes 2.5.
                stage.RememberTime = rememberTime * 0.001f;

                Stages[i] = stage;
            }

            return lines;
        }
    }
}
