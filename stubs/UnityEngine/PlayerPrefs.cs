// Stands in for the Unity engine: PlayerPrefs, kept in memory and written by Save (and at shutdown) to the file
// "PlayerPrefs.txt" in Application.persistentDataPath, one "type<TAB>key<TAB>value" a line (escaped).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (var line in File.ReadAllLines(FilePath))
						{
							var parts = line.Split('\t');
							var text = Unescape(parts[2]);
							// Every tag other than "int" reads back as a string; Unity's
							// PlayerPrefs also stores floats, which these lines never carry.
							_values[Unescape(parts[1])] = parts[0] == "int" ? int.Parse(text) : (object)text;
						}
					}
				}
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }

		public static void Save()
		{
			if (_values == null)
			{
				return;
			}
			File.WriteAllLines(FilePath, _values.Select(p => (p.Value is int ? "int" : "string") + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.ToString())));
		}

		internal static void Reset()
		{
			_values = null;
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (var i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
