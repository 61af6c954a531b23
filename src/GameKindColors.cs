/*
 * Holds a ScriptableObject asset with one colour set per game kind, each with four roles. GetColor
 * picks the set by kind and then the colour by role.
 */
using System;
using UnityEngine;

/// <summary>
/// The four colours of each game kind.
/// </summary>
public class GameKindColors : ScriptableObject
{
    public enum Type
    {
        Primary,
        Secondary,
        Accent,
        Alternative
    }

    [Serializable]
    public class KindColors
    {
        public Color Primary = Color.white;
        public Color Secondary = Color.white;
        public Color Accent = Color.white;
        public Color Alternative = Color.white;
    }

    public KindColors Memory;
    public KindColors Attention;
    public KindColors Thinking;

    public Color GetColor(GameKind kind, Type type)
    {
        // Any kind other than Memory or Attention gets the Thinking colours.
        var colors = kind == GameKind.Memory ? Memory : kind == GameKind.Attention ? Attention : Thinking;
        switch (type)
        {
            case Type.Primary: return colors.Primary;
            case Type.Secondary: return colors.Secondary;
            case Type.Accent: return colors.Accent;
            // Alternative and any role value outside the first three fall through to the
            // alternative colour.
            default: return colors.Alternative;
        }
    }
}
