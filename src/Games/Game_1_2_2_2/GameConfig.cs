/*
 * Declares this game's config types: the stage entry has no fields, and Load passes the CSV
 * straight to the shared parser.
 */
using System;
using UnityEngine;

namespace Games.Game_1_2_2_2
{
    [Serializable]
    public class GameStageConfig
    {
       
    }

    [Serializable]
    public class GameConfig : SharedGameConfig
    {        
        public GameStageConfig[] Stages;

        public override string[,] Load(string csv)
        {
            return base.Load(csv);
        }

    }
}
