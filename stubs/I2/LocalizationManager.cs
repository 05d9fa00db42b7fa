// Stand-in for I2 Localization (I2.Loc): languages and terms read from the CSV TextAsset "I2Languages" in Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Languages are the CSV's header columns after the first (Key); each further line is a term
    /// and its translations (cells hold no commas). The current language starts as the first one.
    /// </summary>
    public static class LocalizationManager
    {
        private static List<string> _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        /// <summary>The language translations come from; setting a language not in the CSV is ignored.</summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return _currentLanguage;
            }
            set
            {
                if (HasLanguage(value))
                {
                    _currentLanguage = value;
                }
                else
                {
                    Debug.LogWarning("I2: language not found: " + value);
                }
            }
        }

        public static bool HasLanguage(string language)
        {
            Load();
            return _languages.Contains(language);
        }

        /// <summary>The term in the current language; null for an unknown term.</summary>
        public static string GetTranslation(string term)
        {
            Load();
            string[] row;
            return _terms.TryGetValue(term, out row) ? row[_languages.IndexOf(_currentLanguage) + 1] : null;
        }

        private static void Load()
        {
            if (_languages != null)
            {
                return;
            }
            string text = Resources.Load<TextAsset>("I2Languages").text;
            string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            _terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] row = lines[i].Split(',');
                _terms[row[0]] = row;
            }
            string[] header = lines[0].Split(',');
            _languages = new List<string>(header).GetRange(1, header.Length - 1);
            _currentLanguage = _languages[0];
        }
    }
}
