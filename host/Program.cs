using System;
using UnityEngine;

namespace Calnevan.HitTower.Host
{
	/// <summary>
	/// Starts the game as the Unity player would, then plays it by the commands read from standard
	/// input, one a line, until the input ends; the saved data is written on the way out.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Console.WriteLine(Commands.HELP);
			GameSetup.Start();
			Commands.Execute("wait 1.5");
			Commands.Execute("show");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Commands.Execute(line);
			}
			PlayerPrefs.Save();
		}
	}
}
