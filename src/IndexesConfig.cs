using UnityEngine;

/// <summary>
/// PQ settings: the ascending wreath thresholds (one per wreath), the fraction added to a kind's
/// PQ and the highest PQ a kind can reach.
/// </summary>
public class IndexesConfig : ScriptableObject
{
    public float[] Values;
    public float ExtraIndexPct;
    public float MaximumIndex;
}
