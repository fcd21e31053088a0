using UnityEngine;

namespace Calnevan.Sound
{
	/// <summary>
	/// The music and sound-effect switches, kept in PlayerPrefs and on by default. Every sound of the
	/// game plays through NGUITools.soundVolume, which the sound-effect switch sets to 1 or 0.
	/// </summary>
	public static class SoundConfiguration
	{
		private const string TAG_MUSIC_ENABLED = "music_enabled";
		private const string TAG_SOUND_EFFECT_ENABLED = "sound_effect_enabled";

		public static void Initialize()
		{
			NGUITools.soundVolume = IsSoundEffectEnabled ? 1f : 0f;
		}

		public static bool IsMusicEnabled
		{
			get {
				return PlayerPrefs.GetInt(TAG_MUSIC_ENABLED, 1) == 1;
			}
			set {
				PlayerPrefs.SetInt(TAG_MUSIC_ENABLED, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}

		public static bool IsSoundEffectEnabled
		{
			get {
				return PlayerPrefs.GetInt(TAG_SOUND_EFFECT_ENABLED, 1) == 1;
			}
			set {
				PlayerPrefs.SetInt(TAG_SOUND_EFFECT_ENABLED, value ? 1 : 0);
				PlayerPrefs.Save();
				Initialize();
			}
		}
	}
}
