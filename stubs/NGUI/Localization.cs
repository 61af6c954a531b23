// Stand-in for NGUI's Localization: texts by key for the current language from a Resources
// "Localization" CSV when there is one (header "KEY,<language>,..."), else the key itself.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> _texts;
    static string[] _languages = new string[0];
    static string _language;

    static Dictionary<string, string[]> Texts
    {
        get
        {
            if (_texts != null) return _texts;
            _texts = new Dictionary<string, string[]>();
            var asset = Resources.Load<TextAsset>("Localization");
            if (asset == null) return _texts;
            var rows = asset.text.Replace("\r", "").Split('\n');
            for (int i = 0; i < rows.Length; i++)
            {
                var cells = Split(rows[i]);
                if (i == 0) _languages = cells.GetRange(1, cells.Count - 1).ToArray();
                else if (cells.Count > 1) _texts[cells[0]] = cells.GetRange(1, cells.Count - 1).ToArray();
            }
            return _texts;
        }
    }

    static List<string> Split(string row)
    {
        var cells = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < row.Length; i++)
        {
            var c = row[i];
            if (c == '"' && quoted && i + 1 < row.Length && row[i + 1] == '"') { cell.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Length = 0; }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
    }

    /// <summary>The saved "Language", else the first of the CSV, else English; setting it saves it.</summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(_language))
            {
                var texts = Texts;
                _language = PlayerPrefs.GetString("Language", _languages.Length > 0 ? _languages[0] : "English");
            }
            return _language;
        }
        // Setting the language here only stores it and saves it to PlayerPrefs, whereas NGUI's own
        // setter also loads that language and makes the labels on screen localize again.
        set
        {
            if (_language == value) return;
            _language = value;
            PlayerPrefs.SetString("Language", value);
        }
    }

    public static bool Exists(string key) { return Texts.ContainsKey(key); }

    public static string Get(string key)
    {
        string[] values;
        if (key != null && Texts.TryGetValue(key, out values))
        {
            var index = System.Array.IndexOf(_languages, language);
            if (index >= 0 && index < values.Length && values[index] != "") return values[index].Replace("\\n", "\n");
        }
        return key;
    }

    /// <summary>Forgets the chosen language, so it is read again from PlayerPrefs.</summary>
    internal static void Reset() { _language = null; }
}
