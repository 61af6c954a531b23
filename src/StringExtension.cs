/*
 * String helpers that replace only the first match, or split on single-character delimiters while
 * keeping each delimiter as its own piece.
 */
using System.Collections.Generic;

public static class StringExtension
{
    public static string ReplaceFirst(this string text, string search, string replace)
    {
        int pos = text.IndexOf(search);
        if (pos < 0)
        {
            return text;
        }

        return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
    }


    public static IEnumerable<string> SplitAndKeep(this string s, char[] delims)
    {
        int start = 0, index;

        while ((index = s.IndexOfAny(delims, start)) != -1)
        {
            // Empty runs between adjacent delimiters are skipped: "a,,b" with ',' yields "a", ",",
            // ",", "b".
            if (index - start > 0) yield return s.Substring(start, index - start);

            yield return s.Substring(index, 1);

            start = index + 1;
        }

        if (start < s.Length)
        {
            yield return s.Substring(start);
        }
    }
}
