// Stand-in for the Unity engine's Resources and TextAsset: prefabs the player registered by path, else
// the text file Resources/<path>.* beside the program. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Player.s_Prefabs.TryGetValue(path, out Object asset))
			{
				return asset;
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0)
			{
				return null;
			}
			TextAsset textAsset = new TextAsset();
			textAsset.name = Path.GetFileName(path);
			textAsset.text = File.ReadAllText(files[0]);
			return textAsset;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> pair in Player.s_Prefabs)
			{
				if (pair.Key.StartsWith(folder + "/") && pair.Value is T asset)
				{
					found.Add(asset);
				}
			}
			return found.ToArray();
		}
	}
}
