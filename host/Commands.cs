using System;
using System.Globalization;
using UnityEngine;

namespace Calnevan.HitTower.Host
{
	/// <summary>
	/// The host's commands, one a line: each runs at least one frame; an unknown command or name
	/// prints one line that says so.
	/// </summary>
	public static class Commands
	{
		public const string HELP = "commands: show | click NAME | tap [NAME] | slide NAME VALUE | wait SECONDS | pause | resume";

		/// <summary>
		/// The game time a quick tap takes on the phone: the touch lasts its one frame, then the frames
		/// after it run, so taps come no closer together than a finger can make them.
		/// </summary>
		public const float TAP_LENGTH = 0.15f;

		public static void Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			string name = words.Length > 1 ? words[1] : null;
			float number;
			switch (words[0])
			{
				case "show":
					foreach (GameObject root in Player.Roots)
					{
						Show(root, 0);
					}
					break;
				case "click":
					UIButton button = Find<UIButton>(name);
					if (button != null)
					{
						button.OnClick();
					}
					break;
				case "tap":
					BoxCollider2D box = name == null ? null : Find<BoxCollider2D>(name);
					if (name == null || box != null)
					{
						Player.SetTouch(name == null ? new Vector3(0, 5000, 0) : box.transform.position);
					}
					Player.Run(TAP_LENGTH);
					return;
				case "slide":
					UIScrollBar scrollBar = Find<UIScrollBar>(name);
					if (scrollBar != null && TryNumber(words, 2, out number))
					{
						scrollBar.value = number;
					}
					break;
				case "wait":
					if (TryNumber(words, 1, out number))
					{
						Player.Run(number);
						return;
					}
					break;
				case "pause":
				case "resume":
					Player.SendApplicationPause(words[0] == "pause");
					break;
				default:
					Console.WriteLine("unknown command: " + words[0] + " (" + HELP + ")");
					break;
			}
			Player.RunFrame();
		}

		private static bool TryNumber(string[] words, int index, out float number)
		{
			number = 0;
			if (words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return true;
			}
			Console.WriteLine("not a number: " + (words.Length > index ? words[index] : "(none)"));
			return false;
		}

		/// <summary>
		/// The component on the first active object of that name in the scene.
		/// </summary>
		private static T Find<T>(string name) where T : Component
		{
			T found = null;
			foreach (GameObject root in Player.Roots)
			{
				found = found ?? Find<T>(root, name);
			}
			if (found == null)
			{
				Console.WriteLine("no active " + typeof(T).Name + " named " + name);
			}
			return found;
		}

		private static T Find<T>(GameObject go, string name) where T : Component
		{
			if (!go.activeSelf)
			{
				return null;
			}
			T found = go.name == name ? go.GetComponent<T>() : null;
			foreach (Transform child in go.transform)
			{
				found = found ?? Find<T>(child.gameObject, name);
			}
			return found;
		}

		/// <summary>
		/// The active objects as an indented tree: local position, a label's text, a sprite's name, a
		/// disabled button, a scale other than one.
		/// </summary>
		private static void Show(GameObject go, int depth)
		{
			if (!go.activeSelf)
			{
				return;
			}
			string line = new string(' ', depth * 2) + go.name + " " + (Vector2) go.transform.localPosition;
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UIButton button = go.GetComponent<UIButton>();
			Vector3 scale = go.transform.localScale;
			line += label != null ? " \"" + label.text + "\"" : string.Empty;
			line += sprite != null ? " [" + sprite.spriteName + "]" : string.Empty;
			line += button != null && !button.isEnabled ? " (disabled)" : string.Empty;
			line += scale.x != 1f || scale.y != 1f ? " scale " + scale : string.Empty;
			Console.WriteLine(line);
			foreach (Transform child in go.transform)
			{
				Show(child.gameObject, depth + 1);
			}
		}
	}
}
