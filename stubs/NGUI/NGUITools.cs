// Replacement for the NGUI toolkit's NGUITools (AddChild, PlaySound, soundVolume) and Localization
// (a CSV text resource, one column a language). Own code written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	private static AudioSource s_Source;

	/// <summary>
	/// A copy of the prefab under the parent, at its origin, unrotated and unscaled.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	/// <summary>
	/// Plays at volume times soundVolume; nothing plays (null) for no clip or a volume at or below 0.01.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f)
		{
			return null;
		}
		if (s_Source == null)
		{
			s_Source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		}
		s_Source.clip = clip;
		s_Source.pitch = 1f;
		s_Source.volume = volume;
		s_Source.Play();
		return s_Source;
	}
}

public static class Localization
{
	private static Dictionary<string, string[]> s_Table;
	private static int s_Column;
	private static string s_Language = "English";

	/// <summary>
	/// Picks the column whose header names the language.
	/// </summary>
	public static string language
	{
		get { return s_Language; }
		set
		{
			s_Language = value;
			s_Table = null;
		}
	}

	/// <summary>
	/// The key itself when it has no entry.
	/// </summary>
	public static string Get(string key)
	{
		if (s_Table == null)
		{
			Load();
		}
		return s_Table.TryGetValue(key, out string[] row) && s_Column > 0 && s_Column < row.Length ? row[s_Column] : key;
	}

	private static void Load()
	{
		s_Table = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		string[] lines = asset == null ? new string[0] : asset.text.Split('\n');
		s_Column = lines.Length > 0 ? System.Array.IndexOf(lines[0].Trim().Split(','), s_Language) : -1;
		for (int i = 1; i < lines.Length; i++)
		{
			string[] row = lines[i].TrimEnd('\r').Split(',');
			s_Table[row[0]] = row;
		}
	}
}
