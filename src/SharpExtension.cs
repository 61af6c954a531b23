/*
 * Extension helpers that read loosely typed values out of Hashtables and ArrayLists with
 * fallbacks, plus iteration, counting, clamping and number-abbreviation helpers for lists and
 * arrays. The Hashtable readers check for the key, then delegate to the object converters, which
 * return the default for null and otherwise parse or convert. The ArrayList readers build typed
 * arrays element by element through the same converters.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public static class SharpExtension
{
    /// <summary>
    /// Predicate used by ExCount; an element is counted when it returns true.
    /// </summary>
    public delegate bool ExCountFunc<in T>(T e);

    /// <summary>
    /// Suffixes indexed by how many times ToShortNumberString divided by 1000; the first entry is
    /// used when no division happened.
    /// </summary>
    private static string[] _shortNumberPostfix = new[] {"", "K", "M", "B", "T"};

    public static void ExEach<T>(this List<T> list, Action<T> func)
    {
        foreach (T t in list)
            func(t);
    }

    public static void ExEach<T>(this T[] list, Action<T> func)
    {
        foreach (T t in list)
            func(t);
    }

    public static void ExEach<T>(this List<T> list, Action<T, int> func)
    {
        for (int i = 0; i < list.Count; ++i)
            func(list[i], i);
    }

    public static void ExEach<T>(this T[] list, Action<T, int> func)
    {
        for (int i = 0, imax = list.Length; i < imax; ++i)
            func(list[i], i);
    }

    /// <summary>
    /// These overloads pass only the index, not the element.
    /// </summary>
    public static void ExEach<T>(this List<T> list, Action<int> func)
    {
        for (int i = 0; i < list.Count; ++i)
            func(i);
    }

    public static void ExEach<T>(this T[] list, Action<int> func)
    {
        for (int i = 0, imax = list.Length; i < imax; ++i)
            func(i);
    }

    public static int ExCount<T>(this List<T> list, ExCountFunc<T> func)
    {
        int counter = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            if (func(list[i])) ++counter;
        }

        return counter;
    }

    public static int ExCount<T>(this T[] list, ExCountFunc<T> func)
    {
        int counter = 0;
        for (int i = 0, imax = list.Length; i < imax; ++i)
        {
            if (func(list[i])) ++counter;
        }

        return counter;
    }

    /// <summary>
    /// ArrayList 을 받아 T 형 배열로 반환.
    /// </summary>
    public static T[] ToArrayAs<T>(this object obj) where T : class
    {
        // obj must be an ArrayList; elements that are not a T become null in the result.
        ArrayList array = obj as ArrayList;
        T[] m = new T[array.Count];
        for (int i = 0; i < array.Count; ++i)
        {
            m[i] = array[i] as T;
        }

        return m;
    }

    //
    // Hashtable Extension
    //

    public static string ToStr(this Hashtable hash, string key, string defaultValue)
    {
        if (hash.ContainsKey(key))
        {
            return hash[key].ToStr(defaultValue);
        }

        return defaultValue;
    }


    public static int ToInt(this Hashtable hash, string key, int defaultValue = 0)
    {
        // Unlike the other Hashtable readers, this one returns the default for a null hash.
        if (hash != null && hash.ContainsKey(key))
        {
            return hash[key].ToInt(defaultValue);
        }

        return defaultValue;
    }

    public static float ToFloat(this Hashtable hash, string key, float defaultValue = 0.0f)
    {
        if (hash.ContainsKey(key))
        {
            return hash[key].ToFloat(defaultValue);
        }

        return defaultValue;
    }

    public static bool ToBool(this Hashtable hash, string key, bool defaultValue = false)
    {
        if (hash.ContainsKey(key))
        {
            return hash[key].ToBool(defaultValue);
        }

        return defaultValue;
    }

    public static bool KeyEquals(this Hashtable hash, string key, object value)
    {
        // With object operands, == compares references, so a stored boxed 5 does not match a
        // separately boxed 5; the int overload below converts the stored value instead.
        if (hash != null && hash.ContainsKey(key) && hash[key] == value)
        {
            return true;
        }

        return false;
    }

    public static bool KeyEquals(this Hashtable hash, string key, int value)
    {
        // The stored value goes through ToInt, so a string "7" matches 7, and an unparsable value
        // becomes 0 and matches 0.
        if (hash != null && hash.ContainsKey(key) && hash[key].ToInt() == value)
        {
            return true;
        }

        return false;
    }

    public static string Print(this Hashtable hash)
    {
        StringBuilder s = new StringBuilder();
        foreach (object k in hash.Keys)
        {
            // Writes one key=value line per entry, in the Hashtable's enumeration order.
            s.Append(k + "=" + hash[k] + "\n");
        }

        return s.ToString();
    }

    //
    // Object Extension
    //
    public static int ToInt(this object obj, int defaultValue = 0)
    {
        if (obj == null)
        {
            return defaultValue;
        }

        int n = defaultValue;

        // Parses the text form, so " 42 " gives 42, while "4.5" or a float 3.9 fails to parse and
        // gives defaultValue.
        if (!int.TryParse(obj.ToString().Trim(), out n))
            n = defaultValue;

        return n;
    }

    public static bool ToBool(this object obj, bool defaultValue = false)
    {
        // Convert.ToBoolean here and Convert.ToSingle below throw on values they cannot convert
        // rather than falling back to the default.
        return obj == null ? defaultValue : Convert.ToBoolean(obj);
    }

    public static string ToStr(this object obj, string defaultValue = "")
    {
        return obj == null ? defaultValue : obj.ToString();
    }

    public static string StrTrim(this string obj)
    {
        return obj == null ? obj : obj.Trim();
    }

    public static float ToFloat(this object obj, float defaultValue = 0.0f)
    {
        return obj == null ? defaultValue : Convert.ToSingle(obj);
    }

    public static DateTime ToDateTime(this object obj, DateTime defaultValue)
    {
        return obj == null ? defaultValue : Convert.ToDateTime(obj);
    }

    //
    // Array Extension
    //
    public static int[] ToIntArray(this object obj)
    {
        ArrayList array = obj as ArrayList;
        // Non-ArrayList input gives an empty array; ToBoolArray and ToFloatArray below require an
        // ArrayList.
        if (array == null) return new int[0];

        int[] m = new int[array.Count];
        for (int i = 0; i < array.Count; ++i)
        {
            m[i] = array[i].ToInt();
        }

        return m;
    }

    public static bool[] ToBoolArray(this object obj)
    {
        ArrayList array = obj as ArrayList;
        bool[] m = new bool[array.Count];
        for (int i = 0; i < array.Count; ++i)
        {
            m[i] = array[i].ToBool();
        }

        return m;
    }

    public static float[] ToFloatArray(this object obj)
    {
        ArrayList array = obj as ArrayList;
        float[] m = new float[array.Count];
        for (int i = 0; i < array.Count; ++i)
        {
            m[i] = array[i].ToFloat();
        }

        return m;
    }

    //
    // Number
    //
    public static int Between(this int num, int min, int max)
    {
        // max is tested first, so when min exceeds max it wins: Between(5, 10, 0) returns 0.
        if (num > max) return max;
        if (num < min) return min;
        return num;
    }

    public static float Between(this float num, float min, float max)
    {
        if (num > max) return max;
        if (num < min) return min;
        return num;
    }

    //
    // Dictionary<string,object>
    //
    public static string ToStringFull(this Dictionary<string, object> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var e in list)
            sb.AppendLine(e.Key + "=" + e.Value);
        return sb.ToString();
    }

    //
    // Short Number
    //
    public static string ToShortNumberString(this int value)
    {
        return ToShortNumberString((float) value);
    }

    public static string ToShortNumberString(this float value)
    {
        var postfixIndex = 0;
        // Divides by 1000 while above 10000: 12345 becomes 12.345 and prints "12K"; 25000000 goes
        // to 25000 then 25 and prints "25M". Exactly 10000 is not divided and prints "10000".
        while (value > 10000)
        {
            value /= 1000;
            postfixIndex++;
            // Stops at the last suffix, so huge values are divided no further than T.
            if (postfixIndex >= _shortNumberPostfix.Length - 1) break;
        }

        if (postfixIndex == 0)
            return ((int) value).ToString();
        // The 0 format prints no decimals, rounding the scaled value.
        return string.Format("{0:0}{1}", value, _shortNumberPostfix[postfixIndex]);
    }
}
