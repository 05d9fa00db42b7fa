// Stand-in for I2 Localization (I2.Loc): languages and terms read from the CSV TextAsset "I2Languages" in Resources.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Languages are the CSV's header columns after the first (Key); each further row is a term
    /// and its translations. The current language starts as the first one.
    /// </summary>
    public static class LocalizationManager
    {
        private static List<string> _languages;
        private static Dictionary<string, List<string>> _terms;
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
            return _languages != null && _languages.Contains(language);
        }

        /// <summary>
        /// The term in the current language; an empty cell falls back to the first language that
        /// has one. Null for an unknown term.
        /// </summary>
        public static string GetTranslation(string term)
        {
            Load();
            List<string> row;
            if (_terms == null || term == null || !_terms.TryGetValue(term, out row))
            {
                return null;
            }
            int index = _languages.IndexOf(_currentLanguage);
            if (index >= 0 && index + 1 < row.Count && row[index + 1].Length > 0)
            {
                return row[index + 1];
            }
            for (int i = 1; i < row.Count; i++)
            {
                if (row[i].Length > 0)
                {
                    return row[i];
                }
            }
            return null;
        }

        private static void Load()
        {
            if (_languages != null)
            {
                return;
            }
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null)
            {
                Debug.LogError("I2: Resources/I2Languages not found");
                return;
            }
            List<List<string>> rows = ParseCsv(asset.text);
            if (rows.Count == 0)
            {
                return;
            }
            _languages = rows[0].GetRange(1, rows[0].Count - 1);
            _terms = new Dictionary<string, List<string>>();
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i][0].Length > 0)
                {
                    _terms[rows[i][0]] = rows[i];
                }
            }
            _currentLanguage = _languages.Count > 0 ? _languages[0] : null;
        }

        /// <summary>RFC 4180 CSV: quoted fields may hold commas, line breaks and doubled quotes.</summary>
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
            for (; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    EndRow(rows, row, field);
                    row = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }
            EndRow(rows, row, field);
            return rows;
        }

        private static void EndRow(List<List<string>> rows, List<string> row, StringBuilder field)
        {
            row.Add(field.ToString());
            field.Clear();
            if (row.Count > 1 || row[0].Length > 0)
            {
                rows.Add(row);
            }
        }
    }
}
