/*
 * Lenient parsing of table text with the invariant culture: bad or empty input becomes 0 or false
 * instead of throwing.
 */
using System.Globalization;
using UnityEngine;

public static class Fun
{
    public static int GetInt(string str)
    {
        str = (str ?? "").Trim();
        int i;
        if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        // A decimal string falls back to float parsing and is truncated: '3.7' gives 3 and 'abc'
        // gives 0.
        return (int)GetFloat(str);
    }

    public static int GetInt(float value)
    {
        return (int)value;
    }

    public static float GetFloat(string str)
    {
        float f;
        return float.TryParse((str ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
    }

    public static bool GetBool(string str)
    {
        str = (str ?? "").Trim();
        // 'TRUE' in any case, or text whose whole part is non-zero, is true: '2.5' is true and
        // '0.5' is false.
        return str.ToLowerInvariant() == "true" || GetInt(str) != 0;
    }

    public static bool GetBool(int value)
    {
        return value != 0;
    }

    // "x:y", "x,y" or "[x,y]".
    public static Vec2 GetVec2(string str)
    {
        string[] p = Pair(str);
        return new Vec2(GetInt(p[0]), GetInt(p[1]));
    }

    public static Vector2 GetVector2(string str)
    {
        string[] p = Pair(str);
        return new Vector2(GetFloat(p[0]), GetFloat(p[1]));
    }

    static string[] Pair(string str)
    {
        // Outer brackets and parentheses are stripped, and a missing second part reads as 0:
        // '[3,5]' gives (3,5) and '7' gives (7,0).
        string[] p = (str ?? "").Trim().Trim('[', ']', '(', ')').Split(':', ',');
        return new string[] { p[0], p.Length > 1 ? p[1] : "" };
    }
}
