// Stand-in for Unity's engine: PlayerPrefs (in memory, saved to the host's file).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Key/value store kept in memory; Save writes it to EngineHost.PrefsFile when set.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _file;

        internal static IReadOnlyDictionary<string, object> All => _values;

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) => _values[key] = value;

        public static void SetString(string key, string value) => _values[key] = value ?? "";

        public static bool HasKey(string key) => _values.ContainsKey(key);

        public static void DeleteAll() => _values.Clear();

        /// <summary>Writes every value to the host's file, one "type TAB key TAB value" line each.</summary>
        public static void Save()
        {
            // With no file set, Save writes nothing, and values reach a file only through this
            // call, whereas Unity always writes to its platform store and also saves when the
            // application quits.
            if (string.IsNullOrEmpty(_file))
            {
                return;
            }
            var sb = new StringBuilder();
            foreach (var kv in _values)
            {
                sb.Append(kv.Value is int ? 'i' : 's').Append('\t').Append(Escape(kv.Key)).Append('\t')
                  .Append(Escape(kv.Value.ToString())).Append('\n');
            }
            File.WriteAllText(_file, sb.ToString());
        }

        /// <summary>Sets the file Save writes; an existing file replaces the values in memory.</summary>
        internal static string FilePath
        {
            set
            {
                _file = value;
                if (string.IsNullOrEmpty(value) || !File.Exists(value))
                {
                    return;
                }
                _values.Clear();
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                    {
                        continue;
                    }
                    string key = Unescape(parts[1]);
                    string text = Unescape(parts[2]);
                    _values[key] = parts[0] == "i" ? int.Parse(text) : text;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
