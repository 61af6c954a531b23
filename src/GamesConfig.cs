using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trainers of each kind, the game the puzzles unlock and the game the first start plays.
/// </summary>
public class GamesConfig : ScriptableObject
{
    public List<GameInfo> Memory;
    public List<GameInfo> Attention;
    public List<GameInfo> Thinking;

    public string PuzzleGame;
    public string TutorialGame;

    /// <summary>
    /// Null for a name that is in no list.
    /// </summary>
    public GameInfo GetGameInfo(string name)
    {
        foreach (var list in new[] { Memory, Attention, Thinking })
        {
            var info = list.Find(i => i.Name == name);
            if (info != null)
                return info;
        }

        return null;
    }
}
