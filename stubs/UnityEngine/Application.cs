// Stand-in for the Unity engine's Application and WWW: opening a URL writes it to the console, and a
// level load is handed to the player loop. Not Unity's code.
using System;
using System.Web;

namespace UnityEngine
{
	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("[open url] " + url);
		}

		/// <summary>
		/// The scene is replaced at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Player.RequestLoad(name);
		}
	}

	public sealed class WWW
	{
		/// <summary>
		/// URL-encoding with "+" for spaces.
		/// </summary>
		public static string EscapeURL(string s)
		{
			return HttpUtility.UrlEncode(s);
		}
	}
}
