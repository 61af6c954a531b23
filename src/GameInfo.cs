using System;

/// <summary>
/// A trainer in GamesConfig: its name (the prefab, config and localisation prefix) and its cost; a
/// Cost of 0 makes it free.
/// </summary>
[Serializable]
public class GameInfo
{
    public string Name;
    public CurrencyValue Cost;
}
