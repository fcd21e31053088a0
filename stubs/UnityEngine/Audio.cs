// Stand-in for the Unity engine's audio: a clip is a name, and playing writes one line to the console
// so a person running the host sees the sound. Not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip(string clipName)
		{
			name = clipName;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;

		public void Play()
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[sound] {0} pitch {1:0.###} volume {2:0.##}", clip == null ? "none" : clip.name, pitch, volume));
		}
	}
}
