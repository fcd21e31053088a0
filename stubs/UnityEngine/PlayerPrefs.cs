// Stand-in for the Unity engine's PlayerPrefs: the values live in one JSON file, by default
// PlayerPrefs.json in the user's local application data folder under HitTower. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static string s_FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HitTower", "PlayerPrefs.json");
		private static Dictionary<string, string> s_Values;

		/// <summary>
		/// The file the values are kept in; setting it reads that file anew.
		/// </summary>
		public static string FilePath
		{
			get { return s_FilePath; }
			set
			{
				s_FilePath = value;
				s_Values = null;
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = File.Exists(s_FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_FilePath)) : new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string text) ? text : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_FilePath)));
			File.WriteAllText(s_FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
