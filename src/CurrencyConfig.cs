using UnityEngine;

/// <summary>
/// Rewards: the daily bonus (multiplied by the day in a row), all puzzles, and each achievement
/// level (index = level - 1).
/// </summary>
public class CurrencyConfig : ScriptableObject
{
    public CurrencyValue DailyBonus;
    public CurrencyValue Puzzle;
    public CurrencyValue[] Achievements;
}
