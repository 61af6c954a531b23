/*
 * Sets Localization.language at startup from a saved PlayerPrefs choice or the device language,
 * falling back to the configured default when that language isn't listed. ShortName maps a
 * language name to a code by matching positions in two parallel arrays.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;
public class LanguageSystem : MonoBehaviour
{
    private static LanguageSystem _instance;
    /// <summary>
    /// Finds the scene instance lazily when used before Awake runs; this can still be null if no
    /// instance exists.
    /// </summary>
    private static LanguageSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LanguageSystem>();
            }
            return _instance;
        }
    }

    [SerializeField]
    private SystemLanguage _defaultLanguage;

    [SerializeField]
    private SystemLanguage[] _availableLanguages;

    /// <summary>
    /// Matched to _availableLanguages by index, so a shorter array makes ShortName log an exception
    /// and return empty.
    /// </summary>
    [SerializeField]
    private string[] _shortNames;

    protected void Awake()
    {
        _instance = this;

        string currentLanguage = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());

        bool found = false;
        for (int i = 0; i < _availableLanguages.Length; i++)
        {
            if (_availableLanguages[i].ToString() == currentLanguage)
            {
                found = true;
                break;
            }
        }

        Localization.language = found ? currentLanguage : _defaultLanguage.ToString();
    }

    public static string ShortName(string language)
    {
        // Lowercasing both sides makes "english" match English.
        language = language.ToLower();
        for (int i = 0; i < Instance._availableLanguages.Length; i++)
        {
            if (Instance._availableLanguages[i].ToString().ToLower() == language)
            {
                try
                {
                    return Instance._shortNames[i];
                }
                catch (Exception exc)
                {
                    Debug.LogException(exc);
                    return string.Empty;
                }
            }
        }
        // Names that aren't listed also give an empty string.
        return string.Empty;
    }
}
